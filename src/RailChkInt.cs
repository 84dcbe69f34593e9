using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailChkInt
{
	public RailChkInt() { }
	public int[] Value;
	public int Chk(int dir, TrainWheel wheel) { throw new System.NotImplementedException(); }
	public void Create(int count) { }
	public void Del(TrainWheel wheel) { }
	public void Set(int value, RailLine rail, float length, int frame) { }
	public void UpDate(float t) { }
}
