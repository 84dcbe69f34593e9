using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cInter3D
{
	public cInter3D() { }
	public Vector3 Get() { throw new System.NotImplementedException(); }
	public float Get_X() { throw new System.NotImplementedException(); }
	public float Get_Y() { throw new System.NotImplementedException(); }
	public float Get_Z() { throw new System.NotImplementedException(); }
	public bool IsStop() { throw new System.NotImplementedException(); }
	public void MathChangeEnd(cInter.eInter type, Vector3 end, float time, bool is_chk_set = true) { }
	public void Set() { }
	public void Set(Vector3 v) { }
	public void Set(cInter.eInter type, Vector3 end, float time) { }
	public void Set(cInter.eInter type, Vector3 start, Vector3 end, float time) { }
	public void UpDate(float t) { }
}
