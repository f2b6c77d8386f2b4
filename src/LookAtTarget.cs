/*
 * Points this object at the spot the camera is looking at, and draws both directions as gizmos.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {
 
	public Transform Camera;
	RaycastHit Hit;
	
	// Update is called once per frame
	void Update () {
		Ray ray = new Ray (Camera.transform.position, Camera.transform.forward);
		
		if (Physics.Raycast(ray, out Hit, 1000))
		{
			// Aims at a spot one unit off the hit surface, along its normal, not at the hit point
			// itself.
			transform.LookAt(Hit.point + Hit.normal);  
		}
		else
			transform.Rotate(Vector3.zero);
	}
	void OnDrawGizmos() 
		{
		Gizmos.color = Color.red;
		Gizmos.DrawRay(Camera.transform.position, Camera.transform.forward); 

		Gizmos.color = Color.blue;
		Gizmos.DrawRay(transform.position, transform.forward); 
	}
}
