using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cInter
{
	public cInter() { }
	public float m_End;
	public void AddEnd(cInter.eInter type, float add, float time) { }
	public void ChangeEnd(cInter.eInter type, float end, float time) { }
	public float Get() { throw new System.NotImplementedException(); }
	public float GetAllTime() { throw new System.NotImplementedException(); }
	public float GetLast() { throw new System.NotImplementedException(); }
	public float GetPer(float per) { throw new System.NotImplementedException(); }
	public bool IsStop() { throw new System.NotImplementedException(); }
	public void MathChangeEnd(cInter.eInter type, float end, float time, bool is_chk_set = true) { }
	public void ReStart() { }
	public void Set() { }
	public void Set(cInter.eInter type, float end, float time) { }
	public void Set(cInter.eInter type, float start, float end, float time) { }
	public void Set(float v) { }
	public void SetChkFrame(cInter.eInter type, float end, float time) { }
	public void SetLoop(bool flg) { }
	public void UpDate(float t) { }
	public enum eInter
	{
		eAdd, eAdd4, eAddSub, eAddSub2, eFlat, eSub, eSub2, eSubAdd
	}
}
