/*
 * Each frame advances a looping cInter by MgrUpdate and writes its value to local X if IsX, else
 * Y; the other axes stay zero.
 */
using UnityEngine;

public class UI_Move : MonoBehaviour {

	cInter Pos = new cInter();

	public float FromPos;
	public float ToPos;
	public float MoveTime;
	public cInter.eInter Inter;

	public bool IsX = false;

	void Awake()
	{
		Pos.Set (Inter, FromPos, ToPos, MoveTime);
		Pos.SetLoop (true);
	}
	Vector3 loca_pos;
	void Update () {
		Pos.UpDate (cGameMgr.Instance.MgrUpdate);

		if (IsX) {
			loca_pos.x = Pos.Get ();
		} else {
			loca_pos.y = Pos.Get ();
		}
		transform.localPosition = loca_pos;
	}
}
