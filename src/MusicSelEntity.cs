/*
 * Shows one music slot bound to an entry of the music list, titled by its story message and track
 * number, and passes presses to the custom music window. UpdateLabel shows the title of the entry
 * chosen in the saved music list for this slot, or the slot's own title when no valid choice is
 * stored.
 */
using UnityEngine;

public class MusicSelEntity : MonoBehaviour {
	public UI_OverBtn				mBtn;
	public UILabel					mTitle;
	public UI2DSprite				Icon;
	public UI2DSprite				TrainIcon;
	public int						ListIndex;

	private MusicTbl				mMusicTbl;
	private MenuSceneMgr			mMenuSceneMgr;
	public void Create(int index , MenuSceneMgr _mgr) {
		ListIndex									= index;
		mMenuSceneMgr								= _mgr;
		mMusicTbl									= cGameMgr.Instance.mMusicList[ListIndex];

		ChangeLanguage();
		// The story value is used directly as an index into the book selection's sprite list.
		TrainIcon.sprite2D								= mMenuSceneMgr.mBookSelect.MsgOverSprite[(int)mMusicTbl.Story];
		TrainIcon.MakePixelPerfect();
		mBtn.HoverChkPressEvent						= OnMusic;
	}

	public void ChangeLanguage() {
		// Track numbers are shown counting from 1, so TrackNo 0 appears as "BGM 1".
		mTitle.text = cGameMgr.Instance.SearchSysMsgString(2 , 100+(int)mMusicTbl.Story)+" BGM "+(mMusicTbl.TrackNo+1);
	}

	private void OnMusic() {
		mMenuSceneMgr.mOptionWnd.mCustomMusicWnd.OnMusic(this);
	}

	public void UpdateLabel() {
		var index							= (int)cGameMgr.Instance.SaveMusicList[ListIndex];
		// A saved value below 0 or of 10000 and above falls back to this slot's own title; any
		// other value selects the music list entry whose title is shown.
		if(index < 0 || index >= 10000) {
			mBtn.BtnLabel.text					= mMusicTbl.Title;
			return;
		}

		var tbl								= cGameMgr.Instance.mMusicList[index];
		mBtn.BtnLabel.text					= tbl.Title;
	}
}
