using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cBit32Array
{
	public cBit32Array(int word_count) { }
	public bool ChkFlg(int bit) { throw new System.NotImplementedException(); }
	public uint[] Get() { throw new System.NotImplementedException(); }
	public uint GetFlg(int index) { throw new System.NotImplementedException(); }
	public void Init() { }
	public void Set(int index, uint value) { }
	public void Set(uint[] p) { }
	public void SetFlg(int bit, bool b) { }
}
