/*
 * Reads the "GunNumber" pref when the scene starts and turns on exactly one of three gun objects,
 * turning off the other two. A value of 1 selects Avtomat and 2 selects Revolver. A value of 0, a
 * missing key or any other number selects Pistol. Unlike CrossHair, it only reads the pref and
 * never writes it back.
 */
using UnityEngine;

public class GetGunScript : MonoBehaviour {
	public GameObject Pistol;
	public GameObject Avtomat;
    public GameObject Revolver;
	/// <summary>
	/// Holds the gun chosen in Start; nothing else in this class reads it.
	/// </summary>
	GameObject SetGun;
	// Use this for initialization
	void Start () {
        switch (PlayerPrefs.GetInt("GunNumber"))
        {
            case 0:
                SetGun = Pistol;
                SetGun.SetActive(true);
                Avtomat.SetActive(false);
                Revolver.SetActive(false);
                break;

            case 1:
                SetGun = Avtomat;
                SetGun.SetActive(true);
                Pistol.SetActive(false);
                Revolver.SetActive(false);

                break;

            case 2:
                SetGun = Revolver;
                SetGun.SetActive(true);
                Avtomat.SetActive(false);
                Pistol.SetActive(false);
                break;


            default:
                SetGun = Pistol;
                SetGun.SetActive(true);
                Avtomat.SetActive(false);
                Revolver.SetActive(false);
                break;
            
        }
      
	}
}
