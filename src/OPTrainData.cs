/*
 * Holds one train form's illustration names, loaded sprites and staff numbers for the opening.
 * Remove destroys the sprites the object holds and empties both lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//オープニングで紹介する形式1つ分 (trainlist2 の1行)
public class OPTrainData
{
	public Define.eOrg Train;
	public string Illust_Name;
	public string Illust2_Name;
	public List<Sprite> Illust = new List<Sprite>();
	public List<int> Staff_No = new List<int>();

	public OPTrainData() { }

	//読み込んだ絵を捨てる
	public void Remove()
	{
		for (int i = 0; i < Illust.Count; i++)
		{
			if (Illust[i] != null) UnityEngine.Object.Destroy(Illust[i]);
		}
		Illust.Clear();
		Staff_No.Clear();
	}
}
