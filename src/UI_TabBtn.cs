using System.Collections.Generic;
using UnityEngine;

//============================================================
// タブボタンの並び
//============================================================
public class UI_TabBtn : MonoBehaviour
{
	public UI_TabLine OverLine;
	public List<UI_OverBtn> TabBtnList = new List<UI_OverBtn>();

	/// <summary>
	/// Registers the position of a tab added at run time, so the line can move under it.
	/// </summary>
	public void AddPos(Transform t)
	{
		OverLine.PosList.Add(t);
	}

	/// <summary>
	/// 言語変更: tab i takes the message (type, index + i).
	/// </summary>
	public void ChangeLanguage(Define.eSysMsgType type, int index)
	{
		for (int i = 0; i < TabBtnList.Count; i++)
		{
			if (TabBtnList[i].BtnLabel != null)
			{
				TabBtnList[i].BtnLabel.text = cGameMgr.Instance.SearchSysMsgString((int)type, index + i);
			}
		}
	}
}
