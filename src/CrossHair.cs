/*
 * Runs a gaze-style pointer for a menu scene: each frame it casts a ray along this object's
 * forward axis and checks what it hits by tag. Hovered buttons swap to a highlight material, and a
 * click (mouse press, a held "Fire1" or the viewer trigger) hides a board, marks the helper as
 * seen, or loads a scene. Aiming at one of three gun stands and clicking makes that gun the held
 * one, hides its stand and shows the other two. The chosen index (0, 1 or 2) is saved in the
 * "GunNumber" pref, which Start reads back. The "_helper" pref decides whether the Play button is
 * shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Immersv;
public class CrossHair : MonoBehaviour
{

    public Texture2D CrossHeir;
    /// <summary>
    /// Shared result for every raycast in Update; each test overwrites it, so it only describes the
    /// hit inside the branch whose cast just ran.
    /// </summary>
    RaycastHit Hit;
    public Texture2D CrossHand; 
    public Vector2 Size = new Vector2(35, 35);
    public Vector2 HandSize = new Vector2(50, 50);

    public GameObject Gun;
    public GameObject StendGun;

    public GameObject GunAvtomate;
    public GameObject StendGunAvtomate;

    public GameObject Gun2;
    public GameObject StendGun2;

    /// <summary>
    /// The gun held at the moment. Update hides it while the ray rests on a stand and shows it
    /// again otherwise, so Start must assign it before the first Update.
    /// </summary>
    GameObject SetGun;

    bool isAvtomate;

    public Transform PlayButton;
    public Material PlayBtnMaterial;
    public Material SetPlayBtnMaterial;

    public Transform RefreshButton;
    public Material RefreshBtnMaterial;
    public Material SetRefreshBtnMaterial;

    public Transform HideButton;
    public Transform UpdateHideButton;
    public Transform HelperHideButton;
    public Material HideBtnMaterial;
    public Material SetHideBtnMaterial;

    public GameObject PopUp;
    
    public Transform HelpBoard;
    public Transform UpdateBoard;
    public Transform HelpBoard2;

    /// <summary>
    /// Cached once in Start, so Update can swap materials every frame without calling GetComponent.
    /// </summary>
    MeshRenderer mrRefresh, mrHide, mrHelperHide, mrPlay;

    void Start()
    {
        mrRefresh = RefreshButton.GetComponent<MeshRenderer>();
        mrHide = HideButton.GetComponent<MeshRenderer>();
        mrHelperHide = HelperHideButton.GetComponent<MeshRenderer>();
        mrPlay = PlayButton.GetComponent<MeshRenderer>();

        // GetInt returns 0 when the key has never been saved, so a first launch takes case 0.
        switch (PlayerPrefs.GetInt("GunNumber"))
        {
            case 0:
                SetGun = Gun;
                SetGun.SetActive(true);
                GunAvtomate.SetActive(false);
                Gun2.SetActive(false);

                StendGun.SetActive(false);
                StendGunAvtomate.SetActive(true);
                StendGun2.SetActive(true);

                PlayerPrefs.SetInt("GunNumber", 0);
                PlayerPrefs.Save();
                break;

            case 1:
                SetGun = GunAvtomate;
                SetGun.SetActive(true);
                Gun.SetActive(false);
                Gun2.SetActive(false);

                StendGunAvtomate.SetActive(false);
                StendGun.SetActive(true);
                StendGun2.SetActive(true);

                PlayerPrefs.SetInt("GunNumber", 1);
                PlayerPrefs.Save();
                break;

            case 2:
                SetGun = Gun2;
                SetGun.SetActive(true);
                GunAvtomate.SetActive(false);
                Gun.SetActive(false);

                StendGun2.SetActive(false);
                StendGunAvtomate.SetActive(true);
                StendGun.SetActive(true);

                PlayerPrefs.SetInt("GunNumber", 2);
                PlayerPrefs.Save();
                break;


            // Any stored value other than 0, 1 or 2 (say 7) gets the case 0 setup, and 0 is
            // written back.
            default:
                SetGun = Gun;
                SetGun.SetActive(true);
                GunAvtomate.SetActive(false);
                Gun2.SetActive(false);

                StendGun.SetActive(false);
                StendGunAvtomate.SetActive(true);
                StendGun2.SetActive(true);

                PlayerPrefs.SetInt("GunNumber", 0);
                PlayerPrefs.Save();
                break;
        }
    }

    void Update()
    { 
        Ray ray = new Ray(transform.position, transform.forward);

        // The Play button only exists in the scene once the helper flag is nonzero, which happens
        // after the helper board's hide button is clicked.
        if (PlayerPrefs.GetInt("_helper") != 0)
        {
            if (PlayButton.gameObject.activeInHierarchy == false)
                PlayButton.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("_helper") == 0)
        {
            if (PlayButton.gameObject.activeInHierarchy == true)
                PlayButton.gameObject.SetActive(false);
        }

        
        // Hide buttons react within 10 units, while Play and Refresh react within 100.
        if (Physics.Raycast(ray, out Hit, 10f) && Hit.transform.tag == "HideBtn")
        {
            mrHide.material = SetHideBtnMaterial;
            if (Input.GetMouseButtonDown(0) || Input.GetButton("Fire1") || GvrViewer.Instance.Triggered)
            {
                HelpBoard.gameObject.SetActive(false);
            }
        }
        else { mrHide.material = HideBtnMaterial; }

        if (Physics.Raycast(ray, out Hit, 10f) && Hit.transform.tag == "HelperHideBtn")
        {
            mrHelperHide.material = SetHideBtnMaterial;
            if (Input.GetMouseButtonDown(0) || Input.GetButton("Fire1") || GvrViewer.Instance.Triggered)
            {

                // Acts only while the flag is still 0. It hides the second help board once and
                // sets the flag to 1, and from the next frame the check above shows the Play
                // button.
                if (PlayerPrefs.GetInt("_helper") == 0)
                {
                    HelpBoard2.gameObject.SetActive(false);
                    PlayerPrefs.SetInt("_helper", 1);
                }
                
            }


        }
        else { mrHelperHide.material = HideBtnMaterial; }



        // Hover and click are ignored until the helper flag is set, even if the ray hits the
        // button.
        if (Physics.Raycast(ray, out Hit, 100f) && Hit.transform.tag == "PlayBtn" && PlayerPrefs.GetInt("_helper") != 0)
        {
            mrPlay.material = SetPlayBtnMaterial;
            if (Input.GetMouseButtonDown(0) || Input.GetButton("Fire1") || GvrViewer.Instance.Triggered)
            {
                // Loads the scene at build index 3.
                SceneManager.LoadScene(3);
            }
        }
        else { mrPlay.material = PlayBtnMaterial; }



        if (Physics.Raycast(ray, out Hit, 100f) && Hit.transform.tag == "RefreshBtn")
        {
            mrRefresh.material = SetRefreshBtnMaterial;
            if (Input.GetMouseButtonDown(0) || Input.GetButton("Fire1") || GvrViewer.Instance.Triggered)
            {
                // Loads the scene at build index 1.
                SceneManager.LoadScene(1);
            }

        }
        else{mrRefresh.material = RefreshBtnMaterial;}


        // While the ray is on any object tagged "Gun", the held gun is hidden. The else branch at
        // the end shows it again once the ray leaves.
        if (Physics.Raycast(ray, out Hit, 10f) && Hit.transform.tag == "Gun")
        {
            SetGun.SetActive(false);
            if (Input.GetMouseButtonDown(0) || Input.GetButton("Fire1") || GvrViewer.Instance.Triggered)
            {

                // Stands are told apart by GameObject name, so the three stand objects need
                // distinct names. The chosen index is saved right away so that GetGunScript can
                // read it in a later scene.
                if (Hit.transform.name == StendGun.name)
                {
                    SetGun = Gun;
                    SetGun.SetActive(true);
                    GunAvtomate.SetActive(false);
                    Gun2.SetActive(false);

                    // The clicked stand is turned off here, so the ray stops hitting it and the
                    // else branch keeps the new gun visible.
                    StendGun.SetActive(false);
                    StendGunAvtomate.SetActive(true);
                    StendGun2.SetActive(true);

                    PlayerPrefs.SetInt("GunNumber", 0);
                    PlayerPrefs.Save();
                }


                // Index 1: the automatic gun is held and its stand is hidden.
                if (Hit.transform.name == StendGunAvtomate.name)
                {
                    SetGun = GunAvtomate;
                    SetGun.SetActive(true);
                    Gun.SetActive(false);
                    Gun2.SetActive(false);

                    StendGunAvtomate.SetActive(false);
                    StendGun.SetActive(true);
                    StendGun2.SetActive(true);

                    PlayerPrefs.SetInt("GunNumber", 1);
                    PlayerPrefs.Save();
                }

                // Index 2: the third gun is held and its stand is hidden.
                if (Hit.transform.name == StendGun2.name)
                {
                    SetGun = Gun2;
                    SetGun.SetActive(true);
                    GunAvtomate.SetActive(false);
                    Gun.SetActive(false);

                    StendGun2.SetActive(false);
                    StendGunAvtomate.SetActive(true);
                    StendGun.SetActive(true);

                    PlayerPrefs.SetInt("GunNumber", 2);
                    PlayerPrefs.Save();
                }


            }


        }
            else
            {
                // Shows the current gun again after it was hidden while aiming at a stand.
                SetGun.SetActive(true);
            }

        
    }
}
