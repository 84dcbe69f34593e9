/*
 * Each frame advances a looping cInter by MgrUpdate and applies its value as the local Z rotation
 * in degrees, with X and Y zero.
 */
using UnityEngine;

public class UI_Rot : MonoBehaviour {
	cInter Rot = new cInter();

	Vector3 loca_rot = Vector3.zero;

	public float FromPos;
	public float ToPos;
	public float MoveTime;
	public cInter.eInter Inter;

	void Awake()
	{
		Rot.Set (Inter, FromPos, ToPos, MoveTime);
		Rot.SetLoop (true);
	}
	// Update is called once per frame
	void Update () {
		Rot.UpDate (cGameMgr.Instance.MgrUpdate);
		loca_rot.z = Rot.Get ();
		transform.localRotation = Quaternion.Euler (loca_rot);
	}
}
