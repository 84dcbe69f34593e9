using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cInter2D
{
	public cInter2D() { }
	public Vector2 Get() { throw new System.NotImplementedException(); }
	public bool IsStop() { throw new System.NotImplementedException(); }
	public void Set(Vector2 v) { }
	public void Set(cInter.eInter type, Vector2 end, float time) { }
	public void Set(cInter.eInter type, Vector2 start, Vector2 end, float time) { }
	public void UpDate(float t) { }
}
