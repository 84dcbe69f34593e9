using System.Collections.Generic;
using UnityEngine;

//============================================================
// 選択中のタブの下に動く線
//============================================================
public class UI_TabLine : MonoBehaviour
{
	public UIWidget BaseLine;
	/// <summary>
	/// One entry per tab, in tab order; the line moves to the x of the entry's local position.
	/// </summary>
	public List<Transform> PosList = new List<Transform>();

	private cInter PosX = new cInter();

	void Update()
	{
		if (PosX.IsStop() == false)
		{
			PosX.UpDate(cGameMgr.Instance.DeltaTime);
			cGameMgr.Instance.SetPosX(transform, PosX);
		}
	}

	/// <summary>
	/// Moves under tab index over t seconds; t of 0 jumps there. An index with no position is
	/// ignored.
	/// </summary>
	public void ToPos(int index, float t)
	{
		if (index < 0 || index >= PosList.Count || PosList[index] == null)
		{
			return;
		}
		float x = PosList[index].localPosition.x;
		if (t > 0.0f)
		{
			PosX.Set(cInter.eInter.eSub, transform.localPosition.x, x, t);
		}
		else
		{
			PosX.Set(x);
		}
		cGameMgr.Instance.SetPosX(transform, PosX);
	}
}
