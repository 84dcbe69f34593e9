/*
 * Adds two float arrays parallel to the slot pool; Set stores h and t at the index Add returns, so
 * the Chk result indexes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 値が float 2つの RailChk（ジャンプの高さと時間）
public class RailChkFloat : RailChk
{
	public float[] Value = new float[0];
	public float[] Value2 = new float[0];

	public RailChkFloat() { }

	public void CreateFloat(int count)
	{
		CreateList(count);
		Value = new float[count];
		Value2 = new float[count];
	}

	public void Set(float h, float t, RailLine rail, float length, int margin)
	{
		if (rail == null || mList.Length <= 0)
		{
			return;
		}
		int no = Add(rail, length, margin);
		Value[no] = h;
		Value2[no] = t;
	}
}
