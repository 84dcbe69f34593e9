using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rail : MonoBehaviour
{
	public int BlockNo;
	public event_data DosanData;
	public int EndKnt;
	public Vector3 JointDir;
	public List<Transform> JointList;
	public int RailCnt;
	public int RailIndex;
	public int StartKnt;
	public FlashObject[] mFlashObject;
	public cBit32Array mRailFlg;
	public void NextSort(int no) { }
	public void UpDateDir() { }
}
