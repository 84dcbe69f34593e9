using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailMgr : MonoBehaviour
{
	public Transform BlockTree;
	public Action<bool> CreateComp;
	public Action<string, int, int> LoadProgress;
	public List<Rail> RailList;
	public RailBlockMgr mRailBlockMgr;
	public List<int> ChkNullRail(bool a, bool b) { throw new System.NotImplementedException(); }
	public IEnumerator CreateStage(MdlMgr mdl, AmbMgr amb) { yield break; }
	public void DeleteKoukoku() { }
	public void DeleteRailList() { }
	public Rail GetRail(int index) { throw new System.NotImplementedException(); }
	public RailLine GetRailLine(int rail, int no) { throw new System.NotImplementedException(); }
	public void NullRailRec(List<int> list) { }
	public void Remove() { }
}
