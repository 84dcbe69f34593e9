/*
 * Turns this object to face the main camera every frame, and does nothing while no main camera
 * exists.
 */
using UnityEngine;

public class CamDir : MonoBehaviour {

	void Update ()
	{
		if(Camera.main!=null)
		{
			transform.LookAt(Camera.main.transform.position);
		}
	}
}
