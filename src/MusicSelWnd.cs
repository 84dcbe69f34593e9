/*
 * Builds and runs a scrollable music selection window. Create clones a hidden entry template once
 * for each track in cGameMgr's music list that passes the menu, battle and other filters. Show
 * resets the selection and reopens the window, and each entry calls back into OnPlay or OnSelect.
 * A preview either replays an already loaded player or loads the track asynchronously and mutes
 * the menu BGM; OnClose stops that loaded preview and resets the menu volume. Button handlers
 * check the loader's busy flag and then defer their work through UIBlockedCall to a matching
 * underscore-prefixed method.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MusicSelWnd : UIInputTree
{
	public UILabel WndLabel;

	public UI_OverBtn CloseBtn;
	public UI_OverBtn MoreMusicBtn;
	public UI_OverBtn InfoBtn;

	public UIGrid				mGrid;
	public List<MusicInfoEntity> mMusicInfoList = new List<MusicInfoEntity>();

	public UIScrollView mScroll;

	public FileCheker	mFileCheker;

	public MusicInfoEntity	MusicInfoPrefab;

	public int	SelectIndex;

	public UI2DSprite LSRibon;
	public UI2DSprite BSRibon;
	public UI2DSprite CSRibon;
	public UI2DSprite RSRibon;
	public UI2DSprite SPRibon;

	public SimpleSpectrum mSimpleSpectrum;

	/// <summary>
	/// Last BGM delivered by AsyncLoadBGMCB. It is released whenever a newer one arrives and again
	/// in Remove, and it is handed to PlayBGM when an already loaded player is replayed.
	/// </summary>
	BGM	ChkBGM = null;

	MenuSceneMgr	mMenuSceneMgr;

	Action	CloseCB;

	public void Awake()
	{
		CloseBtn.HoverChkPressEvent = OnClose;
		MoreMusicBtn.HoverChkPressEvent = OnMusic;
		InfoBtn.HoverChkPressEvent = OnInfo;
	}

	public override void Remove() 
	{
		base.Remove();

		// Entries are destroyed immediately, one by one, before the list is cleared, so no stale
		// references survive a Remove.
		for( int i = 0; i < mMusicInfoList.Count; i++ )
		{
			if( mMusicInfoList[i] != null )
			{
				GameObject.DestroyImmediate( mMusicInfoList[i].gameObject );
				mMusicInfoList[i] = null;
			}
		}
		mMusicInfoList.Clear();

		// Destroying the template and nulling it lets a later Create pass its guard and rebuild
		// the list.
		if( MusicInfoPrefab != null )
		{
			GameObject.DestroyImmediate( MusicInfoPrefab.gameObject );
			MusicInfoPrefab = null;
		}

		cGameMgr.Instance.RemoveBGM( ChkBGM );
	}

	public void Create( MenuSceneMgr _mgr,bool IsMenu,bool IsBtl,bool IsOther )
	{
		// A non-null template means the list is already built, so a repeated Create returns here
		// instead of adding duplicate entries.
		if( MusicInfoPrefab != null )
		{
			return;
		}

		mMenuSceneMgr = _mgr;

		// The template lives under the scroll view and stays inactive; each clone is activated
		// only after it has been moved under the grid and set up.
		MusicInfoPrefab = cGameMgr.Instance.CreateObject( "prefab/MusicInfoEntity",mScroll.transform ).GetComponent<MusicInfoEntity>();
		MusicInfoPrefab.gameObject.SetActive( false );

		for( int i = 0; i < cGameMgr.Instance.mMusicList.Count; i++ )
		{
			MusicInfoEntity	p = null;

			// The conditions are tried in order, so each track gets at most one clone. The second
			// test compares the type's numeric value, which can match several types at once.
			if( ( cGameMgr.Instance.mMusicList[i].MusicType == Define.MusicType.Menu ) && IsMenu == true )
			{
				p = cGameMgr.Instance.MgrInstantiate<MusicInfoEntity>( MusicInfoPrefab );
			}else if( ( (int)cGameMgr.Instance.mMusicList[i].MusicType < 5 ) && IsBtl == true )
			{
				p = cGameMgr.Instance.MgrInstantiate<MusicInfoEntity>( MusicInfoPrefab );
			}else if( cGameMgr.Instance.mMusicList[i].MusicType == Define.MusicType.Other && IsOther == true )
			{
				p = cGameMgr.Instance.MgrInstantiate<MusicInfoEntity>( MusicInfoPrefab );
			}else if( cGameMgr.Instance.mMusicList[i].MusicType == Define.MusicType.AudioCD && IsBtl == true )
			{
				p = cGameMgr.Instance.MgrInstantiate<MusicInfoEntity>( MusicInfoPrefab );
			}

			if( p != null )
			{
				cGameMgr.Instance.InitTransform( mGrid.transform,p.transform );

				// Passes i, the index into cGameMgr's music list. This can differ from the entry's
				// position in mMusicInfoList whenever tracks are skipped.
				p.Create( i,this );

				p.gameObject.SetActive( true );

				mMusicInfoList.Add( p );
			}
		}

		ShowIndexRibon();

		ChangeLanguage();

		mGrid.Reposition();
	}

	void ShowIndexRibon()
	{
		// Places each ribbon along the scrollbar background in proportion to the list position of
		// the first entry of its type. For example, with h = 400 and 20 entries, dist = 20; a
		// first BS entry at index 5 gives y = -100 + 200 = 100.
		float	h = mScroll.verticalScrollBar.backgroundWidget.height;

		float	dist = h / (float)mMusicInfoList.Count;
		Vector3	v = Vector3.zero;
		v.x = 22.0f;
		v.y = -GetIndex( Define.MusicType.LS ) * dist + ( h / 2.0f );
		LSRibon.transform.localPosition = v;
		v.y = -GetIndex( Define.MusicType.BS ) * dist + ( h / 2.0f );
		BSRibon.transform.localPosition = v;
		v.y = -GetIndex( Define.MusicType.CS ) * dist + ( h / 2.0f );
		CSRibon.transform.localPosition = v;
		v.y = -GetIndex( Define.MusicType.RS ) * dist + ( h / 2.0f );
		RSRibon.transform.localPosition = v;
		v.y = -GetIndex( Define.MusicType.Other ) * dist + ( h / 2.0f );
		SPRibon.transform.localPosition = v;

		LSRibon.color = Define.LS_Color;
		BSRibon.color = Define.BS_Color;
		CSRibon.color = Define.CS_Color;
		RSRibon.color = Define.RS_Color;
		SPRibon.color = Define.SP_Color;

		LSRibon.gameObject.SetActive( true );
		BSRibon.gameObject.SetActive( true );
		CSRibon.gameObject.SetActive( true );
		RSRibon.gameObject.SetActive( true );
		SPRibon.gameObject.SetActive( true );
	}
	/// <summary>
	/// Linear search. A type with no entry returns 0, the same as the first entry, so its ribbon
	/// sits at the top.
	/// </summary>
	public int GetIndex( Define.MusicType t )
	{
		for( int i = 0; i < mMusicInfoList.Count; i++ )
		{
			if( mMusicInfoList[i].mTbl.MusicType == t )
			{
				return i;
			}
		}

		return 0;
	}

	public void ChangeLanguage()
	{
		WndLabel.text			= cGameMgr.Instance.SearchSysMsgString( 2,21 );
		CloseBtn.BtnLabel.text	= cGameMgr.Instance.SearchSysMsgString( 2,13 );
		MoreMusicBtn.BtnLabel.text	= cGameMgr.Instance.SearchSysMsgString( 2,44 );
		InfoBtn.BtnLabel.text	= cGameMgr.Instance.SearchSysMsgString( 2,66 );

		for( int i = 0; i < mMusicInfoList.Count; i++ )
		{
			mMusicInfoList[i].ChangeLanguage();
		}
	}

	public void Show( Action	close_cb )
	{
		// Only OnSelect overwrites this value before close, so it marks that no entry was chosen
		// since this Show.
		SelectIndex = 10000;

		// _OnClose invokes this callback unconditionally, so Show must run before any close.
		CloseCB = close_cb;

		gameObject.SetActive( true );

		mScroll.ResetPosition();

		for( int i = 0; i < mMusicInfoList.Count; i++ )
		{
			mMusicInfoList[i].Show();
		}

		cGameMgr.Instance.PlayUIOpen();
	}

	/// <summary>
	/// Set only on the asynchronous load path; while it is still -1, OnClose has nothing to stop.
	/// </summary>
	int	play_bgm_index = -1;

	public void OnPlay( MusicInfoEntity p )
	{
		if( cGameMgr.Instance.Loader.IsLoad == true )
		{
			return;
		}

		// A visible download label marks a missing file, so the press requests the ".den" file
		// through the option window instead of playing anything.
		if( p.DL_Label.gameObject.activeInHierarchy == true )
		{
			cGameMgr.Instance.SetUIBlockTime( 0.5f );
			cGameMgr.Instance.PlayUIOpen();
			mMenuSceneMgr.mOptionWnd._GetMusicFile( p.mTbl.FileName + ".den" );
			return;
		}

		cGameMgr.Instance.PlayUISelect();

		// If a player already exists for this index, it is replayed only when idle. Pressing an
		// entry that is currently playing does nothing.
		BGMPlayer	player = cGameMgr.Instance.SoundMgr.ChkPlayer( p.Index );
		if( player != null )
		{
			if( player.IsPlay() == true )
			{
				return;
			}

			cGameMgr.Instance.SoundMgr.PlayBGM( p.Index,ChkBGM,true,100.0f,-1.0f,false );
		}else
		{
			// Records the index so OnClose can stop it later, starts the asynchronous load and
			// mutes the menu BGM while the preview plays.
			play_bgm_index = p.Index;
			mMenuSceneMgr.LoadBGMAsync( p.Index,p.mTbl.FileName,AsyncLoadBGMCB );
			mMenuSceneMgr.MenuBGMVol( 0 );
		}
	}
	void AsyncLoadBGMCB( BGM bgm )
	{
		// Releases the previous preview's BGM, keeps the new one and plays it under the menu
		// manager's load_wait_bgm index. It then points the spectrum display at that player's loop
		// source.
		cGameMgr.Instance.RemoveBGM( ChkBGM );

		ChkBGM = bgm;
		BGMPlayer	player = cGameMgr.Instance.SoundMgr.PlayBGM( mMenuSceneMgr.load_wait_bgm.index,bgm,true,100.0f,-1.0f,true );

		mSimpleSpectrum.audioSource = player.Loop_Player;
		mSimpleSpectrum.RebuildSpectrum();
	}

	public void OnSelect( MusicInfoEntity p )
	{
		if( cGameMgr.Instance.Loader.IsLoad == true )
		{
			return;
		}

		SelectIndex = p.Index;

		OnClose();
	}

	public override bool OnReturn()
	{
		// A child window, such as the database window opened by _OnInfo, handles the back press
		// first.
		if( ChildTree != null )
		{
			return ChildTree.OnReturn();
		}

		OnClose();

		return true;
	}

	void OnClose()
	{
		if( cGameMgr.Instance.Loader.IsLoad == true )
		{
			return;
		}

		// Stops only the asynchronously loaded preview. An already loaded player that was replayed
		// is not stopped here.
		if( play_bgm_index >= 0 )
		{
			cGameMgr.Instance.SoundMgr.StopBGM( play_bgm_index,0.5f );
		}

		mMenuSceneMgr.ResetMenuBGMVol();

		cGameMgr.Instance.PlayUISelect();
		// The actual close runs 0.1 s later, after the select sound, through the blocked-call
		// helper.
		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnClose );
	}

	void _OnClose()
	{
		cGameMgr.Instance.PlayUIClose();

		CloseCB();

		gameObject.SetActive( false );
	}

	void OnMusic()
	{
		if( cGameMgr.Instance.Loader.IsLoad == true )
		{
			return;
		}

		cGameMgr.Instance.PlayUISelect();
		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnMusic );
	}
	void _OnMusic()
	{
		// The sound and message appear only when the folder opens, but every entry refreshes its
		// block state either way.
		if( mFileCheker.OpenAudioFolder() == true )
		{
			cGameMgr.Instance.PlaySysSE( Hone );
			cGameMgr.Instance.SetMsg( Define.eSysMsgType.MenuMsg,210 );
		}

		for( int i = 0; i < mMusicInfoList.Count; i++ )
		{
			mMusicInfoList[i].UpdateBlock();
		}
	}
	/// <summary>
	/// Re-checks each entry's file before refreshing its block state, so a newly added file unlocks
	/// its entry.
	/// </summary>
	public void UpdateMusicInfo()
	{
		for( int i = 0; i < mMusicInfoList.Count; i++ )
		{
			mMusicInfoList[i].FileChk();
			mMusicInfoList[i].UpdateBlock();
		}
	}

	void OnInfo()
	{
		if( cGameMgr.Instance.Loader.IsLoad == true )
		{
			return;
		}

		cGameMgr.Instance.PlayUISelect();
		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnInfo );
	}
	void _OnInfo()
	{
		mMenuSceneMgr.mOptionWnd.mMusicDBWnd.Show();

		// Registering the child routes later OnReturn calls to the database window.
		SetChild( mMenuSceneMgr.mOptionWnd.mMusicDBWnd );
	}

	public AudioClip Hone;
}
