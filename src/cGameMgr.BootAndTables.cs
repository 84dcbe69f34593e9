/*
 * Boots the game manager as a coroutine and then moves it between menu, battle and museum scenes.
 * Startup loads materials, comics, key and track settings and the text tables, builds sound effect
 * clips from asset bundles, creates the camera and UI prefabs that are still missing, and ends by
 * entering the opening through toOP. Scene changes fade out, wait for the fade to stop and tear
 * down the menu or train objects. They then build the rail scene and set LoadStageComp before
 * stage loading starts. Tables are split into lines by GetTbl and into tab-separated fields, and
 * several loaders yield a frame once 0.016 seconds of real time have passed since their last
 * yield. Version-up helpers fill mDLTbl from a remote file list and write each download under
 * DataPath only when IsInDataPath accepts its name.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public partial class cGameMgr : SingletonMonoBehaviour<cGameMgr>
{
	/// <summary>
	/// Each yield return StartCoroutine waits for that step to finish before the next one starts,
	/// so later steps can use the tables and objects built by earlier ones. IsInit becomes true
	/// only near the end, after every step below has run.
	/// </summary>
	private IEnumerator _Awake()
	{
		// Reference time for the frame-budget checks further down; it is reset after each yield.
		float timeSinceStartup = Time.realtimeSinceStartup;
		MaterialMgr.Instance.LoadTbl();
		yield return StartCoroutine(mComicMgr.Create());
		// Every slot of mKeyData gets a fresh KeyData before InitKeyData and LoadKeyConfig are
		// called.
		for (int i = 0; i < mKeyData.Length; i++)
		{
			mKeyData[i] = new KeyData();
		}
		InitKeyData();
		LoadKeyConfig();
		LoadTrackInfo();
		SoundFileChk();
		yield return StartCoroutine(LoadStoryTbl());
		yield return StartCoroutine(LoadSysMsg());
		yield return StartCoroutine(LoadBaseComic());
		// LoadMusicTbl also rebuilds SaveMusicList from the loaded list when it finishes.
		yield return StartCoroutine(LoadMusicTbl());
		yield return StartCoroutine(LoadTrainTbl());
		LoadMusic();
		LoadAudioCD();
		// The loading bar is moved from 0.1 to 0.9 in steps as each stage completes, and the label
		// names the step being run.
		mLoadingBar.Set(0.100f,0.1f);
		mLoadingBar.SetLabel("CameraCreate");
		yield return StartCoroutine(mSceneMgr.mMainCamera.Create());
		// BlindFogDensityInter is seeded from the blind camera's fog density only after the main
		// camera has been created.
		BlindFogDensityInter.Set(mSceneMgr.mBlindCamera.BlindFogDensity);
		mSceneMgr.Init();
		mLoadingBar.Set(0.2f, 0.1f);
		mLoadingBar.SetLabel("LoadBtlCommonSE");
		yield return StartCoroutine(LoadBtlCommonSE());
		mLoadingBar.Set(0.3f, 0.1f);
		mLoadingBar.SetLabel("LoadCommonSE");
		yield return StartCoroutine(LoadCommonSE());
		mLoadingBar.Set(0.4f, 0.1f);
		// Each of the three prefabs below is created only while its field is still null. The
		// callback passed to CreateObjectAsync hands the new object to the matching Create...Comp
		// method, which fills that field.
		if (mMsgWnd == null)
		{
			yield return StartCoroutine(
				CreateObjectAsync("Prefab/MsgWnd", (GameObject obj) =>
				{
					CreateMsgWndComp(obj);
				}
				)
			);
		}
		mLoadingBar.Set(0.45f, 0.1f);
		if (mControll == null)
		{
			mLoadingBar.SetLabel("CreateControll");
			yield return StartCoroutine(
				CreateObjectAsync("Prefab/Controll", (GameObject obj) =>
				{
					CreateControllComp(obj);
				}
				)
			);
		}
		mLoadingBar.Set(0.5f, 0.1f);
		if (mLineWork == null)
		{
			mLoadingBar.SetLabel("CreateLineWork");
			yield return StartCoroutine(
				CreateObjectAsync("Prefab/LineWorkParticle", (GameObject obj) =>
				{
					CreateLineWorkComp(obj);
				}
				)
			);
		}
		mLoadingBar.Set(0.6f, 0.1f);
		// mLineWork is used here without a null check, so CreateLineWorkComp or earlier code must
		// have set it by now. The line-work camera then renders into the color and depth buffers
		// of the scene texture.
		mLineWork.m_Cam.SetTargetBuffers(GetSceneTex().colorBuffer, GetSceneTex().depthBuffer);
		SceneTex.mainTexture = GetSceneTex();
		// A scene texture smaller than 1920x1080 in either dimension is displayed at 1920x1080.
		// For example, a 1280x720 texture gets width 1920 and height 1080, while a 2560x1440
		// texture is sized by MakePixelPerfect.
		if (SceneTex.mainTexture.width < 1920f || SceneTex.mainTexture.height < 1080f)
		{
			SceneTex.width = 1920;
			SceneTex.height = 1080;
		}
		else
		{
			SceneTex.MakePixelPerfect();
		}
		ChangeResolution();
		// A missing FVTMgr is instantiated and placed under FVTTree. The second check then calls
		// Create whether the instance is new or already existed.
		if (FVTMgr == null)
		{
			FVTMgr = CreateObject("Prefab/FVT_Mgr").GetComponent<FVT_Mgr>();
			InitTransform(FVTTree.transform, FVTMgr.transform);
		}
		if (FVTMgr != null)
		{
			mLoadingBar.SetLabel("FVTMgr Create");
			FVTMgr.Create(this);
		}
		// If this stretch has used 16 ms or more of real time, wait one frame before continuing.
		if (Time.realtimeSinceStartup - timeSinceStartup >= 0.016f)
		{
			yield return null;
			timeSinceStartup = Time.realtimeSinceStartup;
		}
		mLoadingBar.Set(0.7f, 0.1f);
		//開始前にパーティクルの発生
		CreateGameRes();
		if (Time.realtimeSinceStartup - timeSinceStartup >= 0.016f)
		{
			yield return null;
			timeSinceStartup = Time.realtimeSinceStartup;
		}
		mLoadingBar.Set(0.9f, 0.1f);
		// IsInit is set just before the opening is entered through toOP, and the loading bar is
		// hidden last.
		IsInit = true;
		// 開始
		toOP();

		mLoadingBar.gameObject.SetActive(false);
	}

	//==============================================
	// その他
	//==============================================
	private void OnDestroy()
	{
		// メニューの削除
		RemoveMenu();
		// After the menu is removed, Remove is called on each non-null entry of mTrainOrg; a null
		// array and null slots are skipped.
		if (mTrainOrg != null)
		{
			for(int i=0; i<mTrainOrg.Length; ++i)
			{
				if (mTrainOrg[i] != null)
				{
					mTrainOrg[i].Remove();
				}
			}
		}
	}

	/// <summary>
	/// Creates the shared effect objects (body hit, body fire, PantaSparkParticle and left and
	/// right track fire) under this transform and leaves each one inactive. Only fields that are
	/// null at call time get a new instance, so calling it again from CreateRailScene keeps
	/// existing ones. CreateTrainAura runs on every call.
	/// </summary>
	private void CreateGameRes()
	{
		if (BodyHitParticle == null)
		{
			GameObject obj_body_hit = CreateObject("Prefab/BodyHitParticle", transform);
			BodyHitParticle = obj_body_hit.GetComponent<BodyHitEffect>();
			BodyHitParticle.gameObject.SetActive(false);
		}
		if (BodyFireParticle == null)
		{
			GameObject obj_orrery_body = CreateObject("Prefab/BodyFireParticle", transform);
			BodyFireParticle = obj_orrery_body.GetComponent<BodyFireParticleEntity>();
			BodyFireParticle.gameObject.SetActive(false);
		}
		if (PantaSparkParticle == null)
		{
			GameObject obj_panta = CreateObject("Prefab/PantaSparkParticle", transform);
			PantaSparkParticle = obj_panta.GetComponent<Panta>();
			PantaSparkParticle.gameObject.SetActive(false);
		}
		if (TrackFire_L == null)
		{
			GameObject obj_fire = CreateObject("Prefab/LeftTrackFire", transform);
			TrackFire_L = obj_fire.GetComponent<TrackFirePrefab>();
			TrackFire_L.gameObject.SetActive(false);
		}
		if (TrackFire_R == null)
		{
			GameObject obj_fire = CreateObject("Prefab/RightTrackFire", transform);
			TrackFire_R = obj_fire.GetComponent<TrackFirePrefab>();
			TrackFire_R.gameObject.SetActive(false);
		}

		CreateTrainAura();

	}

	/// <summary>
	/// Sets BlockTree.position to the negative of the chosen rail's world position; for example, a
	/// rail at (0,0,500) puts the tree at (0,0,-500). A non-negative argument replaces the pending
	/// ResetRailNo, while the default -1 uses the one already pending. If no number is pending,
	/// mRailMgr is null or GetRail returns null, nothing moves and the pending number is kept.
	/// After a move, ResetRailNo is cleared to -1, so each request is applied once.
	/// </summary>
	public void ResetRailMgrPos(int reset_rail=-1)
	{
		if (reset_rail >= 0)
		{
			ResetRailNo = reset_rail;
		}
		if (ResetRailNo < 0 || mRailMgr == null || mRailMgr.GetRail(ResetRailNo) == null)
		{
			return;
		}
		mRailMgr.BlockTree.position = -mRailMgr.GetRail(ResetRailNo).transform.position;
		ResetRailNo = -1;
	}
	//==============================================
	// シーンの切り替え
	//==============================================
	/// <summary>
	/// 戦闘に移行する
	/// </summary>
	public void ToBtl()
	{
		// Returns at once; the transition runs as a coroutine.
		StartCoroutine(_toBtl());
	}
	/// <summary>
	/// 戦闘に移行
	/// </summary>
	/// <returns></returns>
	private IEnumerator _toBtl()
	{
		SetShowComic( true );
		no_pause = true;
		StopTrainSound = false;
		IsOP = false;
		TrainUpdate = true;
		// ステージ情報先読み
		if (mStageTblMgr.Open(Loader.LoadString(LoadStage_AssetName, LoadStage_Name)) == false)
		{
			yield break;
		}
		// フェード処理
		mFade.ShowLoading();
		// The fade image is loaded before the fade-out starts, and the loop below waits until the
		// fade has stopped.
		yield return StartCoroutine(LoadFadeImg());
		FadeOut(1.0f);
		while(mFade.IsFadeStop() == false)
		{
			yield return null;
		}
		// サウンド設定
		InitSound();
		// 雨の設定
		InitRain();
		// 雨を止める
		mSceneMgr.StopRain();
		//不要なタイトルコールの削除
		RemoveAudioClip(SoundMgr.TitleCallVo);
		RemoveAB(SoundMgr.TitleCall, true);
		// DLのURLパスを非アクティブ
		DeActiveURLMgr();
		// Rail系
		yield return StartCoroutine(CreateRailScene());
		// 描画距離更新
		UpdateDrawDistance();
		// UI
		CreateTrainUI();
		// If the TrainUI prefab could not be created, the line-work hookup and Create are skipped.
		// CreateLineWorkComp does the same wiring, so whichever of the two runs when both objects
		// exist connects them.
		if (TrainUI != null)
		{
			TrainUI.mLineWork = mLineWork;
			TrainUI.Create();
		}
		// ロード進捗
		AddLoadProgress();
		// 背景空を確実に出して置く
		mSceneMgr.mSkyObjectCam.ShowSkyBlackBox(true);
		mSceneMgr.mSkyObjectCam.SetColor(Color.clear);
		// Only the story eTQ8500Last calls SetRectTrain(true).
		if (SelectStory == Define.eStory.eTQ8500Last )
		{
			SetRectTrain(true);
		}
		// One more frame passes before the stage-load callback is set. The delegate passes the
		// load result flag on to _LoadStageComp.
		yield return null;
		// デリゲートを登録してステージ取得開始
		LoadStageComp = delegate(bool flg)
		{
			_LoadStageComp(flg);
		};
		// _loadstage runs as a separate coroutine, so _toBtl ends without waiting for the stage to
		// load.
		StartCoroutine(_loadstage());
	}
	/// <summary>
	/// 博物館に移行する
	/// </summary>
	public void ToMusium()
	{
		mFade.ShowLoading();
		StartCoroutine(_toMusium());
	}

	private IEnumerator _toMusium()
	{
		// A MuseumStage below 2 fades with the black sprite; 2 or higher uses the white one.
		if (MuseumStage < 2)
		{
			ChangeFadeBKSprite();
		}
		else
		{
			ChangeFadeWhiteSprite();
		}

		// A fade-out is started only when no fade is already running; the coroutine then waits one
		// frame before polling IsFadeStop.
		if ( mFade.IsFade() == false )
		{
			FadeOut(1.0f);
			yield return null;
		}
		while(mFade.IsFadeStop() == false)
		{
			yield return null;
		}
		if (mMenuSceneMgr != null)
		{
			mMenuSceneMgr.CreateMusium();
		}
		yield return null;

		// The rail manager is created or reused only after the museum objects have been built by
		// the menu scene manager.
		CreateRailMgr();
		yield return null;	// 念のためもう1f

		// ステージを読み込む
		LoadStageComp = delegate(bool flg)
		{
			_LoadStageComp(flg);
		};
		// Unlike _toBtl, the museum loads its stage directly through LoadStage with the fixed
		// "musium" and "stagedata" names. LoadStageComp is assigned first so that the result is
		// handled by _LoadStageComp.
		LoadStage(Loader.LoadString("musium", "stagedata"));
	}
	/// <summary>
	/// 博物館モードの終了
	/// </summary>
	public void EndMusiumMode()
	{
		// Shows the loading display and starts _retMusium. That coroutine fades out with the black
		// sprite, removes the train objects, ends the museum in the menu scene, frees unused
		// assets and then fades back in.
		SetUIBlockTime(2.0f);
		mFade.ShowLoading();
		StartCoroutine(_retMusium());
	}
	private IEnumerator _retMusium()
	{
		ChangeFadeBKSprite();
		if ( mFade.IsFade() == false )
		{
			FadeOut(1.0f);
			yield return null;
		}
		while(mFade.IsFadeStop() == false)
		{
			yield return null;
		}
		// The train objects are destroyed and EndMusium runs before Resources.UnloadUnusedAssets,
		// because Unity only unloads assets that no live object still references. The loop polls
		// the async operation once per frame, and GC.Collect follows it.
		DestroyTrainOrg();
		if (mMenuSceneMgr != null)
		{
			mMenuSceneMgr.EndMusium();
		}

		var unload_async = Resources.UnloadUnusedAssets();
		while (unload_async.isDone == false)
		{
			yield return null;
		}
		GC.Collect();
		// フェードはここで切る
		mFade.HideLoading();
		// ロードは非表示
		mLoadingBar.Hide ();
		// 表示する
		FadeIn(1.0f);
	}

	private void RemoveMenu()
	{
		// The main camera is moved under mSceneMgr before the menu object is destroyed, so it is
		// not destroyed along with the menu hierarchy if it sits inside it.
		if (mSceneMgr != null && mSceneMgr.mMainCamera != null)
		{
			mSceneMgr.mMainCamera.transform.parent = mSceneMgr.transform;
		}
		// The menu-only materials, textures, sprites and asset bundles are released only when a
		// menu exists. Setting mMenuSceneMgr to null makes a second call do nothing here.
		if (mMenuSceneMgr != null)
		{
			mMenuSceneMgr.Remove();	// オブジェクトの除去
			DestroyImmediate (mMenuSceneMgr.gameObject);		// メニュー除去
			mMenuSceneMgr = null;
			mMaterialMgr.RemoveMat();	// メニュー専用マテリアルの除去
			mMaterialMgr.RemoveTex();	// メニュー専用テクスチャの除去
			mMaterialMgr.RemoveSprite();// メニュー専用スプライトの除去
			mMaterialMgr.RemoveAssetBundle();// メニューAssetBundleの除去
			GC.Collect();
		}
	}

	/// <summary>
	/// The order matters: old game resources are released and the menu is removed, then one frame
	/// passes before fog is reset. After that the rail manager is created, its BlockTree is
	/// returned to the origin, the pause object is created when mOpening is null, and the effect
	/// objects are rebuilt.
	/// </summary>
	private IEnumerator CreateRailScene()
	{
		// 不要なものの破棄
		ReleaseGameRes();
		// メニューの削除
		RemoveMenu();
		yield return null;
		// フォグの初期化
		InitFogDensity();
		CreateRailMgr();
		// 始点を戻す
		mRailMgr.BlockTree.position = Vector3.zero;
		if ( mOpening == null )
		{
			CreateGamePause();
		}
		CreateGameRes();
	}
	/// <summary>
	/// Reuses an existing RailMgr. AmbMgr and MdlMgr are looked up on the same GameObject as the
	/// RailMgr component.
	/// </summary>
	private void CreateRailMgr()
	{
		if (mRailMgr == null)
		{
			GameObject obj_rail = CreateObject("Prefab/RailMgr");
			if (obj_rail != null)
			{
				mRailMgr = obj_rail.GetComponent<RailMgr>();
			}
		}
		if (mAmbMgr == null)
		{
			mAmbMgr = mRailMgr.GetComponent<AmbMgr>();
		}
		if (mMdlMgr == null)
		{
			mMdlMgr = mRailMgr.GetComponent<MdlMgr>();
		}
	}

	/// <summary>
	/// Waits for Loader.LoadAsync on the "commonse" bundle; the loaded request is passed to
	/// LoadCommonSEComp.
	/// </summary>
	IEnumerator LoadCommonSE()
	{
		yield return StartCoroutine(
			Loader.LoadAsync(
				"commonse",
				delegate(AssetBundleRequest load_data)
				{
					LoadCommonSEComp(load_data);
				}
			)
		);
	}

	/// <summary>
	/// Stores each asset in a SoundMgr slot by its exact name. Names that match no slot are
	/// ignored, and slots whose name is absent keep their previous clip. An asset that matches a
	/// name but is not an AudioClip stores null because of the as cast. A null request only logs an
	/// error.
	/// </summary>
	public void LoadCommonSEComp(AssetBundleRequest load_data)
	{
		if (load_data == null)
		{
			Debug.LogError("LoadCommonSEComp Err!!");
			return;
		}
		for( int i=0; i<load_data.allAssets.Length;i++ )
		{
			if (load_data.allAssets[i].name == "SE001")
			{
				SoundMgr.SelectSE = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "SE002")
			{
				SoundMgr.CanselSE = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "SE003")
			{
				SoundMgr.EnterSE = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "SE004")
			{
				SoundMgr.AssertSE = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "save")
			{
				SoundMgr.UI_Save = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "beep")
			{
				SoundMgr.UI_Beep = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "select")
			{
				SoundMgr.UI_Select = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "tgl_on")
			{
				SoundMgr.UI_TglOn = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "tgl_off")
			{
				SoundMgr.UI_TglOff = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "wnd_open")
			{
				SoundMgr.UI_Open = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "wnd_close")
			{
				SoundMgr.UI_Close = load_data.allAssets[i] as AudioClip;
			}
		}
	}
	IEnumerator LoadBtlCommonSE()
	{
		yield return StartCoroutine(
			Loader.LoadAsync(
				"btlcommonse",
				delegate(AssetBundleRequest load_data)
				{
					LoadBtlCommonSEComp(load_data);
				}
			)
		);
	}
	public void LoadBtlCommonSEComp(AssetBundleRequest load_data)
	{
		if (load_data == null)
		{
			Debug.LogError("LoadBtlCommonSEComp Err!!");
			return;
		}
		// SE作成
		SoundMgr.BrakeOut = new AudioClip[3];
		SoundMgr.Clash = new AudioClip[3];
		SoundMgr.RainHit = new AudioClip[3];
		SoundMgr.LFull = new AudioClip[3];
		SoundMgr.OneClash = new AudioClip[3];
		SoundMgr.AmbHit_s = new AudioClip[3];
		SoundMgr.AmbHit_m = new AudioClip[4];
		for( int i=0; i<load_data.allAssets.Length;i++ )
		{
			if (load_data.allAssets[i].name == "HURANGE")
			{
				SoundMgr.BtlSE_Hurange = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "BREAKE")
			{
				SoundMgr.BtlSE_Breake = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "BREAKE_OUT00")
			{
				SoundMgr.BrakeOut[0] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "BREAKE_OUT01")
			{
				SoundMgr.BrakeOut[1] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "BREAKE_OUT02")
			{
				SoundMgr.BrakeOut[2] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "clash00")
			{
				SoundMgr.Clash[0] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "clash01")
			{
				SoundMgr.Clash[1] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "clash02")
			{
				SoundMgr.Clash[2] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "JUMP")
			{
				SoundMgr.Jump = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "LideOn")
			{
				SoundMgr.LideOn = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "oneride" )
			{
				SoundMgr.OneLideOn = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "OneTrack00")
			{
				SoundMgr.OneTrack = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "back_drift" )
			{
				SoundMgr.BackDrift = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "rain_hit0")
			{
				SoundMgr.RainHit[0] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "rain_hit1")
			{
				SoundMgr.RainHit[1] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "rain_hit2")
			{
				SoundMgr.RainHit[2] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "lf0")
			{
				SoundMgr.LFull[0] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "lf1")
			{
				SoundMgr.LFull[1] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "lf2")
			{
				SoundMgr.LFull[2] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "oc0")
			{
				SoundMgr.OneClash[0] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "oc1")
			{
				SoundMgr.OneClash[1] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "oc2")
			{
				SoundMgr.OneClash[2] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "fb0")
			{
				SoundMgr.AmbHit_s[0] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "fb1")
			{
				SoundMgr.AmbHit_s[1] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "fb2")
			{
				SoundMgr.AmbHit_s[2] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "bh0")
			{
				SoundMgr.AmbHit_m[0] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "bh1")
			{
				SoundMgr.AmbHit_m[1] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "bh2")
			{
				SoundMgr.AmbHit_m[2] = load_data.allAssets[i] as AudioClip;
			}
			else if (load_data.allAssets[i].name == "bh3")
			{
				SoundMgr.AmbHit_m[3] = load_data.allAssets[i] as AudioClip;
			}
		}
	}

	/// <summary>
	/// 列車テーブルのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadTrainTbl()
	{
		// Each line is split on tabs into an org code, resolved with Define.SearchOrg, followed by
		// three motor strings. RemoveEmptyEntries drops empty fields, so an empty column shifts
		// the later ones left, and a line with fewer than four fields throws an
		// IndexOutOfRangeException.
		mTrainTbl.Clear();
		float timeSinceStartup = Time.realtimeSinceStartup;
		string str = Loader.LoadString((string)"tbl", (string)"train_tbl");
		if (str != null)
		{
			List<string> tbl = GetTbl(str);
			string[] sep = { "\t" };
			for (int i=0; i<tbl.Count; ++i)
			{
				string[] work = tbl[i].Split(sep, StringSplitOptions.RemoveEmptyEntries);
				TrainTbl tt = new TrainTbl();
				tt.Org = Define.SearchOrg(work [0]);
				tt.moter_asset = work [1];
				tt.moter_tbl = work [2];
				tt.moter_filename = work [3];
				mTrainTbl.Add(tt);
			}
			// This frame-budget check runs once, after all rows have been parsed.
			if (Time.realtimeSinceStartup - timeSinceStartup >= 0.016f)
			{
				yield return null;
				timeSinceStartup = Time.realtimeSinceStartup;
			}
		}
	}

	/// <summary>
	/// ストーリーテーブルのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadStoryTbl()
	{
		// Row layout: story, stage data name, org count N, N org codes, music count M, M music
		// names, rain flag, then one or two book numbers. For example, with N=2 and M=1, the orgs
		// are work[3] and work[4] and the music count is work[5]. The music name is work[6],
		// IsRain is work[7], the first book is work[8], and a second book is read from work[9]
		// only if there are more than 9 fields.
		mStoryTbl.Clear();
		float timeSinceStartup = Time.realtimeSinceStartup;
		string str = Loader.LoadString((string)"tbl", (string)"story_tbl");
		if (str != null)
		{
			List<string> tbl = GetTbl(str);
			string[] sep = { "\t" };
			for (int i = 0; i < tbl.Count; ++i)
			{
				string[] work = tbl[i].Split(sep, StringSplitOptions.RemoveEmptyEntries);
				StoryTbl st = new StoryTbl();
				st.Story = Define.SearchStory(work[0]);
				st.StageDataName = work[1];
				int org_count = int.Parse(work[2]);
				for (int j=0; j<org_count; ++j)
				{
					st.TrainList.Add(Define.SearchOrg(work[3+j]));
				}
				int music_count = int.Parse(work[3 + org_count]);
				for (int j = 0; j < music_count; ++j)
				{
					st.MusicList.Add(work[(4 + org_count) + j]);
				}
				st.IsRain = int.Parse(work[(4 + org_count + music_count)]);
				int work_no = (4+org_count+music_count+1);
				st.BookNo.Add(int.Parse(work[(work_no)]));
				if (work.Length > work_no + 1)
				{
					st.BookNo.Add(int.Parse(work[work_no+1]));
				}
				mStoryTbl.Add(st);
			}
			if (Time.realtimeSinceStartup - timeSinceStartup >= 0.016f)
			{
				yield return null;
				timeSinceStartup = Time.realtimeSinceStartup;
			}
		}
	}

	/// <summary>
	/// システムメッセージのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadSysMsg()
	{
		// mod_ver is reset first; the table comes from "mod" when IsUseMod is set and from "tbl"
		// otherwise.
		mod_ver = "";
		mSysMsgTbl.Clear();
		float timeSinceStartup = Time.realtimeSinceStartup;
		string str = null;
		if (IsUseMod == true)
		{	//MOD
			str = Loader.LoadString((string)"mod", (string)"sys_msg");
		}
		else
		{	// TBLから取得
			str = Loader.LoadString((string)"tbl", (string)"sys_msg");
		}
		if (str != null)
		{
			List<string> tbl = GetTbl(str);
			string[] sep = { "\t" };
			for (int i = 0; i < tbl.Count; ++i)
			{
				// Fields are type, index and icon name, followed by any number of messages in
				// which "<BR>" becomes a newline. Reading stops at the first line with fewer than
				// three fields, and the lines after it are not loaded.
				string[] work = tbl[i].Split(sep, StringSplitOptions.RemoveEmptyEntries);
				if (work == null || work.Length < 3) {
					break;
				}
				SysMsgTbl sm = new SysMsgTbl();
				sm.Type = int.Parse(work[0]);
				sm.Index = int.Parse(work[1]);
				sm.IconName = work[2];
				sm.Msg = new string[work.Length-3];
				for (int j = 0; j < sm.Msg.Length; ++j)
				{
					sm.Msg[j] = work[3 + j].Replace("<BR>", "\n");
				}
				mSysMsgTbl.Add(sm);
				if (Time.realtimeSinceStartup - timeSinceStartup >= 0.016f)
				{
					yield return null;
					timeSinceStartup = Time.realtimeSinceStartup;
				}
			}
			// In mod mode, mod_ver is taken from the first message of the entry returned by
			// SearchSysMsg(-1, -1), and it stays empty when there is no such entry.
			if (IsUseMod == true)
			{	// modバージョンの確認
				var sysMsg = SearchSysMsg(-1, -1);
				if (sysMsg != null)
				{
					mod_ver = sysMsg.Msg[0];
				}
			}
		}
	}

	/// <summary>
	/// 画廊に出てくるコミックテーブルのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadBaseComic()
	{
		// Each line must be a plain integer; anything else makes int.Parse throw a
		// FormatException.
		mBaseLoadComic.Clear();
		float timeSinceStartup = Time.realtimeSinceStartup;
		string str = Loader.LoadString((string)"tbl", (string)"base_load_comic");
		if (str != null)
		{
			List<string> tbl = GetTbl(str);
			for (int i = 0; i < tbl.Count; ++i)
			{
				int num = int.Parse(tbl[i]);
				mBaseLoadComic.Add(num);
				if (Time.realtimeSinceStartup - timeSinceStartup >= 0.016f)
				{
					yield return null;
					timeSinceStartup = Time.realtimeSinceStartup;
				}
			}
		}
	}

	/// <summary>
	/// 音楽リストのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadMusicTbl()
	{
		// Row layout: music type, track, file name, then an optional title, info (with "<BR>"
		// turned into newlines), album and URL. For the AudioCD type the track field goes through
		// SetAudioTrack; for every other type it is parsed as an int. Init runs only after all
		// fields are set.
		mMusicList.Clear();
		float timeSinceStartup = Time.realtimeSinceStartup;
		string str = Loader.LoadString((string)"tbl", (string)"music_list");
		if (str != null)
		{
			List<string> tbl = GetTbl(str);
			for (int i = 0; i < tbl.Count; ++i)
			{
				string[] work = ReadTbl(tbl[i]);
				MusicTbl mt = new MusicTbl();
				mt._MusicType = work[0];
				if (Define.SearchMusicType(mt._MusicType) == Define.MusicType.AudioCD)
				{
					mt.SetAudioTrack(work[1]);
				}
				else
				{
					mt.TrackNo = int.Parse(work[1]);
				}
				mt.FileName = work[2];
				if (work.Length > 3)
				{
					mt.Title = work[3];
				}
				if (work.Length > 4)
				{
					mt.Info = work[4].Replace("<BR>", "\n");
				}
				if (work.Length > 5)
				{
					mt.Album = work[5];
				}
				if (work.Length > 6)
				{
					mt.URL = work[6];
				}
				// 初期化する
				mt.Init();
				mMusicList.Add (mt);
				if (Time.realtimeSinceStartup - timeSinceStartup >= 0.016f)
				{
					yield return null;
					timeSinceStartup = Time.realtimeSinceStartup;
				}
			}
		}
		// セーブデータ用の音楽リスト
		InitMusicList();
	}
	/// <summary>
	/// 音楽リスト作成
	/// </summary>
	public void InitMusicList()
	{
		// 保存リストの作成
		SaveMusicList.Clear();
		// Adds one 10000u entry for each music entry whose Story is not eStoryMax. The save list
		// can therefore be shorter than mMusicList.
		for (int i = 0; i < mMusicList.Count; ++i)
		{
			if (mMusicList[i].Story != Define.eStory.eStoryMax)
			{
				SaveMusicList.Add(10000u);
			}
		}
	}
	/// <summary>
	/// オーディオCDリスト作成
	/// </summary>
	public void InitOpenCDList()
	{
		// Resets the open CD list to a single 10000u entry.
		OpenCDList.Clear();
		OpenCDList.Add(10000u);
	}

	/// <summary>
	/// 改行文字で分割してリスト化
	/// </summary>
	/// <returns></returns>
	public List<string> GetTbl(string tbl)
	{
		// Splitting on both "\r" and "\n" with RemoveEmptyEntries handles CRLF and LF text and
		// drops blank lines; for example, "a\r\n\r\nb" gives ["a","b"]. A null string would throw,
		// so every caller here checks for null first.
		List<string> work_tbl = new List<string>();
		string[] sep = { "\r", "\n" };
		work_tbl.AddRange (tbl.Split(sep, StringSplitOptions.RemoveEmptyEntries));
		return (work_tbl);
	}

	/// <summary>
	/// バージョンアップ用テーブルの取得
	/// </summary>
	/// <returns></returns>
	private IEnumerator GetFileList(string ver_path)
	{
		// Requests datalist.txt under ver_path and waits while the loader reports loading. Results
		// come back through GetFileComp or GetFileErr.
		mLoadURLMgr.GetFile(ver_path+"/datalist.txt",
							delegate(WWW www, string file_name){
							GetFileComp(www, file_name);
							},
							delegate(string str){
							GetFileErr(str);
							});
		while(mLoadURLMgr.IsLoading())
		{
			yield return null;
		}
	}
	/// <summary>
	/// A request that returned an error adds nothing. Lines are split on "\n" only, and the first
	/// tab-separated field of each line becomes the path of a new FileVerTbl entry in mDLTbl.
	/// </summary>
	private void GetFileComp(WWW www, string file_name)
	{
		if (www.error != null)
		{
			return;
		}
		if (www.text != null)
		{
			List<string> work_tbl = new List<string>();
			string[] sep = { "\n" };
			work_tbl.AddRange (www.text.Split(sep, StringSplitOptions.RemoveEmptyEntries));
			string[] sep2 = { "\t" };
			for (int i = 0; i < work_tbl.Count; ++i)
			{
				string[] work = work_tbl[i].Split(sep2, StringSplitOptions.RemoveEmptyEntries);
				FileVerTbl ft = new FileVerTbl();
				ft.path = work[0];
				mDLTbl.AddFile(ft);
			}
		}
	}
	private void GetFileErr(string str)
	{
		Debug.Log("GetFileErr "+str);
	}

	/// <summary>
	/// バージョンアップ用ダウンロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator DLProc()
	{
		// Files that already exist at DataPath plus their path are skipped. The others are
		// requested one at a time, and the loop waits for each request to finish before moving to
		// the next.
		for (int i = 0; i < mDLTbl.DLTbl.Count; ++i)
		{
			// 保存領域に既に存在しているならばスキップ
			if (File.Exists(DataPath+mDLTbl.DLTbl[i].path) == true)
			{
				continue;
			}
			mLoadURLMgr.GetFile(mDLTbl.DLTbl[i].path,
								delegate(WWW www, string file_name){
									DLComp(www, file_name);
								},
								delegate(string str){
									DLErr(str);
								});
			while (mLoadURLMgr.IsLoading())
			{
				yield return null;
			}
		}
		yield return null;
	}
	/// <summary>
	/// Failed requests and names rejected by IsInDataPath are logged, and nothing is written for
	/// them. When the name contains "/" after its first character, the missing parent folders are
	/// created, and the bytes are then written, replacing any existing file.
	/// </summary>
	private void DLComp(WWW www, string file_name)
	{
		if (www.error != null)
		{
			Debug.LogError(file_name+" "+www.error);
			return;
		}
		if (IsInDataPath(file_name) == false)
		{
			Debug.LogError(file_name+" invalid path");
			return;
		}
		// フォルダに切る場合は作っておく
		if (file_name.IndexOf("/") > 0)
		{
			// フォルダに切る
			string dir_name = Path.GetDirectoryName(DataPath + file_name);
			if (Directory.Exists(dir_name) == false)
			{
				Directory.CreateDirectory(dir_name);
			}
		}
		File.WriteAllBytes(DataPath + file_name, www.bytes);
	}
	private void DLErr(string str)
	{
		Debug.Log("DLErr "+str);
	}
	/// <summary>
	/// Rejects empty or rooted names, then checks that the fully resolved path starts with the data
	/// folder plus a separator. base_dir is the folder of DataPath + "_", which is DataPath itself
	/// when DataPath ends with a separator. The trailing separator keeps a sibling folder such as
	/// "/app/data2" from matching "/app/data". For example, with DataPath "/app/data/", "../x"
	/// resolves to "/app/x" and is rejected. Any exception during path resolution also returns
	/// false.
	/// </summary>
	private bool IsInDataPath(string file_name)
	{
		if (string.IsNullOrEmpty(file_name) || Path.IsPathRooted(file_name))
		{
			return false;
		}
		try
		{
			string base_dir = Path.GetDirectoryName(Path.GetFullPath(DataPath + "_"));
			base_dir = base_dir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full_path = Path.GetFullPath(DataPath + file_name);
			return full_path.StartsWith(base_dir, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}

	//==============================================
	// その他
	//==============================================
	private void CreateTrainUI()
	{
		// The TrainUI prefab is created once under TrainUITree and renamed to "TrainUI"; if the
		// object is null, the field stays null.
		if (TrainUI == null)
		{
			GameObject obj_train_ui = CreateObject("Prefab/TrainUI", TrainUITree.transform);
			if (obj_train_ui != null)
			{
				obj_train_ui.name = "TrainUI";
				TrainUI = obj_train_ui.GetComponent<TrainUI>();
			}
		}
	}

	private void CreateControllComp(GameObject obj)
	{
		if (obj != null)
		{
			mControll = obj.GetComponent<Controll>();
		}
		if (mControll != null)
		{
			mControll.Create(this);
		}
	}

	/// <summary>
	/// The TrainUI hookup repeats here so that the line-work object reaches a TrainUI that already
	/// exists.
	/// </summary>
	private void CreateLineWorkComp(GameObject obj)
	{
		if (obj != null)
		{
			mLineWork = obj.GetComponent<cLineWorkParticle>();
		}
		if (TrainUI != null)
		{
			TrainUI.mLineWork = mLineWork;
			TrainUI.Create();
		}
	}

	private void CreateMsgWndComp(GameObject obj)
	{
		if (obj != null)
		{
			mMsgWnd = obj.GetComponent<MsgWnd>();
		}
		if (mMsgWnd != null)
		{
			// The message window is placed under SceneUITree and switched to menu mode.
			InitTransform(SceneUITree.transform, mMsgWnd.transform);
			mMsgWnd.SetMenuMode();
		}
	}

	/// <summary>
	/// The object is deactivated, "(Clone)" is removed from its name, and it is registered with
	/// mDataMgr.
	/// </summary>
	private void CreateWiperComp(GameObject obj)
	{
		obj.SetActive(false);
		obj.name = obj.name.Replace("(Clone)", "");
		mDataMgr.AddData(obj);
	}

	/// <summary>
	/// SEを再生
	/// </summary>
	/// <param name="se"></param>
	public void PlaySE(AudioClip se)
	{
		// PlayOneShot lets clips overlap on SE_Player; StopSE stops both SE_Player and
		// SysSE_Player.
		SoundMgr.SE_Player.PlayOneShot(se);
	}
	/// <summary>
	/// SEのストップ
	/// </summary>
	public void StopSE()
	{
		SoundMgr.SE_Player.Stop();
		SoundMgr.SysSE_Player.Stop();
	}
	/// <summary>
	/// 共通SE
	/// </summary>
	/// <param name="se"></param>
	public void PlaySysSE(AudioClip se)
	{
		// System sounds use SysSE_Player, kept apart from SE_Player, though StopSE halts both.
		SoundMgr.SysSE_Player.PlayOneShot(se);
	}
	/// <summary>
	/// 共通SE
	/// </summary>
	public void PlaySelectSE()
	{
		SoundMgr.SysSE_Player.PlayOneShot(SoundMgr.SelectSE);
	}
}
