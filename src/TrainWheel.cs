using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainWheel : MonoBehaviour
{
	public Transform CamPos;
	public RailLine NextRail;
	public RailLine NowRail;
	public TrainWheel PrevWheel;
	public float WheelLength;
	public Transform WheelPos;
	public void AddSpeed(float speed) { }
	public void ChangeDir(int dir) { }
	public void CopyPos(ref TrainWheel wheel) { }
	public float GetCarb_Y() { throw new System.NotImplementedException(); }
	public RailPos GetRailPos(float length) { throw new System.NotImplementedException(); }
	public Vector3 GetUp() { throw new System.NotImplementedException(); }
	public Vector3 GetWheelPos() { throw new System.NotImplementedException(); }
	public void InitRailPos(RailPos pos) { }
	public void SetRailPos(RailLine r, float p) { }
}
