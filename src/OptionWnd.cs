/*
 * Drives the options window: a five-tab panel for system, graphics, sound, other and ranking
 * settings, with sub-windows it opens as children. Awake wires the toggles, sliders and tab
 * buttons, Create builds the graphics and BGM choice lists once, and Show loads the current values
 * from the game manager and save data into the controls and binds the per-session buttons. Each
 * control writes its change straight back to the game manager or save data, so Save and Close only
 * run the callbacks passed to Show. Tab switching, the left/right/return keys, and the two
 * download coroutines all share the SelectTab and GetDiskInfoTime state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Input-tree node for the options panel; while a child window is set by SetChild, OnReturn, OnLeft
/// and OnRight forward to ChildTree instead of acting here.
/// </summary>
public class OptionWnd: UIInputTree
{
	public UILabel WndLabel;
	public UIScrollView Scroll;
	public BoxCollider2D ScrollBox;
	public UI_TabBtn TabBtn;
	public List<GameObject> TabTree;
	public UILabel LangLabel;
	public UI_TogleBtn LangBtn;
	public UILabel ResLabel;
	public UI_OverBtn ResBtn;
	/// <summary>
	/// One entry per reflection-resolution choice, each holding a single Param; filled by Create
	/// and handed to ResoRefSel, so list order is the index stored in ResoRefIndex.
	/// </summary>
	public List<SelectEntity> ResoRefList = new List<SelectEntity>();
	/// <summary>
	/// Draw-distance choices in list order 500 to 2500; DrawDistanceIndex is an index into this
	/// list, not the distance itself.
	/// </summary>
	public List<SelectEntity> DrawDistanceList = new List<SelectEntity>();
	/// <summary>
	/// MeterList, SmokeList and MenuBGMList only fix how many choices each selector shows (2, 3 and
	/// 4); their Param values are all equal.
	/// </summary>
	public List<SelectEntity> MeterList = new List<SelectEntity>();
	public List<SelectEntity> SmokeList = new List<SelectEntity>();
	public List<SelectEntity> MenuBGMList = new List<SelectEntity>();
	public SelectWnd mSelectWnd;
    public UILabel FullScreenLabel;
	public UI_TogleBtn FullScreenBtn;
	public UILabel HDRLabel;
	public UI_TogleBtn HDRBtn;
	public UILabel RainLabel;
	public UI_TogleBtn RainBtn;
	public UILabel RefLabel;
	public UI_TogleBtn RefBtn;
	public UI_OverBtn PlayMenuBGMBtn;
	public UI_OverBtn MusicBtn;
	public CustomMusicWnd mCustomMusicWnd;
	public MusicSelWnd mMusicSelWnd;
    public MusiumWnd mMusiumWnd;
	public TimeRanking mTimeRanking;
	public MusicDBWnd mMusicDBWnd;
	public UI_OverBtn KeyConfigBtn;
	public KeyConfigUI mKeyConfigUI;
	public UILabel OPTrainLabel;
	public UI_TogleBtn OPTrainBtn;
	public BunnerMgr mBunnerMgr;
	public UI_OverBtn GameChkBtn;
	public UI_OverBtn VerChkBtn;
	public UI_OverBtn DiskInfoChkBtn;
	public UI_TreeSel ResoRefSel;
	public UI_TreeSel DrawSel;
	public UI_TreeSel MeterSel;
	public UI_TreeSel SmokeSel;
	public UI_TreeSel MenuBGMSel;
	public UI_OverBtn SaveBtn;
	public UI_OverBtn CloseBtn;
	public UILabel BGMVolLabel;
	public UISlider BGMVol;
	public UI_OverBtn BGMVolBtn;
	public UILabel SEVolLabel;
	public UISlider SEVol;
	public UI_OverBtn SEVolBtn;
	public UILabel RainVolLabel;
	public UISlider RainVol;
	public UI_OverBtn RainVolBtn;
	public UILabel OtherVolLabel;
	public UISlider OtherVol;
	public UI_OverBtn OtherVolBtn;
	public UILabel ClashVolLabel;
	public UISlider ClashVol;
	public UI_OverBtn ClashVolBtn;
	public UILabel TarbinVolLabel;
	public UISlider TarbinVol;
	public UI_OverBtn TarbinVolBtn;
	public UILabel KQVolLabel;
	public UISlider KQVol;
	public UI_OverBtn KQVolBtn;
	public UILabel KQSoundLabel;
	public UI_TogleBtn KQSoundBtn;
    public UILabel TokyoLabel;
	public UI_TogleBtn TokyoBtn;
	public UILabel GNSoundLabel;
	public UI_TogleBtn GNSoundBtn;
	public AudioSource RainAudio;
	public AudioSource TalkAudio;
	/// <summary>
	/// Set once the Other tab has been opened during the current Show, so the banner is initialised
	/// only on the first visit; Show clears it again.
	/// </summary>
	private bool is_first_other;

    /// <summary>
    /// Screen resolutions listed for the resolution picker, each with Param[0] = width and Param[1]
    /// = height; filled lazily the first time OpenReso runs and then reused.
    /// </summary>
    public List<SelectEntity> ResoList = new List<SelectEntity>();
    public MenuSceneMgr mMenuSceneMgr;
	public SimpleSpectrum mSimpleSpectrum;

	/// <summary>
	/// Index of the visible tab, 0 to 4, or -1 before any tab has been chosen; ChangeTab and the
	/// left/right handlers read it.
	/// </summary>
	private int SelectTab = -1;
	/// <summary>
	/// Real time of the last accepted download request, shared by GetDiskInfoBin and MusicDL so
	/// that both requests count toward one 10-second cooldown.
	/// </summary>
	private float GetDiskInfoTime;

	/// <summary>
	/// Activates the ranking object before calling Show on it, because Show is meant to run on an
	/// active object; HideRanking only deactivates it.
	/// </summary>
	public void ShowRanking()
	{
		mTimeRanking.gameObject.SetActive(true);
		mTimeRanking.Show();
	}
	public void HideRanking()
	{
		mTimeRanking.gameObject.SetActive(false);
	}
#region イベント登録
	/// <summary>
	/// Binds the handlers that do not depend on a Show call. TabBtnList must hold at least five
	/// buttons, because indexes 0 to 4 are read here and OnLeft/OnRight wrap within that range.
	/// </summary>
	public void Awake()
	{
		LangBtn.HoverChkPressEvent = OnLangToggle;
		FullScreenBtn.HoverChkPressEvent = OnFullScreenToggle;
		HDRBtn.HoverChkPressEvent = OnHDRToggle;
		RainBtn .HoverChkPressEvent = OnRainToggle;
		RefBtn.HoverChkPressEvent = OnRefToggle;
        OPTrainBtn.HoverChkPressEvent = OnOPTrainToggle;
		KQSoundBtn.HoverChkPressEvent = OnKQSoundToggle;
		TokyoBtn.HoverChkPressEvent = OnTokyoToggle;
		GNSoundBtn.HoverChkPressEvent = OnGNToggle;

		// Every slider handler updates its number label, pushes the value to the game manager and
		// may play a preview sound.
		EventDelegate.Add(BGMVol.onChange, OnBGMVol);
		EventDelegate.Add(SEVol.onChange, OnSEVol);
		EventDelegate.Add(RainVol.onChange, OnRainVol);
		EventDelegate.Add(OtherVol.onChange, OnOtherVol);
		EventDelegate.Add(ClashVol.onChange, OnClashVol);
		EventDelegate.Add(TarbinVol.onChange, OnTarbinVol);
		EventDelegate.Add(KQVol.onChange, OnKQVol);

		// The tab index each handler passes to ChangeTab matches its position in TabBtnList, and
		// it must also match the order of TabTree, because ChangeTab activates TabTree[no].
		TabBtn.TabBtnList[0].HoverChkPressEvent = OnSysTab;
		TabBtn.TabBtnList[1].HoverChkPressEvent = OnGraTab;
		TabBtn.TabBtnList[2].HoverChkPressEvent = OnSoundTab;
		TabBtn.TabBtnList[3].HoverChkPressEvent = OnOtherTab;
		TabBtn.TabBtnList[4].HoverChkPressEvent = OnRankingTab;
	}
	private void OnSysTab()
	{
		ChangeTab(0);
	}
	/// <summary>
	/// The graphics selectors are re-initialised on every visit, so they reflect indexes changed
	/// elsewhere since the last visit.
	/// </summary>
	private void OnGraTab()
	{
		ChangeTab(1);
		SetGraSelTree();
	}
	private void OnSoundTab()
	{
		ChangeTab(2);
		SetSoundTree();
	}
	/// <summary>
	/// The banner is initialised lazily here, and also unconditionally in Show and Create.
	/// </summary>
	private void OnOtherTab()
	{
		ChangeTab(3);
		if (!is_first_other)
		{
			is_first_other = true;
			BunnerInit();
		}
	}
	private void OnRankingTab()
	{
		ChangeTab(4);
		ShowRanking();
	}
	/// <summary>
	/// Does nothing if the tab is already selected, so pressing the current tab neither replays the
	/// sound nor resets the scroll. Otherwise it hides the ranking, resets the scroll, hides every
	/// tab tree and shows the chosen one.
	/// </summary>
	private void ChangeTab(int no)
	{
		if (SelectTab == no)
		{
			return;
		}
		HideRanking();
		Scroll.ResetPosition();
		// PlayTabSel reads option_sound_wait before the next lines set it to 0.1, so this switch
		// can still make its sound while a quick follow-up switch stays silent.
		PlayTabSel();
		DisableTab();

		mMenuSceneMgr.option_sound_wait = 0.1f;

		TabTree[no].SetActive(true);

		// Moves the underline to the tab over 0.3 seconds; Show then snaps it to tab 0 with a
		// duration of 0.
		TabBtn.OverLine.ToPos(no, 0.3f);
		SelectTab = no;

		// The scroll collider is live only on tabs 2, 3 and 4; the system and graphics tabs (0 and
		// 1) have no scrolling.
		ScrollBox.gameObject.SetActive(SelectTab > 1);
	}
	private void DisableTab()
	{
		for (int ii = 0; ii < TabTree.Count; ii++)
		{
			TabTree[ii].SetActive(false);
		}
	}
	/// <summary>
	/// The toggle sound is skipped while option_sound_wait is still positive, which silences tab
	/// changes that happen during opening.
	/// </summary>
	private void PlayTabSel()
	{
		if (mMenuSceneMgr.option_sound_wait > 0.0f)
		{
			return;
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.SE_Player.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_TglOn);
	}

	/// <summary>
	/// Appends a new entry whose only Param is the given value; the list is never cleared, so each
	/// call grows it by one.
	/// </summary>
	private void SetSelTree(List<SelectEntity> list, int param)
	{
		SelectEntity sel = new SelectEntity();
		sel.Param.Add(param);
		list.Add(sel);
	}

	/// <summary>
	/// One-time setup. The choice lists are appended to rather than rebuilt, so a second call would
	/// double every list, e.g. ResoRefList would go from 6 to 12 entries.
	/// </summary>
	public void Create()
	{
		BunnerInit();

		mSelectWnd.Create(mMenuSceneMgr);
		mCustomMusicWnd.Create(mMenuSceneMgr);
		// The flags passed here configure the music selection window; its mFileCheker is also used
		// by the DVD check further down.
		mMusicSelWnd.Create(mMenuSceneMgr, false, true, true);
        mMusiumWnd.Create(mMenuSceneMgr);
		mTimeRanking.Create(mMenuSceneMgr);
		mMusicDBWnd.Create(mMenuSceneMgr);
		// Hides the ranking right after its Create, so it stays hidden until the ranking tab calls
		// ShowRanking.
		HideRanking();

		SetSelTree(ResoRefList, 64);
		SetSelTree(ResoRefList, 128);
		SetSelTree(ResoRefList, 256);
		SetSelTree(ResoRefList, 512);
		SetSelTree(ResoRefList, 1024);
		SetSelTree(ResoRefList, 2048);

		ResoRefSel.Create(ResoRefList);

		SetSelTree(DrawDistanceList, 500);
		SetSelTree(DrawDistanceList, 800);
		SetSelTree(DrawDistanceList, 1200);
		SetSelTree(DrawDistanceList, 1600);
		SetSelTree(DrawDistanceList, 2000);
		SetSelTree(DrawDistanceList, 2500);

		DrawSel.Create(DrawDistanceList);

		SetSelTree(MeterList, 2500);
		SetSelTree(MeterList, 2500);

		MeterSel.Create(MeterList);

		SetSelTree(SmokeList, 2500);
		SetSelTree(SmokeList, 2500);
		SetSelTree(SmokeList, 2500);

		SmokeSel.Create(SmokeList);

		SetSelTree(MenuBGMList, 2500);
		SetSelTree(MenuBGMList, 2500);
		SetSelTree(MenuBGMList, 2500);
		SetSelTree(MenuBGMList, 2500);

		MenuBGMSel.Create(MenuBGMList);

		// Called last, because it pushes strings into the selectors and sub-windows created above.
		ChangeLanguage();
	}
#endregion

#region バナー
	/// <summary>
	/// Wraps the banner manager's Init; it is called from Create, from every Show, and from the
	/// first Other-tab visit in a session.
	/// </summary>
	private void BunnerInit()
	{
		mBunnerMgr.Init();
	}
	/// <summary>
	/// Advances the banner by the game manager's DeltaTime rather than Unity's, so banner timing
	/// follows whatever time base the game manager supplies.
	/// </summary>
	private void UpdateBunner()
	{
		mBunnerMgr.BunnerUpdate(SingletonMonoBehaviour<cGameMgr>.Instance.DeltaTime);
	}
#endregion
	
	/// <summary>
	/// Unity calls Update only while this object is active, so the banner stops animating once Hide
	/// deactivates the window.
	/// </summary>
	private void Update()
	{
		UpdateBunner();
	}

	/// <summary>
	/// Re-reads every visible string from the system message table and tells each toggle, selector
	/// and sub-window to refresh. It is called after a language switch and once in Create, and it
	/// also refreshes the menu scene manager last.
	/// </summary>
	private void ChangeLanguage()
	{
		WndLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 14);
		LangLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 24);
		LangBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 26);
		LangBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 25);
		ResLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 27);
		FullScreenLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 22);
		// On/off toggles other than language and train share one pair of captions. Each toggle
		// must get its OnStr/OffStr before its ChangeLanguage call, because that call redraws the
		// caption from those strings.
		FullScreenBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		FullScreenBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		FullScreenBtn.ChangeLanguage();
		HDRLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 8);
		HDRBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		HDRBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		HDRBtn.ChangeLanguage();
		RainLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 15);
		RainBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		RainBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		RainBtn.ChangeLanguage();
		RefLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 16);
		RefBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		RefBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		RefBtn.ChangeLanguage();

		BGMVolLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 28);
		SEVolLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 29);
		RainVolLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 30);
		OtherVolLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 31);
		ClashVolLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 52);
		TarbinVolLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 53);
		KQVolLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 56);

        MusicBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 17);
		VerChkBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 23);
		// Also rebuilds the track-database button text, which includes the loaded database
		// version.
		ChangeMusicDB();
		mBunnerMgr.ChangeLanguage();
		KeyConfigBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 34);
		SaveBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 12);
		CloseBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 13);
		OPTrainLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 166);
		OPTrainBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 168);
		OPTrainBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 167);
		OPTrainBtn.ChangeLanguage();
		mSelectWnd.ChangeLanguage();
		mCustomMusicWnd.ChangeLanguage();
		mMusicSelWnd.ChangeLanguage();

		ResoRefSel.ChangeLangage();
		DrawSel.ChangeLangage();
		MeterSel.ChangeLangage();
		SmokeSel.ChangeLangage();
		MenuBGMSel.ChangeLangage();
		mKeyConfigUI.ChangeLanguage();
		mMusiumWnd.ChangeLanguage();
		mTimeRanking.ChangeLanguage();
		mMusicDBWnd.ChangeLanguage();

		// Tab captions are looked up through the MenuMsg type with a start number instead of
		// individual SearchSysMsgString calls.
		TabBtn.ChangeLanguage(Define.eSysMsgType.MenuMsg, 59);
		KQSoundLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 57);
		KQSoundBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		KQSoundBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		KQSoundBtn.ChangeLanguage();
		TokyoLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 58);
		TokyoBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		TokyoBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		TokyoBtn.ChangeLanguage();
		GNSoundLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 65);
		GNSoundBtn.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		GNSoundBtn.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		GNSoundBtn.ChangeLanguage();

		mMenuSceneMgr.ChangeLanguage();
	}

	private void ChangeMusicDB()
	{
		// The button shows a message followed by the currently loaded TrackInfoVer on a second
		// line; it is refreshed again after a successful database download.
		DiskInfoChkBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 50) + "\nVer:" + SingletonMonoBehaviour<cGameMgr>.Instance.TrackInfoVer;
	}

	/// <summary>
	/// Runs the base removal before removing the three sub-windows this window created.
	/// </summary>
	public override void Remove()
	{
		base.Remove();

		mSelectWnd.Remove();
		mCustomMusicWnd.Remove();
		mMusicSelWnd.Remove();
	}
#region トグルボタン
	/// <summary>
	/// Flips the toggle with a 0.3-second animation, then maps the new state to a language: on
	/// means JP, off means EN. A full ChangeLanguage follows so every label switches at once.
	/// </summary>
	private void OnLangToggle()
	{
		if (LangBtn.ToggleFlg)
		{
			LangBtn.Set(false, 0.3f);
		} else {
			LangBtn.Set(true, 0.3f);
		}
		if (LangBtn.ToggleFlg)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLang(cGameMgr.LANG.JP);
		} else {
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLang(cGameMgr.LANG.EN);
		}
		ChangeLanguage();
	}
	
	/// <summary>
	/// The remaining toggles share one pattern: invert ToggleFlg, then write the new flag to save
	/// data. The save-data setter therefore always receives the state after the flip.
	/// </summary>
	private void OnFullScreenToggle()
	{
		if (FullScreenBtn.ToggleFlg)
		{
			FullScreenBtn.Set(false, 0.3f);
		} else {
			FullScreenBtn.Set(true, 0.3f);
		}
		// Only the save-data value is updated here, and the window itself does not change mode;
		// Show later reads the live Screen.fullScreen to set this toggle.
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetFullScreen(FullScreenBtn.ToggleFlg);
	}
	
	private void OnHDRToggle()
	{
		if (HDRBtn.ToggleFlg)
		{
			HDRBtn.Set(false, 0.3f);
		} else {
			HDRBtn.Set(true, 0.3f);
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetLightEffect(HDRBtn.ToggleFlg);
	}
	
	private void OnRainToggle()
	{
		if (RainBtn.ToggleFlg)
		{
			RainBtn.Set(false, 0.3f);
		} else {
			RainBtn.Set(true, 0.3f);
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetRain(RainBtn.ToggleFlg);
	}
	private void OnRefToggle()
	{
		if (RefBtn.ToggleFlg)
		{
			RefBtn.Set(false, 0.3f);
		} else {
			RefBtn.Set(true, 0.3f);
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetRef(RefBtn.ToggleFlg);
	}
	
	private void OnOPTrainToggle()
	{
		if (OPTrainBtn.ToggleFlg)
		{
			OPTrainBtn.Set(false, 0.3f);
		} else {
			OPTrainBtn.Set(true, 0.3f);
		}
		// The on/off captions for this toggle come from their own message entries instead of the
		// shared on/off pair.
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetOpTrainRand(OPTrainBtn.ToggleFlg);
	}
	
	private void OnKQSoundToggle()
	{
		if (KQSoundBtn.ToggleFlg)
		{
			KQSoundBtn.Set(false, 0.3f);
		} else {
			KQSoundBtn.Set(true, 0.3f);
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetKQSound(KQSoundBtn.ToggleFlg);
	}
	
	private void OnTokyoToggle()
	{
		if (TokyoBtn.ToggleFlg)
		{
			TokyoBtn.Set(false, 0.3f);
		} else {
			TokyoBtn.Set(true, 0.3f);
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetTokyo(TokyoBtn.ToggleFlg);
	}
	
	private void OnGNToggle()
	{
		if (GNSoundBtn.ToggleFlg)
		{
			GNSoundBtn.Set(false, 0.3f);
		} else {
			GNSoundBtn.Set(true, 0.3f);
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.SetGNSound(GNSoundBtn.ToggleFlg);
	}

#endregion

#region スライダー
	/// <summary>
	/// The slider value is treated as 0 to 1; the label shows it times 100, truncated, so 0.756
	/// displays as 75. The BGM and SE masters are set through an interpolated Set with a 0.1 time,
	/// while the others are assigned directly.
	/// </summary>
	private void OnBGMVol()
	{
		BGMVolBtn.BtnLabel.text = ((int)(BGMVol.value * 100)).ToString();
		SingletonMonoBehaviour<cGameMgr>.Instance.MasterBGMVol.Set(cInter.eInter.eSub, BGMVol.value, 0.1f);
		// Called after each master value changes so the combined volumes are recomputed at once.
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateMasterVol(true);
	}
	private void OnSEVol()
	{
		SEVolBtn.BtnLabel.text = ((int)(SEVol.value * 100)).ToString();
		SingletonMonoBehaviour<cGameMgr>.Instance.MasterSEVol.Set(cInter.eInter.eSub, SEVol.value, 0.1f);
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateMasterVol(true);
		// The preview sound plays only after option_sound_wait has run out and only if the SE
		// player is idle, so dragging the slider does not stack one-shots.
		if (mMenuSceneMgr.option_sound_wait <= 0.0f)
		{
			if (!SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.SE_Player.isPlaying)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.SE_Player.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_Select);
			}
		}
	}
	private void OnRainVol()
	{
		RainVolBtn.BtnLabel.text = ((int)(RainVol.value * 100)).ToString();
		SingletonMonoBehaviour<cGameMgr>.Instance.MasterRainVol = RainVol.value;
		// The rain preview plays on RainAudio, so its own volume is set to the slider value,
		// letting the user hear the new level.
		RainAudio.volume = RainVol.value;
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateMasterVol(true);
		if (mMenuSceneMgr.option_sound_wait <= 0.0f)
		{
			if (!RainAudio.isPlaying)
			{
				RainAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_Select);
			}
		}
	}
	private void OnOtherVol()
	{
		OtherVolBtn.BtnLabel.text = ((int)(OtherVol.value * 100)).ToString();
		// Talk, clash, turbine and KQ volumes all preview through TalkAudio, so each of these
		// handlers sets TalkAudio.volume to its own slider's value before playing.
		SingletonMonoBehaviour<cGameMgr>.Instance.MasterTalkVol = OtherVol.value;
		TalkAudio.volume = OtherVol.value;
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateMasterVol(true);
		if (mMenuSceneMgr.option_sound_wait <= 0.0f)
		{
			if (!TalkAudio.isPlaying)
			{
				TalkAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_Select);
			}
		}
	}
	private void OnClashVol()
	{
		ClashVolBtn.BtnLabel.text = ((int)(ClashVol.value * 100)).ToString();
		SingletonMonoBehaviour<cGameMgr>.Instance.MasterClashVol = ClashVol.value;
		TalkAudio.volume = ClashVol.value;
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateMasterVol(true);
		if (mMenuSceneMgr.option_sound_wait <= 0.0f)
		{
			if (!TalkAudio.isPlaying)
			{
				TalkAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_Select);
			}
		}
	}
	private void OnTarbinVol()
	{
		TarbinVolBtn.BtnLabel.text = ((int)(TarbinVol.value * 100)).ToString();
		SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol = TarbinVol.value;
		TalkAudio.volume = TarbinVol.value;
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateMasterVol(true);
		if (mMenuSceneMgr.option_sound_wait <= 0.0f)
		{
			if (!TalkAudio.isPlaying)
			{
				TalkAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_Select);
			}
		}
	}
	private void OnKQVol()
	{
		KQVolBtn.BtnLabel.text = ((int)(KQVol.value * 100)).ToString();
		SingletonMonoBehaviour<cGameMgr>.Instance.MasterKQVol = KQVol.value;
		TalkAudio.volume = KQVol.value;
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateMasterVol(true);
		if (mMenuSceneMgr.option_sound_wait <= 0.0f)
		{
			if (!TalkAudio.isPlaying)
			{
				TalkAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_Select);
			}
		}
	}
#endregion

	/// <summary>
	/// Opens the window. option_sound_wait is set to 0.3 first, so the tab switch and control
	/// refreshes below do not play sounds. The Save and Close callbacks come from the caller, and
	/// the other buttons are re-bound here on every Show.
	/// </summary>
	public void Show(Action yes_cb, Action no_cb)
	{
		mMenuSceneMgr.option_sound_wait = 0.3f;
		// Clearing this flag makes the next Other-tab visit in this session initialise the banner
		// again.
		is_first_other = false;
		StartMode();
		gameObject.SetActive(true);
		BunnerInit();
		SaveBtn.HoverChkPressEvent = yes_cb;
		CloseBtn.HoverChkPressEvent = no_cb;
		// The resolution button shows the live window size, e.g. "1280x720", not a saved value.
		ResBtn.BtnLabel.text = Screen.width + "x" + Screen.height;
		ResBtn.HoverChkPressEvent = OpenReso;
		MusicBtn.HoverChkPressEvent = OpenMusic;
		PlayMenuBGMBtn.HoverChkPressEvent = OnPlayMenuBGM;
		VerChkBtn.HoverChkPressEvent = OpenVerChk;
		DiskInfoChkBtn.HoverChkPressEvent = GetDiskInfo;
		GameChkBtn.HoverChkPressEvent = ChkDVD;
		KeyConfigBtn.HoverChkPressEvent = OpenKeyConfig;

		// Toggles are set with duration 0 so they snap to the stored state without animating.
		LangBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.Langage == cGameMgr.LANG.JP, 0.0f);
		FullScreenBtn.Set(Screen.fullScreen, 0.0f);
		HDRBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsLightEffect(), 0.0f);
		RainBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsRain(), 0.0f);
		RefBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsRef(), 0.0f);
		OPTrainBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsOpTrainRand(), 0.0f);
		KQSoundBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsKQSound(), 0.0f);
		TokyoBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsTokyo(), 0.0f);
		GNSoundBtn.Set(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsGNSound(), 0.0f);
		
		// BGM and SE are read through Get() from interpolated values; the others are plain floats.
		BGMVol.value = SingletonMonoBehaviour<cGameMgr>.Instance.MasterBGMVol.Get();
		SEVol.value = SingletonMonoBehaviour<cGameMgr>.Instance.MasterSEVol.Get();
		RainVol.value = SingletonMonoBehaviour<cGameMgr>.Instance.MasterRainVol;
		OtherVol.value = SingletonMonoBehaviour<cGameMgr>.Instance.MasterTalkVol;
		ClashVol.value = SingletonMonoBehaviour<cGameMgr>.Instance.MasterClashVol;
		TarbinVol.value = SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol;
		KQVol.value = SingletonMonoBehaviour<cGameMgr>.Instance.MasterKQVol;

		// The graphics selectors are filled before OnSysTab so they are valid even if the graphics
		// tab is never visited.
		SetGraSelTree();
		// If SelectTab is already 0 from an earlier session, ChangeTab returns early and leaves
		// the tab trees as they were; the underline is still snapped to tab 0 on the next line.
		OnSysTab();
		TabBtn.OverLine.ToPos(0, 0.0f);

		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
	}

	/// <summary>
	/// Each stored index is checked against its selector's button count and replaced by a default
	/// when out of range. For example, a ResoRefIndex of 7 with 6 buttons becomes 2, and so does
	/// -1. The index is then passed as both the current and the initial selection, and the
	/// corrected value stays written back to the game manager.
	/// </summary>
	private void SetGraSelTree()
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.ResoRefIndex < 0 || SingletonMonoBehaviour<cGameMgr>.Instance.ResoRefIndex >= ResoRefSel.ClumBtnList.Count)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.ResoRefIndex = 2;
		}
		ResoRefSel.Init(OnChangeResoRef, SingletonMonoBehaviour<cGameMgr>.Instance.ResoRefIndex, SingletonMonoBehaviour<cGameMgr>.Instance.ResoRefIndex, 150, 32);

		if (SingletonMonoBehaviour<cGameMgr>.Instance.DrawDistanceIndex < 0 || SingletonMonoBehaviour<cGameMgr>.Instance.DrawDistanceIndex >= DrawSel.ClumBtnList.Count)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.DrawDistanceIndex = 2;
		}
		DrawSel.Init(OnChangeDrawDistance, SingletonMonoBehaviour<cGameMgr>.Instance.DrawDistanceIndex, SingletonMonoBehaviour<cGameMgr>.Instance.DrawDistanceIndex, 160, 33);

		// The meter index falls back to 0 instead of 2, since its selector has only two entries.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.MeterIndex < 0 || SingletonMonoBehaviour<cGameMgr>.Instance.MeterIndex >= MeterSel.ClumBtnList.Count)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.MeterIndex = 0;
		}
		MeterSel.Init(OnChangeMeter, SingletonMonoBehaviour<cGameMgr>.Instance.MeterIndex, SingletonMonoBehaviour<cGameMgr>.Instance.MeterIndex, 180, 51);

		if (SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex < 0 || SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex >= SmokeSel.ClumBtnList.Count)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex = 2;
		}
		SmokeSel.Init(OnChangeSmoke, SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex, SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex, 320, 54);
	}
	/// <summary>
	/// Same range check for the menu BGM selector, falling back to 0; it runs on every visit to the
	/// sound tab.
	/// </summary>
	private void SetSoundTree()
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.MenuBGMIndex < 0 || SingletonMonoBehaviour<cGameMgr>.Instance.MenuBGMIndex >= MenuBGMSel.ClumBtnList.Count)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.MenuBGMIndex = 0;
		}
		MenuBGMSel.Init(OnChangeMenuBGM, SingletonMonoBehaviour<cGameMgr>.Instance.MenuBGMIndex, SingletonMonoBehaviour<cGameMgr>.Instance.MenuBGMIndex, 550, 64);
	}

	/// <summary>
	/// After storing the new index, the game manager applies it, and the global illumination
	/// environment is recomputed so the change takes effect right away.
	/// </summary>
	private void OnChangeResoRef()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.ResoRefIndex = ResoRefSel.SelIndex;
		SingletonMonoBehaviour<cGameMgr>.Instance.UpdateResoRef();
		DynamicGI.UpdateEnvironment();
	}

	/// <summary>
	/// The draw-distance, meter, smoke and menu BGM handlers only store the selected index; nothing
	/// else in this window reacts to them.
	/// </summary>
	private void OnChangeDrawDistance()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.DrawDistanceIndex = DrawSel.SelIndex;
	}
	private void OnChangeMeter()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.MeterIndex = MeterSel.SelIndex;
	}
	private void OnChangeSmoke()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex = SmokeSel.SelIndex;
	}
	private void OnChangeMenuBGM()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.MenuBGMIndex = MenuBGMSel.SelIndex;
	}
	
	/// <summary>
	/// The close sound is skipped while a fade is running, e.g. when the window is hidden as part
	/// of a scene transition. The mode is deactivated before the object is disabled.
	/// </summary>
	public void Hide()
	{
		if (!SingletonMonoBehaviour<cGameMgr>.Instance.mFade.IsFade())
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIClose();
		}
		DeActiveMode();
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Builds the resolution list once from Screen.resolutions, with a label like "1920x1080" and
	/// Params width then height. After playing the select sound it fills the picker, then opens it
	/// after a 0.1-second blocked delay.
	/// </summary>
	private void OpenReso()
	{
		if (ResoList.Count <= 0)
		{
			Resolution[] array = Screen.resolutions;
			for (int ii = 0; ii < array.Length; ii++)
			{
				SelectEntity sel = new SelectEntity();
				sel.Label = array[ii].width + "x" + array[ii].height;
				sel.Param.Add(array[ii].width);
				sel.Param.Add(array[ii].height);
				ResoList.Add(sel);
			}
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		mSelectWnd.CreateList(ResoList);
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OpenReso);
	}
	/// <summary>
	/// SetChild makes the picker the active child, so input goes to it until CloseResoWnd calls
	/// DelChild.
	/// </summary>
	private void _OpenReso()
	{
		SetChild(mSelectWnd);
		mSelectWnd.Show(CloseResoWnd, "");
	}
	/// <summary>
	/// Applies the picked size only if SelectIndex falls inside ResoList, so a negative index
	/// (nothing picked) keeps the current size. The current full-screen state is kept, and the
	/// label is refreshed either way.
	/// </summary>
	private void CloseResoWnd()
	{
		if (mSelectWnd.SelectIndex >= 0 && mSelectWnd.SelectIndex < ResoList.Count)
		{
			Screen.SetResolution(ResoList[mSelectWnd.SelectIndex].Param[0], ResoList[mSelectWnd.SelectIndex].Param[1], Screen.fullScreen);
		}
		ResBtn.BtnLabel.text = Screen.width + "x" + Screen.height;
		DelChild();
	}
	/// <summary>
	/// Same open pattern as the other sub-windows: select sound, then a 0.1-second blocked call
	/// that attaches the child and shows it.
	/// </summary>
	private void OpenMusic()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OpenMusic);
	}
	private void _OpenMusic()
	{
		SetChild(mCustomMusicWnd);
		mCustomMusicWnd.Show(CloseMusicWnd);
	}

	/// <summary>
	/// Ignored while the loader is busy. Menu tracks use sound IDs of 5000 plus the track number,
	/// e.g. TrackNo 3 maps to 5003.
	/// </summary>
	private void OnPlayMenuBGM()
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.Loader.IsLoad)
		{
			return;
		}

		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();

		// The selector index is used directly as an index into the menu table, so MenuTbl needs at
		// least as many rows as MenuBGMSel has choices.
		MusicTbl tbl = mMenuSceneMgr.MenuTbl[MenuBGMSel.SelIndex];

		BGMPlayer player = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.ChkPlayer(5000 + tbl.TrackNo);

		// If a player for that ID already exists, the track is loaded: it returns if it is already
		// playing, otherwise it stops the current menu player at once and plays the track looped.
		if (player != null)
		{
			if (player.IsPlay())
			{
				return;
			}

			if (mMenuSceneMgr.MenuBGMPlayer != null)
			{
				mMenuSceneMgr.MenuBGMPlayer.Stop(0.0f);
			}

			mMenuSceneMgr.MenuBGMPlayer = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayBGM(5000 + tbl.TrackNo, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MenuBGM, true, 100, -1, true);
		} else
		{
			// Not loaded yet: an async load is started, AsyncLoadBGMCB finishes the switch, and
			// the menu BGM volume is set to 0 meanwhile.
			mMenuSceneMgr.LoadBGMAsync(5000 + tbl.TrackNo, tbl.FileName, AsyncLoadBGMCB);

			mMenuSceneMgr.MenuBGMVol(0.0f);
		}
	}

	/// <summary>
	/// Finishes an async menu-BGM load. It stops the previously loaded BGM, releases the old menu
	/// BGM asset bundle and clip, plays the new clip on the wait index, then records the new clip
	/// and its bundle as the current menu BGM. The order matters: the old bundle is removed before
	/// the new one's reference replaces it.
	/// </summary>
	public void AsyncLoadBGMCB(BGM bgm)
	{
		if (mMenuSceneMgr.old_load_bgm != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.StopBGM(mMenuSceneMgr.old_load_bgm.index, 0.0f);
		}

		SingletonMonoBehaviour<cGameMgr>.Instance.RemoveAB(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MenuBGMAB, true);
		SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MenuBGM);

		try
		{
			// An exception from PlayBGM is swallowed here, and the code below runs regardless.
			mMenuSceneMgr.AsyncPlayer = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayBGM(mMenuSceneMgr.load_wait_bgm.index, bgm, true, 100, -1, true);
		}
		catch
		{
		}

		mMenuSceneMgr.MenuBGMPlayer = mMenuSceneMgr.AsyncPlayer;

		SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MenuBGM = bgm;
		SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MenuBGMAB = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle(bgm.Title);
		// The bundle is taken off the loader's asset list so that it stays owned as the menu BGM.
		SingletonMonoBehaviour<cGameMgr>.Instance.Loader.OutofAssetList(bgm.Title);

		// The spectrum display is pointed at the new player's looping source and rebuilt, so it
		// follows the new track.
		mSimpleSpectrum.audioSource = mMenuSceneMgr.AsyncPlayer.Loop_Player;
		mSimpleSpectrum.RebuildSpectrum();
	}
	
	private void OpenKeyConfig()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OpenKeyConfig);
	}
	private void _OpenKeyConfig()
	{
		SetChild(mKeyConfigUI);
		mKeyConfigUI.Show(CloseKeyConfig);
	}
	/// <summary>
	/// Closing the key config only detaches the child; this window keeps no key state of its own.
	/// </summary>
	private void CloseKeyConfig()
	{
		DelChild();
	}
	/// <summary>
	/// Select sound, then after the 0.1-second blocked delay an open sound and an external page
	/// opened through Application.OpenURL.
	/// </summary>
	private void OpenVerChk()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OpenVerChk);
	}
	private void _OpenVerChk()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
		Application.OpenURL("http://www.trainworks.example/");
	}
	/// <summary>
	/// The URL manager is activated before the delayed call, so GetDiskInfoBin can find mLoadURLMgr
	/// when it runs.
	/// </summary>
	private void GetDiskInfo()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.ActiveURLMgr();
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _GetDiskInfo);
	}
	/// <summary>
	/// Skipped while the loader is busy, like the menu BGM button.
	/// </summary>
	private void ChkDVD()
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.Loader.IsLoad)
		{
			return;
		}
		
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _ChkDVD);
	}
	/// <summary>
	/// Records which trains are already usable, then calls OpenGameFolder, and afterwards announces
	/// each train that became usable during that call. Example: if HONE was false before and true
	/// after, it plays the sound, shows the train message and refreshes the train select's usable
	/// list. Trains usable beforehand are skipped, and nothing is announced if OpenGameFolder
	/// returns false.
	/// </summary>
	private void _ChkDVD()
	{
		bool hone = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.HONE);
		bool isamoon = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.ISAMOON);
		bool kadoshima = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.KADOSHIMA);
		bool gelo = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.GELO);
		bool rocket = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.ROCKET);
		bool butterfly = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.BUTTERFLY);
		bool tomohiko = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TOMOHIKO);
		bool syonan = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.SYONAN);
		bool ichigo = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.ICHIGO);
		bool syonan_k = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.SYONAN_K);
		bool tomohiko_s = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TOMOHIKO_S);
		bool kouba = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.KOUBA);
		bool hirameki = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.HIRAMEKI);
		bool fantasy_up = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_UP);
		bool fantasy_down = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_DOWN);
		bool fantasy_green = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_GREEN);
		bool fantasy_red = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_RED);
		bool train_14 = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN14);
		bool train_15 = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN15);
		bool train_16 = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN16);
		bool train_17 = SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN17);

		// The unlocks are announced in this order, which differs from the snapshot order above:
		// TRAIN16 and TRAIN17 come before HIRAMEKI, and TRAIN15 and TRAIN14 come last.
		if (mMusicSelWnd.mFileCheker.OpenGameFolder())
		{
			if (!hone)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.HONE))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.HONE);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!isamoon)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.ISAMOON))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.ISAMOON);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!kadoshima)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.KADOSHIMA))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.KADOSHIMA);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!gelo)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.GELO))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.GELO);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!rocket)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.ROCKET))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.ROCKET);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!butterfly)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.BUTTERFLY))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.BUTTERFLY);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!tomohiko)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TOMOHIKO))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.TOMOHIKO);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!syonan)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.SYONAN))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.SYONAN);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!ichigo)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.ICHIGO))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.ICHIGO);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!syonan_k)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.SYONAN_K))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.SYONAN_K);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!tomohiko_s)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TOMOHIKO_S))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);

					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.TOMOHIKO_S);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!kouba)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.KOUBA))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.KOUBA);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!train_16)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN16))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.TRAIN16);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!train_17)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN17))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.TRAIN17);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!hirameki)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.HIRAMEKI))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.HIRAMEKI);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!fantasy_up)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_UP))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.FANTASY_UP);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!fantasy_down)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_DOWN))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.FANTASY_DOWN);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!fantasy_green)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_GREEN))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.FANTASY_GREEN);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!fantasy_red)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.FANTASY_RED))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.FANTASY_RED);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!train_15)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN15))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.TRAIN15);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
			if (!train_14)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsUseTrain(Train.TRAIN14))
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(mMusicSelWnd.Hone);
					
					SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.GetTrain, Train.TRAIN14);
					mMenuSceneMgr.mTrainSelect.UpdateUseChara();
				}
			}
		}
	}
	/// <summary>
	/// Plays the open sound and starts the coroutine; the coroutine contains no waiting yield, so
	/// it runs to its end or its yield break at once.
	/// </summary>
	private void _GetDiskInfo()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();

		StartCoroutine(GetDiskInfoBin());
	}
	/// <summary>
	/// Gives up with an error message if the URL manager is missing. A request within 10 seconds of
	/// the last accepted one is refused: if the last was at 100.0 s, a try at 105 s fails and one
	/// at 110.0 s passes. The time is stored before the request starts, so a failed download still
	/// starts the cooldown.
	/// </summary>
	private IEnumerator GetDiskInfoBin()
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.mLoadURLMgr == null)
		{
			mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 222));
			
			yield break;
		}
		
		if (GetDiskInfoTime >= 0.0f)
		{
			if (Time.realtimeSinceStartup < GetDiskInfoTime + 10.0f)
			{
				mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 225));

				yield break;
			}
		}
		GetDiskInfoTime = Time.realtimeSinceStartup;

		SingletonMonoBehaviour<cGameMgr>.Instance.mFade.ShowLoading();

		// The file name given here comes back as file_name in GetDiskInfoComp and is used as the
		// save name.
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadURLMgr.GetFile("disk_info_ss.bin", GetDiskInfoComp, GetFileErr);
	}

	/// <summary>
	/// Both completion paths hide the loading bar and the loading fade before checking errors, so
	/// an error leaves no loading UI behind.
	/// </summary>
	private void GetDiskInfoComp(WWW www, string file_name)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.Hide();
		SingletonMonoBehaviour<cGameMgr>.Instance.mFade.HideLoading();

		if (www.error != null)
		{
			mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 221) + "\n" + www.error);
			return;
		}
		if (www.bytes == null)
		{
			mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 221));
			return;
		}

		// バイナリデータを保存
		File.WriteAllBytes(SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + file_name, www.bytes);
		// The file is written under DataPath before LoadTrackInfo reads it back; on success the
		// button label is rebuilt with the new database version.
		SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 223);
		if (SingletonMonoBehaviour<cGameMgr>.Instance.LoadTrackInfo())
		{
			mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 224));
			ChangeMusicDB();
			return;
		}

		// Reached only when LoadTrackInfo returns false; the downloaded file stays on disk anyway.
		mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 204));
	}

	/// <summary>
	/// Shared failure callback for both downloads; it clears the loading UI and shows the manager's
	/// message as given.
	/// </summary>
	private void GetFileErr(string str)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.Hide();
		SingletonMonoBehaviour<cGameMgr>.Instance.mFade.HideLoading();
		mMenuSceneMgr.ShowErrMsg(str);
	}

	/// <summary>
	/// Public entry for downloading one music file; it shares the 10-second cooldown with the
	/// track-database download through GetDiskInfoTime.
	/// </summary>
	public void _GetMusicFile(string file_name)
	{
		StartCoroutine(MusicDL(file_name));
	}
	private IEnumerator MusicDL(string file_name)
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.mLoadURLMgr == null)
		{
			mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 222));
			
			yield break;
		}
		
		if (GetDiskInfoTime >= 0.0f)
		{
			if (Time.realtimeSinceStartup < GetDiskInfoTime + 10.0f)
			{
				mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 225));
				
				yield break;
			}
		}
		GetDiskInfoTime = Time.realtimeSinceStartup;

		SingletonMonoBehaviour<cGameMgr>.Instance.mFade.ShowLoading();
		
		// Requested from under a "bgm/" prefix. The completion callback writes to DataPath plus
		// the name passed back as file_name, so whether the prefix is part of the saved path
		// depends on what GetFile passes back.
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadURLMgr.GetFile("bgm/" + file_name, MusicDLComp, GetFileErr);
	}
	
	private void MusicDLComp(WWW www, string file_name)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.Hide();
		SingletonMonoBehaviour<cGameMgr>.Instance.mFade.HideLoading();
		if (www.error != null)
		{
			mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 221) + "\n" + www.error);
			return;
		}
		if (www.bytes == null)
		{
			mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 221));
			return;
		}

		// バイナリデータを保存
		File.WriteAllBytes(SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + file_name, www.bytes);

		// After saving, the music selection window reloads its info so the new file shows up.
		mMenuSceneMgr.ShowErrMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 223));
		UpdateMusicWnd();
	}

	private void UpdateMusicWnd()
	{
		mMusicSelWnd.UpdateMusicInfo();
	}

	private void CloseMusicWnd()
	{
		DelChild();
	}

	/// <summary>
	/// A child window, if any, handles Return; otherwise it acts as a press of Close, which runs
	/// the no_cb given to Show, and it reports the input as handled.
	/// </summary>
	public override bool OnReturn()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnReturn();
		}
		CloseBtn.HoverChkPressEvent();
		return true;
	}
	/// <summary>
	/// Moves one tab left, wrapping from 0 to 4. Before any tab is chosen SelectTab is -1, giving
	/// -2, which also wraps to 4.
	/// </summary>
	public override bool OnLeft()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnLeft();
		}
		int index = SelectTab - 1;
		if (index < 0)
		{
			index = 4;
		}
		TabBtn.TabBtnList[index].HoverChkPressEvent();
		return true;
	}
	/// <summary>
	/// Moves one tab right, wrapping from 4 to 0. From the initial -1 it goes to tab 0. The tab
	/// button's handler is invoked, so sounds and per-tab setup match a click.
	/// </summary>
	public override bool OnRight()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnRight();
		}
		int index = SelectTab + 1;
		if (index > 4)
		{
			index = 0;
		}
		TabBtn.TabBtnList[index].HoverChkPressEvent();
		return true;
	}
}
