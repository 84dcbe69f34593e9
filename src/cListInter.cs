using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cListInter
{
	public cListInter() { }
	public Action NextAction;
	public void Create(int count) { }
	public float Get() { throw new System.NotImplementedException(); }
	public float GetLast() { throw new System.NotImplementedException(); }
	public bool IsEnd() { throw new System.NotImplementedException(); }
	public bool IsFirst() { throw new System.NotImplementedException(); }
	public void ReStart() { }
	public void Set(int index, cInter.eInter type, float end, float time) { }
	public void Set(int index, cInter.eInter type, float start, float end, float time) { }
	public void Set(int index, float value) { }
	public void SetEnd() { }
	public void SetLoop(bool is_loop) { }
	public void UpDate(float t) { }
}
