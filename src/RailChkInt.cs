/*
 * Stores one int per reservation slot at the index Add picks; Set is ignored for a null rail or
 * before Create.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 値が int の RailChk（振り子の傾き）
public class RailChkInt : RailChk
{
	public int[] Value = new int[0];

	public RailChkInt() { }

	public void Create(int count)
	{
		CreateList(count);
		Value = new int[count];
	}

	public void Set(int value, RailLine rail, float length, int margin)
	{
		if (rail == null || mList.Length <= 0)
		{
			return;
		}
		Value[Add(rail, length, margin)] = value;
	}
}
