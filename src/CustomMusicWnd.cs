/*
 * Builds and runs a window that lists one entry per track in cGameMgr.mMusicList, skipping tracks
 * whose Story is eStoryMax, and lets the player reassign, reset and save the per-entry choices
 * held in cGameMgr.SaveMusicList. Create must run before use; it clones a hidden template into the
 * grid and fills labels. Clicking an entry opens the option window's music picker as a child input
 * tree, and the picker's close callback writes the chosen index back and refreshes that entry's
 * label. Show stores the callback that closing later invokes, and Remove destroys the clones and
 * the template so Create can rebuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CustomMusicWnd : UIInputTree
{
	public UILabel WndLabel;
	public UI_OverBtn SaveBtn;
	public UI_OverBtn DefaultBtn;
	public UI_OverBtn CloseBtn;

	public MusicSelEntity mMusicPrefab;
	public UIGrid mGrid;
	public UIScrollView mScroll;
	/// <summary>
	/// Holds only the visible clones, in mMusicList order; the template in mMusicPrefab is not in
	/// this list.
	/// </summary>
	public List<MusicSelEntity> mMusicSelEntityList=new List<MusicSelEntity>();
	
	MenuSceneMgr mMenuSceneMgr;
	/// <summary>
	/// Entry whose music is being picked; OnMusic sets it and CloseMusicSelWnd reads it, so it must
	/// stay non-null while the picker is open.
	/// </summary>
	MusicSelEntity SelectMusic;
	
	/// <summary>
	/// _OnClose invokes this, so Show must have stored a callback before the window is closed.
	/// </summary>
	Action CloseCB;

	public void Awake()
	{
		SaveBtn.HoverChkPressEvent	= this.OnSave;
		CloseBtn.HoverChkPressEvent	= this.OnClose;
		DefaultBtn.HoverChkPressEvent= this.OnDefault;
	}

	/// <summary>
	/// A non-null template doubles as a built flag, so repeat calls return at once until Remove
	/// clears it.
	/// </summary>
	public void Create(MenuSceneMgr _mgr){
		if (mMusicPrefab != null) {
			return;
		}
		mMenuSceneMgr = _mgr;

		mMusicPrefab = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("prefab/MusicSelEntity",mScroll.transform).GetComponent<MusicSelEntity>();
		mMusicPrefab.gameObject.SetActive(false);

		for (int i=0; i < SingletonMonoBehaviour<cGameMgr>.Instance.mMusicList.Count; i++) {
			if(SingletonMonoBehaviour<cGameMgr>.Instance.mMusicList[i].Story == Define.eStory.eStoryMax){
				continue;
			}
			MusicSelEntity e = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<MusicSelEntity>(mMusicPrefab);
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(mGrid.transform,e.transform);
			// Each entity gets its index in the full mMusicList, so skipped tracks leave gaps:
			// with track 2 skipped, the entities get 0, 1 and 3.
			e.Create(i,mMenuSceneMgr);
			e.gameObject.SetActive(true);
			mMusicSelEntityList.Add(e);
		}
		// Labels are filled before Reposition lays out the grid, and the current language's texts
		// are applied last.
		InitList();
		mGrid.Reposition();

		ChangeLanguage();
	}
	
	public override void Remove(){
		base.Remove();
		// Clones are destroyed before the template, and DestroyImmediate removes them within this
		// call rather than at the end of the frame.
		for (int i=0; i<mMusicSelEntityList.Count; i++) {
			if(mMusicSelEntityList[i] != null){
				GameObject.DestroyImmediate(mMusicSelEntityList[i].gameObject);
				mMusicSelEntityList[i] = null;
			}
		}
		mMusicSelEntityList.Clear();
		if(mMusicPrefab != null){
			GameObject.DestroyImmediate(mMusicPrefab.gameObject);
			// Clearing the template reference lets a later Create rebuild the list.
			mMusicPrefab = null;
		}
	}
	
	public void ChangeLanguage(){
		SaveBtn.BtnLabel.text		= SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 12);
		CloseBtn.BtnLabel.text		= SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 13);
		DefaultBtn.BtnLabel.text	= SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 18);
		WndLabel.text				= SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 20);

		for (int i=0; i<mMusicSelEntityList.Count; i ++) {
			mMusicSelEntityList[i].ChangeLanguage();
		}
	}

	private void InitList()
	{
		for (int i=0; i<mMusicSelEntityList.Count; i ++) {
			mMusicSelEntityList [i].UpdateLabel ();
		}
	}

	public void OnMusic(MusicSelEntity p)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SelectMusic = p;
		// The selection is stored before the delayed _OnMusic runs, because the picker's close
		// callback depends on it.
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f,this._OnMusic);
	}

	private void _OnMusic()
	{
		mMenuSceneMgr.mOptionWnd.mMusicSelWnd.Show(CloseMusicSelWnd);
		// Registering the picker as the child makes OnReturn forward back presses to it until
		// CloseMusicSelWnd calls DelChild.
		SetChild(mMenuSceneMgr.mOptionWnd.mMusicSelWnd);
	}

	private void CloseMusicSelWnd()
	{
		// Only indexes below 10000 are stored. For example, SelectIndex 3 writes 3u into the
		// entry's ListIndex slot, while 10000 or more keeps the saved value and only refreshes the
		// label.
		if (mMenuSceneMgr.mOptionWnd.mMusicSelWnd.SelectIndex < 10000) {
			SingletonMonoBehaviour<cGameMgr>.Instance.SaveMusicList [SelectMusic.ListIndex] = (uint)(mMenuSceneMgr.mOptionWnd.mMusicSelWnd.SelectIndex);
		}
		SelectMusic.UpdateLabel ();
		DelChild();
		SelectMusic = null;
	}

	public void Show(Action close_cb)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
		// Each opening drops any stale selection and resets the scroll position.
		SelectMusic = null;
		CloseCB = close_cb;
		gameObject.SetActive (true);
		mScroll.ResetPosition ();
	}

	private void OnClose()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f,this._OnClose);
	}

	private void _OnClose()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIClose();
		// The window is hidden before CloseCB runs, so the callback already sees it inactive.
		gameObject.SetActive (false);
		CloseCB();
	}

	private void OnDefault()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISave();
		// The music list is reset through cGameMgr, and then every entry's label is refreshed to
		// match before menu message 201 is posted.
		SingletonMonoBehaviour<cGameMgr>.Instance.InitMusicList ();
		InitList ();
		SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg,201);
	}

	private void OnSave()
	{
		// The boolean result of SaveMusic picks either the save sound with message 200 or a beep
		// with message 202.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.SaveMusic ()) {
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISave();
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg,200);
		} else {
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIBeep();
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg,202);
		}
	}

	/// <summary>
	/// With a child open, the child's answer is returned; otherwise the close is started and true
	/// reports the press as handled.
	/// </summary>
	public override bool OnReturn()
	{
		if (ChildTree != null) {
			return ChildTree.OnReturn();
		}
		OnClose();
		return true;
	}
}
