using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailChkFloat
{
	public RailChkFloat() { }
	public float[] Value;
	public float[] Value2;
	public int Chk(int dir, TrainWheel wheel) { throw new System.NotImplementedException(); }
	public void CreateFloat(int count) { }
	public void Del(TrainWheel wheel) { }
	public RailChk._RailChk Get(int index) { throw new System.NotImplementedException(); }
	public void Set(float h, float t, RailLine rail, float length, int frame) { }
	public void UpDate(float t) { }
}
