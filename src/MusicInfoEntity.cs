/*
 * Fills one entry of the music selection list from the music table entry at its index, showing
 * title, info, an optional URL button and a coloured type ribbon. Play and select presses are
 * passed to the owning MusicSelWnd. A download label is shown when no file for the track is found,
 * and a block button covering the entry beeps when pressed while the track is not open or not
 * downloaded.
 */
using System;
using UnityEngine;

public class MusicInfoEntity : MonoBehaviour {
	public UI_OverBtn		PlayBtn;
	public UI_OverBtn		SelectBtn;
	public UILabel			TitleLabel;
	public UILabel			InfoLabel;
	public int				Index;
	public UILabel			DL_Label;
	public UI_OverBtn		URLBtn;
	public UI_OverBtn		BlockBtn;
	public MusicSelWnd		mMusicSelWnd;
	public MusicTbl			mTbl				= null;

	public UI2DSprite		Ribon;
	public UILabel			Ribon_Label;

	public void Awake() {
		PlayBtn.HoverChkPressEvent		= OnPlay;
		SelectBtn.HoverChkPressEvent	= OnSelect;
		BlockBtn.HoverChkPressEvent		= OnBlock;
	}

	private void OnPlay() {
		mMusicSelWnd.OnPlay(this);
	}

	private void OnSelect() {
		mMusicSelWnd.OnSelect(this);
	}

	private void OnBlock() {
		cGameMgr.Instance.PlayUIBeep();
	}

	public void Show() {
		PlayBtn.Init();
	}

	public void FileChk() {
		if(mTbl == null) return;
		// Looks first for the track's file under the data path and then through FileChk_Ver; the
		// label is hidden if either finds it.
		var file_name						= "bgm/"+mTbl.FileName+".den";
		if(cGameMgr.Instance.Loader.FileChk(cGameMgr.Instance.DataPath+file_name)) {
			DL_Label.gameObject.SetActive(false);
		}else if(cGameMgr.Instance.Loader.FileChk_Ver(file_name) != null) {
			DL_Label.gameObject.SetActive(false);
		}else{
			DL_Label.gameObject.SetActive(true);
		}
	}

	public void Create(int index , MusicSelWnd p) {
		Index								= index;
		mMusicSelWnd						= p;
		mTbl								= cGameMgr.Instance.mMusicList[Index];
		TitleLabel.text						= mTbl.Title;
		InfoLabel.text						= mTbl.Info;

		// URL strings of three characters or fewer are treated as absent and the button is hidden.
		if(mTbl.URL != null && mTbl.URL.Length > 3) {
			URLBtn.gameObject.SetActive(true);
			URLBtn.BtnLabel.text					= mTbl.URL;
		}else{
			URLBtn.gameObject.SetActive(false);
		}

		// The ribbon starts hidden so music types without a case below show none.
		Ribon.gameObject.SetActive(false);

		switch(mTbl.MusicType) {
			case Define.MusicType.LS:
				Ribon.gameObject.SetActive(true);
				Ribon.color						= Define.LS_Color;
				Ribon_Label.text			= Define.MusicType.LS.ToString();
			break;
			case Define.MusicType.BS:
				Ribon.gameObject.SetActive(true);
				Ribon.color						= Define.BS_Color;
				Ribon_Label.text			= Define.MusicType.BS.ToString();
			break;
			case Define.MusicType.CS:
				Ribon.gameObject.SetActive(true);
				Ribon.color						= Define.CS_Color;
				Ribon_Label.text			= Define.MusicType.CS.ToString();
			break;
			case Define.MusicType.RS:
				Ribon.gameObject.SetActive(true);
				Ribon.color						= Define.RS_Color;
				Ribon_Label.text			= Define.MusicType.RS.ToString();
			break;
			case Define.MusicType.SS:
				Ribon.gameObject.SetActive(true);
				Ribon.color						= Define.SS_Color;
				Ribon_Label.text			= Define.MusicType.SS.ToString();
			break;
			case Define.MusicType.Other:
			// Other and AudioCD share the SP colour and label.
			case Define.MusicType.AudioCD:
				Ribon.gameObject.SetActive(true);
				Ribon.color						= Define.SP_Color;
				Ribon_Label.text			= "SP";
			break;
		}

		// FileChk must run before UpdateBlock, which reads the download label's active state.
		FileChk();
		UpdateBlock();
		ChangeLanguage();
		Show();
	}

	/// <summary>
	/// The block button is shown for tracks that are not open, and also for any track whose
	/// download label is active in the hierarchy.
	/// </summary>
	public void UpdateBlock() {
		BlockBtn.gameObject.SetActive(!mTbl.IsOpenMusic());

		if(DL_Label.gameObject.activeInHierarchy) {
			BlockBtn.gameObject.SetActive(true);
		}
	}

	public void ChangeLanguage() {
		SelectBtn.BtnLabel.text		= cGameMgr.Instance.SearchSysMsgString(2 , 19);
	}

}
