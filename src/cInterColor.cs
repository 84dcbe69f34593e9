using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cInterColor
{
	public cInterColor() { }
	public Color Get() { throw new System.NotImplementedException(); }
	public bool IsStop() { throw new System.NotImplementedException(); }
	public void Set(cInter.eInter type, Color end, float time) { }
	public void Update(float t) { }
}
