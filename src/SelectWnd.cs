using System;
using System.Collections.Generic;
using UnityEngine;

//============================================================
// 一覧から1つ選ぶウィンドウ (解像度選択など)
//============================================================
public class SelectWnd : UIInputTree
{
	public UILabel		WndLabel;
	public UI_OverBtn	CloseBtn;
	/// <summary>
	/// Template entry, kept hidden; CreateList clones one per entry.
	/// </summary>
	public UI_OverBtn	SelectBtnBase;
	public UIGrid		mGrid;
	public UIScrollView	mScroll;
	public List<UI_OverBtn> SelectBtnList = new List<UI_OverBtn>();

	/// <summary>
	/// Entry chosen when the window closed, or -1 when it was closed without a choice.
	/// </summary>
	public int SelectIndex = -1;

	Action			CloseCB;

	public void Awake()
	{
		CloseBtn.HoverChkPressEvent = OnClose;
	}

	public void Create(MenuSceneMgr mgr)
	{
		SelectBtnBase.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the entries; entry i shows list[i].Label and selects index i.
	/// </summary>
	public void CreateList(List<SelectEntity> list)
	{
		DelList();
		for (int i = 0; i < list.Count; i++)
		{
			UI_OverBtn btn = cGameMgr.Instance.MgrInstantiate<UI_OverBtn>(SelectBtnBase);
			cGameMgr.Instance.InitTransform(mGrid.transform, btn.transform);
			btn.BtnIndex = i;
			btn.BtnLabel.text = list[i].Label;
			btn.HoverChkPressEventBtn = OnSelect;
			btn.gameObject.SetActive(true);
			SelectBtnList.Add(btn);
		}
		mGrid.Reposition();
		mScroll.ResetPosition();
	}

	void DelList()
	{
		for (int i = 0; i < SelectBtnList.Count; i++)
		{
			if (SelectBtnList[i] != null)
			{
				GameObject.DestroyImmediate(SelectBtnList[i].gameObject);
			}
		}
		SelectBtnList.Clear();
	}

	/// <summary>
	/// close is called after the window hides; SelectIndex then holds the choice.
	/// </summary>
	public void Show(Action close, string title)
	{
		CloseCB = close;
		SelectIndex = -1;
		StartMode();
		gameObject.SetActive(true);
		WndLabel.text = title;
		mScroll.ResetPosition();
		cGameMgr.Instance.PlayUIOpen();
	}

	public void ChangeLanguage()
	{
		CloseBtn.BtnLabel.text = cGameMgr.Instance.SearchSysMsgString(2, 13);
	}

	void OnSelect(UI_OverBtn btn)
	{
		if (IsActiveMode() == false)
		{
			return;
		}
		SelectIndex = btn.BtnIndex;
		OnClose();
	}

	void OnClose()
	{
		if (IsActiveMode() == false)
		{
			return;
		}
		// Input stops at once; the window closes after the short block, like the other windows.
		EndMode();
		cGameMgr.Instance.PlayUISelect();
		cGameMgr.Instance.UIBlockedCall(0.1f, _OnClose);
	}

	void _OnClose()
	{
		cGameMgr.Instance.PlayUIClose();
		gameObject.SetActive(false);
		CloseCB();
	}

	/// <summary>
	/// Back closes the window without a choice.
	/// </summary>
	public override bool OnReturn()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnReturn();
		}
		OnClose();
		return true;
	}

	public override void Remove()
	{
		base.Remove();
		DelList();
	}
}
