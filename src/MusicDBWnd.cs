/*
 * Shows a scrollable music database window whose rows come from a table inside the "music_db"
 * asset bundle, and lets the user download a newer copy of that bundle. Create builds a pool of
 * ten row entities once; Show loads the bundle and the LoadTbl coroutine parses the table and
 * loads icon sprites, then Comp lays out the rows. While scrolling, LateUpdate and the momentum
 * callback turn the scroll offset into a top row index, and the pool is recycled so that only rows
 * near the view are active. The first and last rows stay pinned so the scroll view keeps its full
 * extent. GetDB downloads the bundle file, writes it to the data path and reloads everything
 * through ChangeMusicDB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MusicDBWnd : UIInputTree {
	public UILabel 				WndLabel;
	public UI_OverBtn			CloseBtn;
	public UI_OverBtn			DBChkBtn;
	public UIScrollView			mScroll;
	public UnityEngine.Transform	ScrollTop;
	public UnityEngine.Transform	ScrollBtm;
	public MusicDBEntity		MusicDBPrefab;
	public MusicLabelEntity		MusicLabelPrefab;

	/// <summary>
	/// Fixed pool filled in Create; an entity is free when its GameObject is inactive, and in use
	/// when active with Index set to its row.
	/// </summary>
	public List<MusicDBEntity>	mMusicDBEntityList			= new List<MusicDBEntity>();
	public List<MusicDBData>	MusicDBList					= new List<MusicDBData>();

	public int 					ListShowCnt					= 5;
	public int					ListTopIndex;
	public int					now_list_index;
	public float				ScrollSizeY					= 130;

	private string				DBVer						= "";
	private bool				is_loading;
	public UnityEngine.BoxCollider2D			ScrollCol;
	public UnityEngine.AssetBundle				MusicDBAB;
	public UnityEngine.TextAsset				DBText;

	public List<Sprite>			CDSpriteList				= new List<Sprite>();
	/// <summary>
	/// Track numbers from every AudioCD entry of the music list, each number kept once; filled in
	/// Create and read by IsSP.
	/// </summary>
	public List<int>			AudioTrackList				= new List<int>();
	public MusicLabelEntity CreateAudioLabel() {
		return cGameMgr.Instance.MgrInstantiate<MusicLabelEntity>(MusicLabelPrefab);
	}

	public bool IsSP(int cd_no) {
		for(var i = 0;i < AudioTrackList.Count;i++) {
			if(AudioTrackList[i] == cd_no) return true;
		}
		return false;
	}

	public string GetCDTitle(int cd_no) {
		// Appends the title plus a newline for each AudioCD entry containing cd_no, so a number
		// shared by two CDs yields two lines and an unknown number yields an empty string.
		var ret = string.Empty;
		for(var i = 0;i < cGameMgr.Instance.mMusicList.Count;i++) {
			if(cGameMgr.Instance.mMusicList[i].MusicType == Define.MusicType.AudioCD) {
				for(var j = 0;j < cGameMgr.Instance.mMusicList[i].AudioTrackList.Count;j++) {
					if(cGameMgr.Instance.mMusicList[i].AudioTrackList[j] == cd_no) {
						ret = ret + cGameMgr.Instance.mMusicList[i].Title + "\n";
					}
				}
			}
		}

		if(cd_no == 52 || cd_no == 55) {
			ret = ret + cGameMgr.Instance.SearchSysMsgString(2 , 528) + "\n";
		}
		return ret;
	}

	public void Awake() {
		CloseBtn.HoverChkPressEvent				= OnClose;
		DBChkBtn.HoverChkPressEvent				= GetDB;
	}

	/// <summary>
	/// Releases the pool, the hidden template, the loaded CD sprites and the asset bundle; after
	/// this Create can build the window again because MusicDBPrefab is null.
	/// </summary>
	public override void Remove() {
		base.Remove();

		for(var i = 0;i < mMusicDBEntityList.Count;i++) {
			if(mMusicDBEntityList[i] != null) {
				mMusicDBEntityList[i].Remove();
				GameObject.DestroyImmediate(mMusicDBEntityList[i].gameObject);
				mMusicDBEntityList[i] = null;
			}
		}
		
		mMusicDBEntityList.Clear();

		if(MusicDBPrefab != null)  {
			GameObject.DestroyImmediate(MusicDBPrefab.gameObject);
			MusicDBPrefab						= null;
		}

		cGameMgr.Instance.DestroySprite(CDSpriteList);
		cGameMgr.Instance.RemoveAB(MusicDBAB , true);
	}

	public void Create(MenuSceneMgr _mgr) {
		// A non-null template means Create has already run, so repeated calls do nothing until
		// Remove clears it.
		if(MusicDBPrefab != null) return;

		// The template is instantiated under the scroll view and kept inactive so that it only
		// serves as the source for the clones below.
		var go									= cGameMgr.Instance.CreateObject("prefab/MusicDBEntity" , mScroll.transform);
		MusicDBPrefab							= go.GetComponent<MusicDBEntity>();
		go.SetActive(false);


		mScroll.onMomentumMove					= OnScreenMove;

		AudioTrackList.Clear();
		for(var i = 0;i < cGameMgr.Instance.mMusicList.Count;i++) {
			if(cGameMgr.Instance.mMusicList[i].MusicType == Define.MusicType.AudioCD) {
				for(var j = 0;j < cGameMgr.Instance.mMusicList[i].AudioTrackList.Count;j++) {
					if(AudioTrackList.Contains(cGameMgr.Instance.mMusicList[i].AudioTrackList[j]) == false) {
						AudioTrackList.Add(cGameMgr.Instance.mMusicList[i].AudioTrackList[j]);
					}
				}
			}
		}

		// Ten entities serve every row: ListShowCnt visible rows, the pinned first and last rows,
		// and spares for rows not yet hidden.
		for(var i = 0;i < 10;i++) {
			var e								= cGameMgr.Instance.MgrInstantiate<MusicDBEntity>(MusicDBPrefab);
			e.Create(this);
			cGameMgr.Instance.InitTransform(ScrollTop , e.transform);
			mMusicDBEntityList.Add(e);
		}

		
		ChangeLanguage();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called after a new bundle file is written: every pooled entity is released, the old bundle
	/// unloaded and the table reloaded from the new one.
	/// </summary>
	private void ChangeMusicDB() {
		try {
			MusicDBList.Clear();
			for(var i = 0;i < mMusicDBEntityList.Count;i++) {
				mMusicDBEntityList[i].Index		= -1;
				mMusicDBEntityList[i].gameObject.SetActive(false);
			}
			cGameMgr.Instance.Loader.UnloadAssetBundle("music_db");
			MusicDBAB						= cGameMgr.Instance.Loader.GetAssetBundle("music_db");
			StartCoroutine(LoadTbl());
			cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 224));
		}catch {
			cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 204));
		}
	}
	/// <summary>
	/// Parses the table, then loads each distinct icon sprite, yielding between sprites to keep
	/// frames short, and finishes by sizing the scroll range and calling Comp.
	/// </summary>
	private IEnumerator LoadTbl() {
		var load_sprite						= new List<string>();		
		var time							= Time.realtimeSinceStartup;
		try {
			is_loading							= true;
			cGameMgr.Instance.mFade.ShowLoading();
			cGameMgr.Instance.mLoadingBar.Set(0 , 0.1f);

			// DBText is reused if already set and cleared at the end, so the next load reads the
			// text from the bundle again.
			if(DBText == null) DBText			= cGameMgr.Instance.Loader.LoadTextAsset(MusicDBAB , "music_db_tbl" );

			var text							= cGameMgr.Instance.ReadTblLine(DBText.text);
			// The first cell of the first line is the database version shown in the window title.
			var tbl								= cGameMgr.Instance.ReadTbl(text[0]);
			DBVer								= tbl[0];

			WndLabel.text						= cGameMgr.Instance.SearchSysMsgString(2 , 66)+" "+DBVer;
			// Each later line holds Japanese title, English title, two integers, icon name and an
			// optional URL; an empty line ends parsing and a missing or non-numeric cell jumps to
			// the catch below.
			for(var i = 1;i < text.Length;i++) {
				var data						= new MusicDBData();
				tbl								= cGameMgr.Instance.ReadTbl(text[i]);
				if(tbl.Length == 0) break;

				data.title_jp					= tbl[0].Replace("<br>" , "\n");
				data.title_en					= tbl[1].Replace("<br>" , "\n");
				data.cddb						= int.Parse(tbl[2]);
				data.dddb						= int.Parse(tbl[3]);
				data.icon_str					= tbl[4];
				// Icons shared by several rows are queued once, so each sprite is loaded a single
				// time.
				if(load_sprite.IndexOf(tbl[4]) < 0) load_sprite.Add(tbl[4]);

				if(tbl.Length > 5) {
					data.url					= tbl[5];
				}

				MusicDBList.Add(data);
			}

		}catch {
			cGameMgr.Instance.mLoadingBar.Hide();
			cGameMgr.Instance.mFade.HideLoading();
			cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 204));
			yield break;
		}

		for(var i = 0;i < load_sprite.Count;i++) {
			// After 16 ms of work in one frame the progress bar is updated and the coroutine
			// yields; with 40 icons and i = 10 the bar is set to 0.25.
			if(Time.realtimeSinceStartup - time >= 0.016f) {
				cGameMgr.Instance.mLoadingBar.Set((float)i / (float)load_sprite.Count , 0.1f);
				yield return null;
				time						= Time.realtimeSinceStartup;
			}

			try {
				// Each sprite is renamed to its icon string so GetSprite can find it by name.
				var spr						= cGameMgr.Instance.Loader.LoadSprite(MusicDBAB , load_sprite[i] , FilterMode.Bilinear , Define.PIVOT_CENTER );
				if(spr != null) {
					spr.name				= load_sprite[i];
					CDSpriteList.Add(spr);
				}
			}catch {
				cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 204));
				break;
			}
		}

		cGameMgr.Instance.mLoadingBar.Set(1 , 0.1f);
		cGameMgr.Instance.mLoadingBar.Hide();
		cGameMgr.Instance.mFade.HideLoading();

		ScrollTop.localPosition					= new Vector3(0 , 310 , 0);
		// The bottom anchor sits one ScrollSizeY below the top per row; with 20 rows and 130 per
		// row it lands at -19 * 130 + 310 = -2160.
		ScrollBtm.localPosition					= new Vector3(0 , -(MusicDBList.Count - 1) * ScrollSizeY + 310 , 0);
		is_loading								= false;
		DBText									= null;

		Comp();
	}

	/// <summary>
	/// Linear search by name over the loaded sprites; returns null when the icon was not loaded.
	/// </summary>
	public Sprite GetSprite(string str) {
		for(var i = 0;i < CDSpriteList.Count;i++) {
			if(CDSpriteList[i].name.CompareTo(str) == 0) return CDSpriteList[i];
		}

		return null;
	}

	public void ChangeLanguage() {
		WndLabel.text							= cGameMgr.Instance.SearchSysMsgString(2 , 66)+" "+DBVer;
		CloseBtn.BtnLabel.text					= cGameMgr.Instance.SearchSysMsgString(2 , 13);
		DBChkBtn.BtnLabel.text					= cGameMgr.Instance.SearchSysMsgString(2 , 23);
	}

	public void Show() {
		gameObject.SetActive(true);
		cGameMgr.Instance.PlayUIOpen();

		// A loaded bundle means the table has already been parsed, so only the layout is rebuilt.
		if(MusicDBAB != null) {
			Comp();
		}else{
			MusicDBAB							= cGameMgr.Instance.Loader.GetAssetBundle("music_db");
			StartCoroutine(LoadTbl());
		}
	}

	/// <summary>
	/// Places the pinned first and last rows before filling the visible range, then resets the
	/// scroll view; dragging stays enabled only with more than four rows.
	/// </summary>
	private void Comp() {
		InitDBScroll();
		SetDBData(0);
		SetDBData(MusicDBList.Count - 1);

		ShowDBEntity();
		mScroll.ResetPosition();

		ScrollCol.enabled						= (MusicDBList.Count > 4);
	}

	private void OnClose() {
		cGameMgr.Instance.PlayUISelect();
		cGameMgr.Instance.UIBlockedCall(0.1f , _OnClose);
	}

	private void _OnClose() {
		cGameMgr.Instance.mMenuSceneMgr.SetErrMsgFormat();
		cGameMgr.Instance.PlayUIClose();
		gameObject.SetActive(false);
	}

//////////SCROLL

	private void GetDB() {
		cGameMgr.Instance.ActiveURLMgr();
		cGameMgr.Instance.PlayUISelect();
		cGameMgr.Instance.UIBlockedCall(0.1f , _GetDB);
	}

	/// <summary>
	/// Resets both indices to the top so ShowDBEntity starts from row 0 after a reload.
	/// </summary>
	private void InitDBScroll() {
		ListTopIndex							= 0;
		now_list_index							= 0;
	}

	private float old_scroll_y					=0;
	private void LateUpdate() {
		// Re-checks the index while the user drags or whenever the scroll offset has moved since
		// the last frame.
		if(mScroll.isDragging || mScroll.transform.localPosition.y != old_scroll_y) {
			old_scroll_y						= mScroll.transform.localPosition.y;
			ChkIndex();
		}
	}


	private void OnScreenMove() {
		ChkIndex();
	}

	private void ChkIndex() {
		// The offset divided by the row height, truncated toward zero: offset 400 with height 130
		// gives row 3, and offset -50 gives row 0.
		now_list_index							= (int)(mScroll.transform.localPosition.y / ScrollSizeY);
		if(now_list_index != ListTopIndex) {
			ListTopIndex						=  now_list_index;
			ShowDBEntity();
		}
	}

	/// <summary>
	/// Hiding comes first so that entities scrolled out of range return to the pool before new rows
	/// claim them.
	/// </summary>
	private void ShowDBEntity() {
		HideUpDBEntity();
		HideBtmDBEntity();
		_ShowDBEntity();
	}
	/// <summary>
	/// Fills rows ListTopIndex to ListTopIndex + ListShowCnt - 1 that have no active entity,
	/// skipping the pinned first and last rows, which Comp places.
	/// </summary>
	private	void _ShowDBEntity() {
		var index								= 0;
		for(var i = 0;i < ListShowCnt;i++ ) {
			index								= ListTopIndex + i;;
			if(index == 0) continue;
			if(index == (MusicDBList.Count - 1)) continue;
			if(SearchDBEntity(index) == null) SetDBData(index);
		}
	}

	private void SetDBData(int show_index) {
		// The pinned rows are placed only once while an active entity already shows them.
		if(show_index == 0 && IsTopShow()) return;
		if(show_index == (MusicDBList.Count - 1) && IsBtmShow()) return;
		// Takes the first inactive entity; if all ten are in use the row is skipped and no entity
		// is changed.
		var e									= SearchDBEntity();
		var data								= GetDBData(show_index);

		if(e != null && data != null ) {
			// The last row is positioned from the bottom anchor and every other row from the top
			// anchor.
			if(show_index == (MusicDBList.Count - 1)) { 
            	e.Set(show_index , data, ScrollSizeY);
				cGameMgr.Instance.InitTransform(ScrollBtm , e.transform);
			}else{
				cGameMgr.Instance.InitTransform(ScrollTop , e.transform);
				e.Set(show_index , data, ScrollSizeY);
			}
		}
	}

	private bool IsTopShow() {
		for(var i = 0;i < mMusicDBEntityList.Count;i++) {
			if(mMusicDBEntityList[i].gameObject.activeInHierarchy == false) {
				continue;
			}

			if(mMusicDBEntityList[i].Index == 0 ) return true;
		}

		return false;
	}

	private bool IsBtmShow() {
		for(var i = 0;i < mMusicDBEntityList.Count;i++) {
			if(mMusicDBEntityList[i].gameObject.activeInHierarchy == false) {
				continue;
			}

			if(mMusicDBEntityList[i].Index == (MusicDBList.Count - 1) ) return true;
		}

		return false;
	}

	/// <summary>
	/// Releases active entities above the visible range by setting Index to -1 and deactivating
	/// them, but keeps row 0 active.
	/// </summary>
	private void HideUpDBEntity() {
		for(var i = 0;i < mMusicDBEntityList.Count;i++) {
			if(mMusicDBEntityList[i].gameObject.activeInHierarchy == false) {
				continue;
			}

			if(mMusicDBEntityList[i].Index == 0) {
				mMusicDBEntityList[i].gameObject.SetActive(true);
			}else if(mMusicDBEntityList[i].Index < ListTopIndex) {
				mMusicDBEntityList[i].Index		= -1;
				mMusicDBEntityList[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Releases active entities more than ListShowCnt rows below the top, keeping the last row; row
	/// ListTopIndex + ListShowCnt is therefore kept as a spare.
	/// </summary>
	private void HideBtmDBEntity() {
		for(var i = 0;i < mMusicDBEntityList.Count;i++) {
			if(mMusicDBEntityList[i].gameObject.activeInHierarchy == false) {
				continue;
			}

			if(mMusicDBEntityList[i].Index == (MusicDBList.Count - 1)) {
				mMusicDBEntityList[i].gameObject.SetActive(true);
			}else if(mMusicDBEntityList[i].Index > (ListTopIndex + ListShowCnt)) {
				mMusicDBEntityList[i].Index		= -1;
				mMusicDBEntityList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns null for an index outside the list, which makes SetDBData do nothing; with an empty
	/// list the last-row index is -1.
	/// </summary>
	private MusicDBData GetDBData(int index) {
		if(index < 0) return null;
		if(index >= MusicDBList.Count) return null;

		return MusicDBList[index];
	}

	private MusicDBEntity SearchDBEntity() {
		for(var i = 0;i < mMusicDBEntityList.Count;i++) {
			if(mMusicDBEntityList[i].gameObject.activeInHierarchy == false) return mMusicDBEntityList[i];
		}
		return null;
	}

	/// <summary>
	/// Only active entities count, so a released entity with a stale Index is never returned.
	/// </summary>
	private MusicDBEntity SearchDBEntity(int index) {
		for(var i = 0;i < mMusicDBEntityList.Count;i++) {
			if(mMusicDBEntityList[i].gameObject.activeInHierarchy == false) {
				continue;
			}

			if(mMusicDBEntityList[i].Index == index) return mMusicDBEntityList[i];
		}
		return null;
	}

	/// <summary>
	/// Time of the last download request; requests within 10 seconds of it are refused, and since
	/// it starts at 0 this also covers the first 10 seconds after startup.
	/// </summary>
	private float							GetDiskInfoTime				= 0;
	private void _GetDB() {
		cGameMgr.Instance.PlayUIOpen();

		StartCoroutine(GetDBBytes());
	}

	private IEnumerator GetDBBytes() {
		if(cGameMgr.Instance.mLoadURLMgr == null) {
			cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 222));
			yield break;
		}

		if(GetDiskInfoTime >= 0 && Time.realtimeSinceStartup < GetDiskInfoTime + 10) {
			cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 225));
			yield break;
		}
		GetDiskInfoTime							= Time.realtimeSinceStartup;
		cGameMgr.Instance.mFade.ShowLoading();
		cGameMgr.Instance.mLoadURLMgr.GetFile("music_db.den" , GetDBComp , GetFileErr);

		yield break;
	}

	/// <summary>
	/// Download callback: on an error or missing bytes it reports the failure, otherwise it saves
	/// the file under the data path and reloads the database from it.
	/// </summary>
	private void GetDBComp(WWW www , string file_name) {
		cGameMgr.Instance.mLoadingBar.Hide();
		cGameMgr.Instance.mFade.HideLoading();

		if(www.error != null) {
			cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 221)+"\n"+www.error);
			return;
		}

		if(www.bytes == null) {
			cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(cGameMgr.Instance.SearchSysMsgString(2 , 221));
			return;
		}

		File.WriteAllBytes(cGameMgr.Instance.DataPath+file_name , www.bytes);
		cGameMgr.Instance.SetMsg(Define.eSysMsgType.MenuMsg , 223);
		ChangeMusicDB();
	}

	private void GetFileErr(string str) {
		cGameMgr.Instance.mLoadingBar.Hide();
		cGameMgr.Instance.mFade.HideLoading();
		cGameMgr.Instance.mMenuSceneMgr.ShowErrMsg(str);
	}
}
