/*
 * Makes this object trail Camera with a lag, after snapping to it in Start.
 */
using UnityEngine;

public class GunsMovement : MonoBehaviour {

	public GameObject Camera;
	public float sensitivity = 10f;
	// Use this for initialization
	void Start () {
		transform.position = Camera.transform.position;
		transform.rotation = Camera.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// The lerp factor is sensitivity * deltaTime / timeScale. At 10 and 60 fps it covers about
		// 0.16 of the gap per frame, and timeScale doesn't change that rate.
		transform.position = Vector3.Lerp (transform.position, Camera.transform.position, sensitivity * Time.deltaTime * 1 / Time.timeScale);
		transform.rotation = Quaternion.Lerp (transform.rotation, Camera.transform.rotation, sensitivity * Time.deltaTime * 1 / Time.timeScale);
	}
}
