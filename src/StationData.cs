using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//駅1つ分 (ステージデータの1行) 駅名の表示と判定の箱の位置
[Serializable]
public class StationData
{
	/// <summary>
	/// Filled from one Station: row, in the column order name, sub_name, rail_no, pos.
	/// </summary>
	public string name;		//駅名
	public string sub_name;	//読み・英字
	public int rail_no;		//箱を置くレール
	public float pos;		//レール上の位置
}
