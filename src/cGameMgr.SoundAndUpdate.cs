/*
 * Plays the game's UI sound effects and stage background music, loads stage tables, music and
 * event data through coroutines, and drives the manager's per-frame update. Music load results
 * come back through the LoadBGMComp delegate: each loader coroutine waits for Loader to go idle,
 * loads, then invokes whichever handlers are subscribed, and those handlers store the clip and
 * unsubscribe themselves. LoadStage fades out, loads stage music, fills the comic manager with
 * station, rain and event data, and raises LoadStageComp. Update derives a clamped frame step,
 * ticks timers, volume interpolators and the scene, and with frame looping on advances trains in
 * 60 Hz substeps; LateUpdate then updates trains and picks the active camera.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class cGameMgr : SingletonMonoBehaviour< cGameMgr >
{
	/// <summary>
	/// Each of these helpers plays a fixed clip as a one-shot on the shared system sound-effect
	/// source, so overlapping calls stack instead of cutting each other off.
	/// </summary>
	public void	PlayCanselSE()	{ SoundMgr.SysSE_Player.PlayOneShot( SoundMgr.CanselSE ); }
	public void	PlayEnterSE()	{ SoundMgr.SysSE_Player.PlayOneShot( SoundMgr.EnterSE ); }
	public void	PlayAssertSE()	{ SoundMgr.SysSE_Player.PlayOneShot( SoundMgr.AssertSE ); }
	public void PlayUIOpen()	{ SoundMgr.SysSE_Player.PlayOneShot(SoundMgr.UI_Open); }
	public void PlayUIClose()	{ SoundMgr.SysSE_Player.PlayOneShot(SoundMgr.UI_Close); }
	public void PlayUISave() { SoundMgr.SysSE_Player.PlayOneShot(SoundMgr.UI_Save); }
	public void PlayUIBeep() { SoundMgr.SysSE_Player.PlayOneShot(SoundMgr.UI_Beep); }
	public void PlayUISelect()	{ SoundMgr.SysSE_Player.PlayOneShot( SoundMgr.UI_Select ); }
	public void PlayUITglOn()	{ SoundMgr.SysSE_Player.PlayOneShot( SoundMgr.UI_TglOn ); }
	public void PlayUITglOff()	{ SoundMgr.SysSE_Player.PlayOneShot( SoundMgr.UI_TglOff ); }


	/// <summary>
	/// Instantiates the stage table prefab only once. LoadStage and LoadFadeImg read mStageTblMgr
	/// without a null check, so this must have succeeded before they run.
	/// </summary>
	private void CreateStageMgr()
	{						    
		if ( mStageTblMgr == null ) {
			GameObject obj = CreateObject( "Prefab/StageTblMgr" );			
			if ( obj != null ) {
				mStageTblMgr = obj.GetComponent<StageTblMgr>();
			}
		}
	}

	/// <summary>
	/// Creates the station name display once and parents it under SceneUITree at zero local
	/// position and unit scale; a second call returns at once.
	/// </summary>
	public void CreateStationNameMgr()
	{
		if ( StName != null ) { return; }
		if ( StName == null ) {
			GameObject obj = CreateObject( "Prefab/StationName" );			
			if ( obj != null ) {
				StName = obj.GetComponent<StationName>();
			}
		}
		
		if ( StName != null ) {
			StName.transform.parent = SceneUITree.transform;
			StName.transform.localPosition = Vector3.zero;
			StName.transform.localScale = Vector3.one;
		}	
	}


	/// <summary>
	/// Thin pass-throughs to SoundMgr; the default t of -1 is forwarded unchanged.
	/// </summary>
	public void PlayBGM( int bgm_no, BGM bgm, bool is_loop, float vol, float t = -1.0f )
	{
		SoundMgr.PlayBGM( bgm_no, bgm, is_loop, vol, t );
	}

	public void ChangeBGMVol( int bgm_no, float to, float t )
	{
		SoundMgr.ChangeBGMVol( bgm_no, to, t );
	}

	public bool IsBGMPlay( int bgm_no )
	{
		return SoundMgr.IsBGMPlay( bgm_no );
	}

	public bool IsBGMPlay()
	{
		return SoundMgr.IsBGMPlay();
	}

	public void StopBGM( int bgm_no, float fade_time )
	{
		SoundMgr.StopBGM( bgm_no, fade_time );
	}

	public void StopAllBGM( float fade_time )
	{
		SoundMgr.StopAllBGM( fade_time );
	}

	/// <summary>
	/// Clears PlayedBGM and releases the previous stage's clips before loading, so mStageBGM holds
	/// only the new stage's clips once load_stage_bgm appends to it.
	/// </summary>
	public IEnumerator LoadStageBGM()
	{
		PlayedBGM = false;
		ReleaseStageBGM();
		yield return StartCoroutine( load_stage_bgm() );
	}

	/// <summary>
	/// Loads every name in StageBGMName in order, one loadbgm at a time. LoadStageBGMComp is
	/// subscribed before each load and removes itself after it, so clips are appended to mStageBGM
	/// in the same order as the names.
	/// </summary>
	private IEnumerator load_stage_bgm()
	{
		var f = Time.realtimeSinceStartup;
		for ( int i = 0; i < StageBGMName.Count; i++ ) {
			LoadBGMComp += LoadStageBGMComp;
			yield return StartCoroutine( loadbgm( StageBGMName[ i ] ) );
			// A frame is yielded and progress reported only after more than 100 ms of real time
			// since the last report; e.g. with 40 ms loads the elapsed time is 40, 80, then 120,
			// so every third clip reports.
			if ( Time.realtimeSinceStartup - f > 0.100f ) {
				ProgressProc( StageBGMName[ i ], i, StageBGMName.Count );
				yield return null;
				f = Time.realtimeSinceStartup;
			}
		}

		// The selected trains decide the extra track. The loop stops at the first KQ or Deki
		// entry, so at most one of the two flags is set, and neither in opening or museum mode.
		is_load_kq = false;
		is_load_deki = false;
		play_tokyo = false;

		if ( IsOP == false &&
			IsMusiumMode() == false ) {
			for ( int i = 0; i < SelTrain.Length; i++ ) {
				if ( SelTrain[ i ] == Define.eOrg.KQ2199 ||
					SelTrain[ i ] == Define.eOrg.KQ21XX ) {
					is_load_kq = true;
					break;
				}
				if ( SelTrain[ i ] == Define.eOrg.Deki ) {
					is_load_deki = true;
					break;
				}
			}
		}

		// Reuses the stage's own tokyo_night clip if the list has one with a loaded loop;
		// otherwise it is loaded separately through LoadTokyoNightComp.
		if ( is_load_kq ) {
			if ( mStageBGM != null && mStageBGM.Count > 0 ) {
				for ( int i = 0; i < mStageBGM.Count; i++ ) {
					if ( mStageBGM[ i ].Title.CompareTo( "tokyo_night" ) == 0 ) {
						TokyoNight = mStageBGM[ i ];
						break;
					}
				}
			}
			if ( TokyoNight == null || TokyoNight.loop == null ) {
				LoadBGMComp += LoadTokyoNightComp;
				yield return StartCoroutine( loadbgm( "tokyo_night" ) );
			}
		}

		if ( is_load_deki ) {
			if ( mStageBGM != null && mStageBGM.Count > 0 ) {
				for ( int i = 0; i < mStageBGM.Count; i++ ) {
					if ( mStageBGM[ i ].Title.CompareTo( "gn_deki" ) == 0 ) {
						GN_Deki = mStageBGM[ i ];
						break;
					}
				}
			}
			if ( GN_Deki == null || GN_Deki.loop == null ) {
				LoadBGMComp += LoadGNDekiComp;
				yield return StartCoroutine( loadbgm( "gn_deki" ) );
			}
		}
	}

	/// <summary>
	/// Each completion handler stores the loaded clip and removes itself from LoadBGMComp, so it
	/// handles one load per subscription.
	/// </summary>
	public void LoadStageBGMComp( string name,  BGM bgm )
	{
		mStageBGM.Add( bgm );
		LoadBGMComp -= LoadStageBGMComp;
	}

	public void LoadTokyoNightComp( string name, BGM bgm )
	{
		TokyoNight = bgm;
		LoadBGMComp -= LoadTokyoNightComp;
	}

	public void LoadGNDekiComp( string name,  BGM bgm )
	{
		GN_Deki = bgm;
		LoadBGMComp -= LoadGNDekiComp;
	}

	/// <summary>
	/// Frees the Deki, tokyo_night and stage clips and drops the player handles. PlayedStageBGMNo
	/// goes back to -1, so GNSoundRec restarts nothing until a stage track plays again.
	/// </summary>
	public void ReleaseStageBGM()
	{
		RemoveBGM( GN_Deki );
		RemoveBGM( TokyoNight );
		RemoveBGM( mStageBGM );
		PlayGN = null;
		PlayKQ = null;
		StageBGMPlayer = null;
		PlayedStageBGMNo = -1;
		StageBGMTime = 0.0f;
	}

	/// <summary>
	/// The number passed to SoundMgr is bgm_no minus 1000, so stage track 2 plays as -998; the
	/// stop, pause and volume methods below use the same offset.
	/// </summary>
	public void PlayStageBGM( int bgm_no )
	{
		PlayedStageBGMNo = bgm_no;
		PlayedBGM = true;
		StageBGMPlayer = SoundMgr.PlayBGM( bgm_no - 1000, mStageBGM[ bgm_no ], true, 100.0f );
	}

	/// <summary>
	/// Restarts the stage track from time t, as GNSoundRec does with the position saved by
	/// GetStageBGMTime; PlayedBGM is not touched here.
	/// </summary>
	public void PlayStageBGM( int bgm_no, float t )
	{
		PlayedStageBGMNo = bgm_no;
		StageBGMPlayer = SoundMgr.PlayBGMTime( bgm_no - 1000, mStageBGM[ bgm_no ], t, true, 100.0f );
	}

	/// <summary>
	/// The extra track uses mStageBGM.Count - 1000, one past the last stage track, so with 3 stage
	/// tracks it plays as -997 and does not share a number with any stage track. BGMVol is reset to
	/// full first.
	/// </summary>
	public void PlayTokyoNight()
	{
		play_tokyo = true;
		BGMVol.Set( 1.0f );
		PlayKQ = SoundMgr.PlayBGM( mStageBGM.Count - 1000, TokyoNight, true, 100.0f );
	}

	/// <summary>
	/// Saves the stage track's playback position for GNSoundRec; nothing changes if no stage track
	/// is playing.
	/// </summary>
	public void GetStageBGMTime()
	{
		if ( StageBGMPlayer != null ) {
			StageBGMTime = StageBGMPlayer.GetTime();
		}
	}

	public void PlayGNDeki()
	{
		play_deki = true;
		BGMVol.Set( 1.0f );
		PlayGN = SoundMgr.PlayBGM( mStageBGM.Count - 1000, GN_Deki, true, 100.0f );
	}

	public void StopGNDeki()
	{
		if ( PlayGN != null ) {
			PlayGN.Stop( 1.0f );
		}
	}

	/// <summary>
	/// Resumes the stage track from StageBGMTime with BGMVol reset to 0, but only if a stage track
	/// has been played since the last release.
	/// </summary>
	public void GNSoundRec()
	{
		if ( PlayedStageBGMNo >= 0 ) {
			BGMVol.Set( 0.0f );
			PlayStageBGM( PlayedStageBGMNo, StageBGMTime );
		}
	}

	/// <summary>
	/// A request to bring all BGM back to full (negative bgm_no, to at least 1, t above 0) while
	/// SoundMgr.IsPlayVo is true is deferred: bgm_vol_rec_chk starts a 0.5 s countdown handled by
	/// ChkStageBGMRec. Every call first cancels any pending deferral by setting the check to -1.
	/// </summary>
	public void ChangeStageBGMVol( int bgm_no, float to, float t )
	{
		bgm_vol_rec_chk = -1.0f;
		if ( bgm_no < 0 && to >= 1.0f && t > 0.0f && SoundMgr.IsPlayVo() ) {
			bgm_vol_rec_time = t;
			bgm_vol_rec_chk = 0.5f;
			return;
		}
		// A negative bgm_no addresses number -1000 rather than one stage track.
		if ( bgm_no < 0 ) {
			SoundMgr.ChangeBGMVol( -1000, to, t );
		} else {
			SoundMgr.ChangeBGMVol( bgm_no - 1000, to, t );
		}
		BGMVol.Set( cInter.eInter.eSub, to, t );
	}

	/// <summary>
	/// Runs each frame from UpdateMgr while no pause or record UI is open. When the countdown
	/// expires it rechecks IsPlayVo and rearms for another 0.5 s if it is still true; otherwise it
	/// performs the deferred raise to 1 over bgm_vol_rec_time and leaves the check at or below
	/// zero, so it fires once.
	/// </summary>
	private void ChkStageBGMRec()
	{
		if ( bgm_vol_rec_chk > 0.0f ) {
			bgm_vol_rec_chk -= Time.deltaTime;
			if ( bgm_vol_rec_chk <= 0.0f ) {
				if ( SoundMgr.IsPlayVo() ) {
					bgm_vol_rec_chk = 0.5f;
				} else {
					SoundMgr.ChangeBGMVol( -1000, 1.0f, bgm_vol_rec_time );
					BGMVol.Set( cInter.eInter.eSub, 1.0f, bgm_vol_rec_time );
				}
			}
		}
	}

	/// <summary>
	/// Lengthens only a countdown that is already running; with none pending, add_time is ignored.
	/// </summary>
	public void AddStageBGMRecChk( float add_time )
	{
		if ( bgm_vol_rec_chk > 0.0f ) {
			bgm_vol_rec_chk += add_time;
		}
	}

	/// <summary>
	/// flg goes to SoundMgr.PauseBGM. While play_tokyo is set, pausing a specific stage track also
	/// calls StopBGM on the extra-track number with flg as its second argument.
	/// </summary>
	public void PauseBGMVol( int bgm_no, int flg )
	{
		if ( bgm_no < 0 ) {
			SoundMgr.PauseBGM( -1000, flg );
		} else {
			SoundMgr.PauseBGM( bgm_no - 1000, flg );

			if ( play_tokyo == true ) {
				SoundMgr.StopBGM( mStageBGM.Count - 1000, flg );
			}
		}
	}
	/// <summary>
	/// Stopping a specific stage track also stops the extra-track number while play_tokyo is set;
	/// play_tokyo is only cleared when load_stage_bgm runs again.
	/// </summary>
	public void StopStageBGM( int bgm_no, float fade_time )
	{
		if ( bgm_no < 0 ) {
			SoundMgr.StopBGM( -1001, fade_time );
		} else {
			SoundMgr.StopBGM( bgm_no - 1000, fade_time );
			if ( play_tokyo == true ) {
				SoundMgr.StopBGM( mStageBGM.Count - 1000, fade_time );
			}
		}
	}

	/// <summary>
	/// Starts a load without waiting; the clip goes to LoadBGMComp, or to LoadEndBGM when no
	/// handler is subscribed.
	/// </summary>
	public void LoadStartBGM( string bgm_name )
	{
		StartCoroutine( loadbgm( bgm_name ) );
	}
	public void LoadStartAsyncBGM( string bgm_name )
	{
		StartCoroutine( loadbgm_async( bgm_name ) );
	}

	/// <summary>
	/// Fallback handler that keeps nothing from the load and only removes itself from LoadBGMComp.
	/// </summary>
	public void LoadEndBGM( string bgm_name, BGM bgm )
	{
		LoadBGMComp -= LoadEndBGM;
	}

	/// <summary>
	/// Waits while Loader is busy, giving up after 3 s of real time with an error log, then builds
	/// the BGM object and has Loader fill it. One frame passes before the delegate runs, and every
	/// handler subscribed at that moment receives this clip.
	/// </summary>
	IEnumerator loadbgm( string music )
	{
		var f = Time.realtimeSinceStartup;
		while ( Loader.IsLoad ) {
			if ( Time.realtimeSinceStartup - f >= 3.0f ) {
				Debug.LogError( "IsLoad Err!!" );
				break;
			}
			yield return null;
		}

		BGM bgm = new BGM( music );
		Loader.LoadBGM( music, bgm );
		yield return null;
		if ( LoadBGMComp != null ) {
			LoadBGMComp( music, bgm );
		} else {
			LoadEndBGM( music, bgm );
		}
	}

	/// <summary>
	/// Same wait as loadbgm. The name is kept in async_load_bgm for LoadCompBGMAsync, so it always
	/// refers to the most recently started async load.
	/// </summary>
	IEnumerator loadbgm_async( string music )
	{
		var f = Time.realtimeSinceStartup;
		while ( Loader.IsLoad ) {
			if ( Time.realtimeSinceStartup - f >= 3.0f ) {
				Debug.LogError( "IsLoad Err!!" );
				break;
			}
			yield return null;
		}
		async_load_bgm = music;
		yield return StartCoroutine( Loader.LoadAsync( "bgm/" + music, LoadCompBGMAsync ) );
	}
	/// <summary>
	/// LoadBGMComp is read when the request finishes, not when it started; LoadEndBGM is used if
	/// nothing is subscribed then.
	/// </summary>
	private void LoadCompBGMAsync( AssetBundleRequest p )
	{
		if ( LoadBGMComp != null ) {
			Loader.LoadBGMAsync( async_load_bgm, p, LoadBGMComp );
		} else {
			Loader.LoadBGMAsync( async_load_bgm, p, LoadEndBGM );
		}
	}

	/// <summary>
	/// SEVol and Humikiri_Vol are advanced by UpdateMgr with unscaled DeltaTime, so these fades run
	/// at real speed whatever the game speed, and only while no pause or record UI is open.
	/// </summary>
	public void ChangeSEVol( float to, float t, cInter.eInter inter )
	{
		SEVol.Set( inter, to, t );
	}

	public void SetHumikiriVol( cInter.eInter inter, float to, float t )
	{
		Humikiri_Vol.Set( inter, to, t );
	}

	public void LoadStartMoterSound( string file_name, string tbl_name, string clip_name, MoterSound moter )
	{
		StartCoroutine( loadmoter( file_name, tbl_name, clip_name, moter ) );
	}

	/// <summary>
	/// Same 3 s wait as loadbgm. LoadMoterComp is called once after loading and then cleared, so it
	/// must be set again before each loadmoter.
	/// </summary>
	IEnumerator loadmoter( string file_name, string tbl_name, string clip_name, MoterSound moter )
	{
		var f = Time.realtimeSinceStartup;
		while ( Loader.IsLoad ) {
			if ( Time.realtimeSinceStartup - f >= 3.0f ) {
				Debug.LogError( "IsLoad Err!!" );
				break;
			}
			yield return null;
		}

		Loader.LoadMoterSound( file_name, tbl_name, clip_name, moter );
		yield return null;
		if ( LoadMoterComp != null ) {
			LoadMoterComp( file_name, moter );
		}
		LoadMoterComp = null;
	}

	/// <summary>
	/// Swaps in the stage's fade image, waits until the fade-out has fully stopped, then starts
	/// _loadstage without waiting, so completion is signalled only through LoadStageComp.
	/// </summary>
	IEnumerator LoadStage()
	{
		yield return StartCoroutine( LoadFadeImg() );

		FadeOut( 1.0f );
		while ( mFade.IsFadeStop() == false ) { yield return null; }
		StartCoroutine( _loadstage() );
	}

	/// <summary>
	/// Only the first FadeImageList entry is used; with a null or empty list the current fade
	/// sprite stays.
	/// </summary>
	IEnumerator LoadFadeImg()
	{
		if ( mStageTblMgr.FadeImageList != null && mStageTblMgr.FadeImageList.Any() ) {
			yield return ChangeFadeSprite( mStageTblMgr.FadeImageList[ 0 ].ab, mStageTblMgr.FadeImageList[ 0 ].res_name );
		}
	}

	/// <summary>
	/// Loads the stage music, then fills the comic manager's station, rain and Dosan lists from the
	/// stage tables in order, each initialised before its entries are added.
	/// </summary>
	IEnumerator _loadstage()
	{
		var f = Time.realtimeSinceStartup;
		yield return StartCoroutine( LoadStageBGM() );

		CreateStationNameMgr();

		mComicMgr.InitStationData();
		for ( int i = 0; i < mStageTblMgr.StationDataList.Length; i++ ) {
			mComicMgr.AddStationData( mStageTblMgr.StationDataList[ i ] );
		}
		mComicMgr.InitRainData();
		for ( int i = 0; i < mStageTblMgr.RainDataList.Length; i++ ) {
			mComicMgr.AddRainData( mStageTblMgr.RainDataList[ i ] );
		}

		mComicMgr.InitDosanData();
		for ( int i = 0; i < mStageTblMgr.DosanList.Length; i++ ) {
			mComicMgr.AddDosanData( mStageTblMgr.DosanList[ i ] );
		}

		mComicMgr.InitLoadComicData();
		mComicMgr.InitCPUData();


		// Free-run mode queues only events of type 3 or 5 from the stage table, then every base
		// comic the script engine does not already have; the other branch queues the stage events
		// the script engine lacks and filters base comics by train.
		if ( IsFreeRunMode() ) {
			for ( int i = 0; i < mStageTblMgr.EventDataList.Length; i++ ) {
				if ( mStageTblMgr.EventDataList[ i ].event_type == 3 ||
					mStageTblMgr.EventDataList[ i ].event_type == 5 ) {

					mComicMgr.AddLoadComicData( mStageTblMgr.EventDataList[ i ] );
				}
			}

			for ( int i = 0; i < mBaseLoadComic.Count; i++ ) {
				if ( mComicMgr.mScriptEngine.SearchEventData( mBaseLoadComic[ i ] ) == null ) {
					event_data ed = new event_data();
					ed.event_no = mBaseLoadComic[ i ];
					mComicMgr.AddLoadComicData( ed );
				}
			}

			// The TrackBom particle prefab is created once, kept inactive, and only when the lead
			// train is Arban21000R.
			bool is_arban = false;
			if ( SelTrain != null && SelTrain.Length > 0 ) {
				is_arban = SelTrain[ 0 ] == Define.eOrg.Arban21000R;
			}

			if ( is_arban ) {
				if ( mTrackBomPrefab == null ) {
					mTrackBomPrefab = CreateObject( "Prefab/Particle/TrackBom", transform ).GetComponent<TrackBom>();
					mTrackBomPrefab.gameObject.SetActive( false );
				}
			}
		} else {
			for ( int i = 0; i < mStageTblMgr.EventDataList.Length; i++ ) {
				if ( mComicMgr.mScriptEngine.SearchEventData( mStageTblMgr.EventDataList[ i ].event_no ) == null ) {
					mComicMgr.AddLoadComicData( mStageTblMgr.EventDataList[ i ] );
				}
			}


			if ( IsOP == false &&
				IsMusiumMode() == false ) {
				bool is_20000 = false;
				bool is_arban = false;
				bool is_H4050 = false;
				bool is_Mu = false;
				bool is_KQ = false;
				bool is_Deki = false;

				// Each train check reads SelTrain[0] only, except Deki, which also matches in the
				// second or third slot.
				if ( SelTrain != null && SelTrain.Length > 0 ) {
					is_arban = SelTrain[ 0 ] == Define.eOrg.Arban21000R;
					is_20000 = SelTrain[ 0 ] == Define.eOrg.JR2000;
					is_H4050 = SelTrain[ 0 ] == Define.eOrg.H4050;
					is_Mu = SelTrain[ 0 ] == Define.eOrg.Mu2000;
					is_KQ = ( SelTrain[ 0 ] == Define.eOrg.KQ2199 || SelTrain[ 0 ] == Define.eOrg.KQ21XX );
					is_Deki = SelTrain[ 0 ] == Define.eOrg.Deki;
					if ( is_Deki == false && SelTrain.Length > 1 ) {
						is_Deki = SelTrain[ 1 ] == Define.eOrg.Deki;
					}
					if ( is_Deki == false && SelTrain.Length > 2 ) {
						is_Deki = SelTrain[ 2 ] == Define.eOrg.Deki;
					}
				}

				if ( is_arban ) {
					if ( mTrackBomPrefab == null ) {
						mTrackBomPrefab = CreateObject( "Prefab/Particle/TrackBom", transform ).GetComponent<TrackBom>();
						mTrackBomPrefab.gameObject.SetActive( false );
					}
				}

				// Base comics are gated by event number ranges tested from the highest bound down,
				// so each number lands in the first range it reaches: e.g. 36998 is below 37000
				// but at least 36996, so it loads only with H4050. 3997 needs JR2000, and other
				// numbers below 21000 load unconditionally.
				for ( int i = 0; i < mBaseLoadComic.Count; i++ ) {
					if ( mComicMgr.mScriptEngine.SearchEventData( mBaseLoadComic[ i ] ) == null ) {
						if ( mBaseLoadComic[ i ] >= 37000 ) {
							if ( is_Deki == false ) { continue; }

						} else if ( mBaseLoadComic[ i ] >= 36996 ) {
							if ( is_H4050 == false ) { continue; }

						} else if ( mBaseLoadComic[ i ] >= 36993 ) {
							if ( is_Mu == false ) { continue; }

						} else if ( mBaseLoadComic[ i ] >= 21990 ) {
							if ( is_KQ == false ) { continue; }

						} else if ( mBaseLoadComic[ i ] >= 21000 ) {
							if ( is_arban == false ) { continue; }

						} else if ( mBaseLoadComic[ i ] == 3997 ) {
							if ( is_20000 == false ) { continue; }
						}

						event_data ed = new event_data();
						ed.event_no = mBaseLoadComic[ i ];
						mComicMgr.AddLoadComicData( ed );
					}
				}
			}


			// CPU data is only added outside free-run mode.
			for ( int i = 0; i < mStageTblMgr.CpuDataList.Length; i++ ) {
				mComicMgr.AddCPUData( mStageTblMgr.CpuDataList[ i ] );
			}
		}
		// A frame is yielded if this synchronous table work took over 16 ms, before the comic data
		// load starts.
		if ( Time.realtimeSinceStartup - f > 0.016f ) {
			yield return null;
			f = Time.realtimeSinceStartup;
		}
		// Comic data must finish loading before _LoadStart runs; LoadStageComp(true) is raised one
		// frame after both.
		yield return StartCoroutine( mComicMgr._LoadComicData() );

		yield return StartCoroutine( mComicMgr._LoadStart() );

		yield return null;
		if ( LoadStageComp != null ) {
			LoadStageComp( true );
		}
	}

	/// <summary>
	/// Opens the named stage table, then in play mode loads it through coroutines, and outside play
	/// mode fills the comic data synchronously via LoadStart_FromEditer. In play mode LoadStageComp
	/// is raised later by _loadstage; otherwise it is raised here with the Open result, false
	/// included.
	/// </summary>
	public void LoadStage( string t )
	{
		bool load = mStageTblMgr.Open( t );
		if ( load == true ) {
			if ( Application.isPlaying == true ) {
				StartCoroutine( LoadStage() );
				return;
			} else {
				SetStory( MenuModeSelect._MenuMode.eStory, mStageTblMgr.Story );
				mComicMgr.InitLoadComicData();
				for ( int i = 0; i < mStageTblMgr.EventDataList.Length; i++ ) {
					mComicMgr.AddLoadComicData( mStageTblMgr.EventDataList[ i ] );
				}

				mComicMgr.FVTList.Clear();
				mComicMgr.LoadStart_FromEditer();
			}
		}
		if ( LoadStageComp != null ) {
			LoadStageComp( load );
		}
	}

	/// <summary>
	/// Any value other than English falls back to Japanese, so Langage only ever holds one of the
	/// two.
	/// </summary>
	public void SetLang( int lang )
	{
		if ( lang == (int)eLang.English ) {
			Langage = (int)eLang.English;
		} else {
			Langage = (int)eLang.Japan;
		}
	}

	/// <summary>
	/// Only ever extends the block: with 0.5 s left, a request for 0.2 leaves 0.5.
	/// </summary>
	public void SetUIBlockTime( float t = 0.2f )
	{
		if ( UIBlockTime < t ) {
			UIBlockTime = t;
		}
	}

	/// <summary>
	/// Only one blocked callback can be pending; a second call logs an error and is dropped.
	/// UpdateMgr runs cb once the block time runs out, which may be later than t if a longer block
	/// was already set.
	/// </summary>
	public void UIBlockedCall( float t, Action cb )
	{
		if ( BlockedCB != null ) {
			Debug.LogError( "BlockedCB!!" );
			return;
		}
		SetUIBlockTime( t );
		BlockedCB = cb;
	}

	private void SetFramePer( float p )
	{
		FramePer = p;
		if ( FramePer > 1.0f ) {
			FramePer = 1.0f;
		}
	}

	public float GameSpeed()
	{
		return MgrUpdatePer.Get();
	}

	/// <summary>
	/// Starts easing the game speed toward to over frame, applies the current value to
	/// Time.timeScale at once, and arms PerTime so UpdateMgr returns the speed to 1 after true_time
	/// seconds; a negative true_time sets no automatic reset.
	/// </summary>
	public void ChangeSpeed( float to, float frame, float true_time )
	{
		PerTime = true_time;
		MgrUpdatePer.Set( cInter.eInter.eFlat, to, frame );
		Time.timeScale = MgrUpdatePer.Get();
	}

	/// <summary>
	/// LateUpdateMgr uses UpdateFlyCam while FlyCamTime is positive; UpdateMgr counts it down in
	/// game-speed-scaled time and calls ChkTransamEffect again when it ends.
	/// </summary>
	public void SetFryCam( TrainBody p, float t )
	{
		ClashTrainBody = p;
		FlyCamTime = t;
		mSceneMgr.ChkTransamEffect();
	}

	/// <summary>
	/// True while script flag 8200 is set or the fly camera timer is running.
	/// </summary>
	public bool IsScCam()
	{
		return ( mComicMgr != null && mComicMgr.mScriptEngine.ChkFlg( 8200 ) == true ) || FlyCamTime > 0.0f;
	}

	/// <summary>
	/// Exceptions are logged rather than thrown, so a failure skips the rest of that frame's update
	/// but later frames still run.
	/// </summary>
	void Update()
	{
		try {
			UpdateMgr();
		} catch ( Exception ex ) {
			Debug.LogError( ex.ToString() );
		}
	}

	void UpdateMgr()
	{
		if ( ResetRailNo >= 0 ) {
			ResetRailMgrPos( -1 );	//!< レール再定義
		}

		// DeltaTime is real frame time, used for fades, volumes and messages; MgrUpdate is the
		// game step derived from it.
		DeltaTime = Time.unscaledDeltaTime;

		// With frame looping, a frame step is capped at 0.5 s, so a long stall runs at most about
		// 30 substeps in UpdateTrainOrg.
		if ( Option_FrameLoop == true &&
			DeltaTime > ( 1.0f / 2.0f ) ) {
			DeltaTime = ( 1.0f / 2.0f );
		}

		MgrUpdate = DeltaTime;
		
		// With VSync on, the game step is capped at one 60 Hz frame, so a slow frame makes the
		// game run slower instead of jumping ahead.
		if ( IsVSync && MgrUpdate > 0.0166f ) {
			MgrUpdate = 0.0166f;
		}
		if ( mLiveSplit != null ) {
			mLiveSplit.UpdateTime();
		}
		// FramePer is the actual step over the 60 Hz frame time, clamped to 1. At 120 fps, 0.0083 /
		// 0.0166 gives 0.5.
		SetFramePer( MgrUpdate / 0.0166f );

		//時間ロック

		if ( UIBlockTime > 0.0f ) {
			UIBlockTime -= MgrUpdate;
			if ( UIBlockTime <= 0.0f ) {
				if ( BlockedCB != null ) {
					BlockedCB();
					BlockedCB = null;
				}
			}
		}

		// PerTime counts down in MgrUpdate before game speed is applied; on expiry the speed eases
		// back to 1 over 0.5 and -1 disarms the timer.
		if ( PerTime > 0.0f ) {
			PerTime -= MgrUpdate;
			if ( PerTime <= 0.0f ) {
				ChangeSpeed( 1.0f, 30.0f / 60.0f, -1.0f );
			}
		}

		if ( IsOP ) {
			if ( mRailMgr.mRailBlockMgr != null ) {
				mRailMgr.mRailBlockMgr.UpdateBlockPos( DeltaTime );
			}
		}

		if ( mSceneMgr != null ) {
			mSceneMgr.SceneMgrUpdate( MgrUpdate );
		}

		UpdateMasterVol( false );
		if ( AppEnd == false && mControll != null ) {
			mControll.UpdateAxis();
			mControll.ControllUpdate( now_rate );
		}

		if ( IsOP == false ) {
			if ( no_pause == false ) {
				if ( mPauseUI != null ) {
					if ( mControll.KeyBord_Escape > 0 && mPauseUI.gameObject.activeSelf == false ) {
						OpenPause();
					}
				}
			}
		}

		// While the pause or record UI is open, time scale is forced to 1 and only the UI and fire
		// scroll advance here; game speed, volume fades and trains do not.
		if ( mPauseUI != null && mPauseUI.gameObject.activeSelf == true ) {
			Time.timeScale = 1.0f;

			if ( TrainUI != null ) {
				TrainUI.UI_Update( 0.0f );
			}

			m_Fire_UV.UpDate( DeltaTime );
			FireOffset.y = -m_Fire_UV.Get();
		} else if ( TrainUI != null && TrainUI.RecordUITree.activeSelf == true ) {
			Time.timeScale = 1.0f;

			if ( TrainUI != null ) {
				TrainUI.UI_Update( 0.0f );
			}
			m_Fire_UV.UpDate( DeltaTime );
			FireOffset.y = -m_Fire_UV.Get();

		} else {
			if ( MgrUpdatePer.IsStop() == false ) {
				MgrUpdatePer.UpDate( MgrUpdate );
				Time.timeScale = MgrUpdatePer.Get();
			}

			// From here MgrUpdate includes game speed: at speed 0.5 a 0.0166 s frame becomes
			// 0.0083 s.
			MgrUpdate *= MgrUpdatePer.Get();
			MgrUpdate_FPS = MgrUpdate * 60.0f;

			if ( FlyCamTime > 0.0f ) {
				FlyCamTime -= MgrUpdate;
				if ( FlyCamTime <= 0.0f ) {
					mSceneMgr.ChkTransamEffect();
				}
			}

			// The fire scroll advances by at least 1/500 s per frame, so it keeps moving even at a
			// game speed near zero.
			if ( MgrUpdate < ( 1.0f / 500.0f ) ) {
				m_Fire_UV.UpDate( ( 1.0f / 500.0f ) );
			} else {
				m_Fire_UV.UpDate( MgrUpdate );
			}
			FireOffset.y = -m_Fire_UV.Get();


			ChkStageBGMRec();

			if ( BGMVol.IsStop() == false ) {
				BGMVol.UpDate( DeltaTime );
			}

			if ( SEVol.IsStop() == false ) {
				SEVol.UpDate( DeltaTime );
			}

			if ( Humikiri_Vol.IsStop() == false ) {
				Humikiri_Vol.UpDate( DeltaTime );
			}

			// Both are recomputed every unpaused frame from the current BGM, SE and master SE
			// volumes.
			sound_vol = GetBGMVol() * GetSEVol() * MasterSEVol.Get();
			humikiri_vol = sound_vol * Humikiri_Vol.Get();

			if ( RainVol.IsStop() == false ) {
				RainVol.UpDate( DeltaTime );
			}

			if ( BlindFogDensityInter.IsStop() == false ) {
				BlindFogDensityInter.UpDate( DeltaTime );
				if ( mSceneMgr.mBlindCamera != null ) {
					mSceneMgr.mBlindCamera.BlindFogDensity = BlindFogDensityInter.Get();
				}
			}

			mSceneMgr.UpdateEffectCam( DeltaTime );

			// Trains are not stepped at all when the game step is zero, e.g. at game speed 0.
			if ( MgrUpdate > 0.0f ) {
				UpdateTrainOrg();
			}

			if ( mStaffRoll == null && TrainUI != null ) {
				if ( FlgChk( eFlg.ePause ) == true ) {
					TrainUI.UpdateSound( MgrUpdate );
					TrainUI.UI_Update( MgrUpdate );
				} else {
					TrainUI.UIPosUpdate( MgrUpdate );
					TrainUI.UpdateTrainIcon();
				}
			}
		}
		UpdateFog( MgrUpdate );

		mFade.FadeUpdate( DeltaTime );
		if ( mInfoMsgMgr != null ) {
			mInfoMsgMgr.UpdateMsg( DeltaTime );
		}
		// The front camera is enabled only while a fade, an info message or the pause UI needs it.
		if ( FrontCamChk == true ) {
			mFade.mCamera.enabled = ( mFade.IsCam() || mInfoMsgMgr.IsCam() ||
				( mPauseUI!=null && mPauseUI.gameObject.activeSelf == true ) );
		}
	}

	/// <summary>
	/// With Option_FrameLoop, the step is split into 60 Hz substeps: MgrUpdate 0.04 runs 0.0166,
	/// 0.0166, then 0.0068, and stops once rate reaches zero or below. Without it, a single pass
	/// runs.
	/// </summary>
	void UpdateTrainOrg()
	{
		RateCnt = 0;

		rate = MgrUpdate;
		for ( int i = 0; i < 9999; ++i ) {
			if ( Option_FrameLoop == true ) {
				if ( rate > 0.0166f ) {
					now_rate = 0.0166f;
				} else {
					now_rate = rate;
				}
			}

			MgrUpdate_FPS = now_rate * 60.0f;
			SetFramePer( now_rate / 0.0166f );

			if ( mControll != null ) {
				mControll.Update_Sync( now_rate );
			}

			if ( mComicMgr != null ) {
				mComicMgr.UpdateScript( now_rate );
			}
			if ( mMsgWnd != null ) {
				mMsgWnd.Sync( now_rate / GameSpeed() );
			}
			if ( FVTMgr != null ) {
				FVTMgr.UpdateFVT( now_rate / GameSpeed() );
			}

			// SpeedSave runs only on the first substep (RateCnt 0), so each train's saved speed is
			// the one from the start of the frame.
			if ( mTrainOrg != null && TrainUpdate == true ) {
				for ( int org_no = 0; org_no < mTrainOrg.Length; org_no++ ) {
					if ( mTrainOrg[ org_no ] != null ) {
						mTrainOrg[ org_no ].StartUpdate( now_rate );
						if ( RateCnt == 0 ) {
							mTrainOrg[ org_no ].SpeedSave();
						}
					}
				}
			}

			if ( Option_FrameLoop == false ) {
				break;
			}

			rate -= 0.0166f;
			if ( rate <= 0.0f ) {
				break;
			}

			RateCnt += 1;
		}
		// After the substeps, MgrUpdate_FPS and FramePer are reset to the whole frame step, and
		// train bodies get one unsynced update with it.
		MgrUpdate_FPS = MgrUpdate * 60.0f;
		SetFramePer( MgrUpdate / 0.0166f );

		if ( mTrainOrg != null && TrainUpdate == true ) {
			for ( int org_no = 0; org_no < mTrainOrg.Length; org_no++ ) {
				if ( mTrainOrg[ org_no ] != null ) {
					mTrainOrg[ org_no ].BodyUpdate_NoSync( MgrUpdate );
				}
			}
		}
	}

	/// <summary>
	/// Same logging guard as Update.
	/// </summary>
	void LateUpdate()
	{
		try {
			LateUpdateMgr();
		} catch ( Exception ex ) {
			Debug.LogError( ex.ToString() );
		}
	}

	/// <summary>
	/// Menu scenes update trains and effects only, and the staff roll skips everything. In game
	/// nothing here runs while the pause UI is open, and the camera follows priority: fly camera,
	/// then the script camera when flag 8200 is set, then the train camera.
	/// </summary>
	void LateUpdateMgr()
	{
		if ( mMenuSceneMgr != null ) {
			UpdateOrg();
			UpdateEffect();
		} else if ( mStaffRoll != null ) {
		} else {
			if ( mPauseUI == null || ( mPauseUI != null && mPauseUI.gameObject.activeSelf == false ) ) {
				UpdateOrg();

				if ( FlyCamTime > 0.0f ) {
					UpdateFlyCam();
				} else if ( mComicMgr != null && mComicMgr.mScriptEngine.ChkFlg( 8200 ) == true ) {
					mComicMgr.UpdateScriptCam( MgrUpdate );
					UpdateScriptCam();
				} else {
					UpdateTrainCam();
				}

				UpdateEffect();
			}
		}
	}
}
