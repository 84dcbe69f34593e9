/*
 * Drives one train formation built from the TrainBody cars in BodyList and links them to the
 * shared BtlTrain state. CreateInit loads the tables, and Init then sets up colors, car links,
 * average car length and brake notches. InitPos lays the cars out behind one another along the
 * rail. Each step runs StartUpdate, which re-derives per-pass flags in UpdateInit, recomputes the
 * speed shares and then updates every car in two passes. Input methods such as SpeedAdd, Breake
 * and the rail-change checks change mBtlTrain's add value, which the cars read back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class TrainOrg : ClassBase
{
	//============================================================================
	//パブリック変数
	//============================================================================
	
	[HeaderAttribute("車体カラー情報")]
	public BodyColor mBodyColor;
	
	/// <summary>
	/// Material instances for this formation, one per material named in mBodyColor. CreateOrgMat
	/// fills the list once and SetMeshMat shares it with every car, so a texture swap in
	/// SetBodyColor recolors all cars together.
	/// </summary>
	public List<Material> mOrgMat=new List<Material>();

	/// <summary>
	/// Index into the color variants of mBodyColor; SetBodyColor wraps it into 0..ColorCnt-1.
	/// </summary>
	public int BodyColorIndex;
	
	/// <summary>
	/// Awake sets this false, and StartUpdate and both late-update procs do nothing until it
	/// becomes true.
	/// </summary>
	public bool IsCreateComp = false;

	/// <summary>
	/// Shared state of the formation: add value, notch, brake, flags and the loaded OrgInfo tables
	/// live here, and most methods below read or write them.
	/// </summary>
	public BtlTrain mBtlTrain;

	public float	FitPer=1f;
	
	public TrainSound mTrainSound;
	

	/// <summary>
	/// Brake values written to mBtlTrain.Break under AT or CPU control. Init sets 8 and 9 for E233
	/// and 4 and 5 for any other Org.
	/// </summary>
	int BreakeCnt;
	int SPBreakeCnt;

	public bool IsPosUpdate=false;

	public int TrainNo;

	//ブロック管理による衝突をするならTRUE
	public bool IsBlockCheker = false;

	/// <summary>
	/// Travel direction, kept to -1, 0 or 1 by SetDir. InitPos multiplies the car spacing by it, so
	/// with 1 each following car is placed behind along the rail.
	/// </summary>
	public int Dir=1;

	/// <summary>
	/// Cars of the formation. GetTopBody resolves to index 0, and most formation-wide checks read
	/// car 0.
	/// </summary>
	public TrainBody[] BodyList;

	/// <summary>
	/// Average car length. Init replaces the default with the mean BodyLength of all cars, and
	/// GetOrgLength multiplies it by the number of running cars.
	/// </summary>
	public float mOneOrgLength=20f;

	/// <summary>
	/// Four-segment camera shake curve. Awake builds it, UpdateInit advances it each pass and
	/// Set_Sheake re-arms it.
	/// </summary>
	cListInter CamShake = new cListInter();
	
	/// <summary>
	/// Holds two flag words copied from each car in UpdateTrainBody. After a pass it contains the
	/// flags of the last car that was updated.
	/// </summary>
	cBit32Array m_OldTrainBtlFlg = new cBit32Array(2);
	
	/// <summary>
	/// Per-car cooldowns for PlayLideOn. An entry is set to 0.1 when the sound plays and
	/// StartUpdate counts it down, so that car cannot repeat the sound until the entry reaches
	/// zero.
	/// </summary>
	public float[] LideOnPlayTime;
	
	//============================================================================
	//トップレール	
	//============================================================================
	public RailLine SetTopRail;
	/// <summary>
	/// Start rail and distance along it; InitPos places the lead car there.
	/// </summary>
	public float SetRailPos=0f;
	//============================================================================
	//============================================================================
	//カメラ初期化処理
	//============================================================================
	public TrainCamPos mTrainCamPos;

	public MusiumCamera mMusiumCamera;

	/// <summary>
	/// Car the camera follows. GetCamTargetBody falls back to the top car for 0 and for any index
	/// out of range.
	/// </summary>
	public int CamTargetBodyIndex;

	[Button("_setdir","反転")]
	public int _dir;

	/// <summary>
	/// While set, DriftAddPer and Drift2Per return this formation's values instead of their own, as
	/// long as its flag 16384 is clear.
	/// </summary>
	public TrainOrg PlayerOrg;

	/// <summary>
	/// Inspector button handler that flips the direction. A direction of 0 is treated like a
	/// negative one and becomes 1.
	/// </summary>
	void _setdir()
	{
	    if( Dir > 0 )
		{
			SetDir(-1);
		}
		else
		{
			SetDir(1);
		}
	}
	
	/// <summary>
	/// Stores the direction clamped to -1..1 and passes it to every car. For example, SetDir(5)
	/// stores 1 and SetDir(-3) stores -1, while 0 is kept as it is.
	/// </summary>
	public void SetDir(int dir)
	{
	    Dir = dir;
		if( Dir > 1 )
		{
		    Dir = 1;
		}
		else if( Dir < -1 )
		{
		    Dir = -1;
		}
		
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].ChangeDir(Dir);
		}
	}
	//============================================================================
	//============================================================================
	//============================================================================
	public void CreateInit(string file_name)
	{
		// The file name serves as both the GameObject name and the table key. A TrainOrgInfo
		// component is added only on the first call, so later calls reload tables into the same
		// component.
		name = file_name;

		if( mBtlTrain.OrgInfo == null )
		{
			mBtlTrain.OrgInfo = gameObject.AddComponent<TrainOrgInfo>(); 
		}
		mBtlTrain.OrgInfo.LoadTbl(file_name);
	}
	//============================================================================
	//
	//============================================================================
	public int GetMaxHuriko()
	{
		// Tilt limit. HurikoR and HurikoL keep the top car's tilt within plus or minus this count.
		return mBtlTrain.OrgInfo.pNotch_Info.HurikoCnt;
	}
	//カーブ
	public float GetHurikoAngle()
	{
		return mBtlTrain.OrgInfo.pNotch_Info.HurikoAngle;
	}

	//================================
	//ボディカラー
	//================================
	public void SearchBodyColor()
	{
		// Finds the color set for this formation's Org and builds the material instances. OrgInfo
		// must already be loaded by CreateInit.
		mBodyColor = SingletonMonoBehaviour<MaterialMgr>.Instance.SearchBodyColor(mBtlTrain.OrgInfo.Org);
		CreateOrgMat();
	}

	/// <summary>
	/// Applies color variant body_color to every car, wrapping indices that are out of range: with
	/// ColorCnt 3, index 3 becomes 0 and index -1 becomes 2. Only materials with a matching table
	/// entry get a new main and emission texture. Without a color set, the method stores the index
	/// and stops.
	/// </summary>
	public void SetBodyColor(int body_color)
	{
		BodyColorIndex = body_color;
		if( mBodyColor == null )
		{
			return;
		}
		if( BodyColorIndex >= mBodyColor.ColorCnt )
		{
			BodyColorIndex = 0;
		}
		if( BodyColorIndex < 0 )
		{
			BodyColorIndex = mBodyColor.ColorCnt-1;
		}
		
		for( int i=0 ; i<mOrgMat.Count ; ++i )
		{
			BodyMatTbl tbl = mBodyColor.SearchBodyMatTbl(mOrgMat[i].name);
			if( tbl != null )
			{
				mOrgMat[i].SetTexture(Define.Shader_MainTex, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex(tbl.mBodyTexList[BodyColorIndex].tex, FilterMode.Bilinear, TextureWrapMode.Clamp, true));
				mOrgMat[i].SetTexture(Define.Shader_EmissionMap, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex(tbl.mBodyTexList[BodyColorIndex].tex, FilterMode.Bilinear, TextureWrapMode.Clamp, true));
			}
		}
		// SetMeshMat runs on every call, so renderers still holding their original materials are
		// switched to the recolored shared instances.
		SetMeshMat();
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].mTrainBodyData.ChangeColor(BodyColorIndex);
		}
	}

	public void CreateOrgMat()
	{
		// Runs only once: a non-empty list means the instances already exist, and with no color
		// set there is nothing to copy.
		if( mBodyColor == null || mOrgMat.Count > 0 )
		{
			return;
		}
		
		for( int i=0 ; i<mBodyColor.mBodyMat.Count ; ++i )
		{
			// Names already in mOrgMat are skipped, so a color set that lists a material twice
			// still yields one instance.
			Material mat = SearchOrgMat(mBodyColor.mBodyMat[i].name);
			if( mat == null )
			{
				Material src = SingletonMonoBehaviour<MaterialMgr>.Instance.SearchCreateMat(mBodyColor.mBodyMat[i].name);
				// Copies the shared source material, so texture changes made later affect only
				// this formation.
				mat = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<Material>(src);
				if( mat != null )
				{
					mat.name = mBodyColor.mBodyMat[i].name;
					mOrgMat.Add(mat);
				}
				else
				{
					Debug.LogError("BodyColor Err!!");
				}
			}
		}
	}

	/// <summary>
	/// Every renderer slot whose material name matches a shared instance is replaced by that
	/// instance, and the renderer's whole array is then reassigned. The reassignment is needed
	/// because editing mMatList alone does not reach the renderer. An exception is logged per mesh,
	/// so the remaining meshes are still processed.
	/// </summary>
	void SetMeshMat()
	{
		for( int i=0 ; i<mOrgMat.Count ; ++i )
		{
			for( int j=0 ; j<BodyList.Length ; ++j )
			{
				if( BodyList[j].mTrainBodyData.mBodyMat == null )
				{
					Debug.LogError(BodyList[j].mTrainBodyData.name+"BodyMat Null!!");
				}
				else
				{
					for( int k=0 ; k<BodyList[j].mTrainBodyData.mBodyMat.MeshList.Count ; ++k )
					{
						for( int l=0 ; l<BodyList[j].mTrainBodyData.mBodyMat.MeshList[k].mMatList.Length ; ++l )
						{
							// Empty slots are left as they are; only exact name matches are
							// replaced.
							if( BodyList[j].mTrainBodyData.mBodyMat.MeshList[k].mMatList[l] != null && mOrgMat[i].name.CompareTo(BodyList[j].mTrainBodyData.mBodyMat.MeshList[k].mMatList[l].name) == 0 )
							{
								BodyList[j].mTrainBodyData.mBodyMat.MeshList[k].mMatList[l] = mOrgMat[i];
							}
						}
						try
						{
							BodyList[j].mTrainBodyData.mBodyMat.MeshList[k].mRenderer.materials = BodyList[j].mTrainBodyData.mBodyMat.MeshList[k].mMatList;
						}
						catch (Exception e)
						{
							Debug.LogError(e.ToString()+" "+BodyList[j].name+" "+BodyList[j].mTrainBodyData.mBodyMat.MeshList[k].name+"MatNull!!!");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear search by name; returns null when no instance matches.
	/// </summary>
	Material SearchOrgMat(string mat_name)
	{
		for( int i=0 ; i<mOrgMat.Count ; ++i )
		{
			if( mOrgMat[i].name.CompareTo(mat_name) == 0 )
			{
				return mOrgMat[i];
			}
		}
		return null;
	}

	//================================
	//オーラ
	//================================
	public void CreateTrainAura()
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].CreateTrainAura();
		}
	}

	public void SetTrainAura(float alpha, float t)
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SetTrainAura(alpha,t);
		}
	}

	/// <summary>
	/// Moves the shared TQ5000FlagmentPrefab onto car 0's BodyOffset and toggles it: an active
	/// effect is switched off, an inactive one on.
	/// </summary>
	public void SetFlagmentEffect()
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.TQ5000FlagmentPrefab != null )
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(BodyList[0].mTrainBodyData.BodyOffset, SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.TQ5000FlagmentPrefab.transform);
			if( SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.TQ5000FlagmentPrefab.gameObject.activeInHierarchy )
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.TQ5000FlagmentPrefab.gameObject.SetActive(false);
				return;
			}
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.TQ5000FlagmentPrefab.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// m_TopTrain is only given its initial 0 and never reassigned in this class, so the top car is
	/// BodyList[0]. Awake sets m_BtmTrain to the last index.
	/// </summary>
	public int GetTopBody(){ return m_TopTrain; }		int m_TopTrain=0;
	int GetBtmTrain(){ return m_BtmTrain; }		int m_BtmTrain=0;
	int GetTopTrack(){ return m_TopTrack; }		int m_TopTrack=0;
	
	/// <summary>
	/// Index of the last car still running; ChkLastTrainNo refreshes it each pass.
	/// </summary>
	int mLastTrain=0;
	
	//いちばんうしろ取得
	int GetVisibleLastTrainNo()
	{
		return mLastTrain;
	}
	
	//先頭
	public TrainBody GetTopTrainBody()
	{
		return BodyList[GetTopBody()];
	}
	
	public void ChangeCamTargetBodyIndex(int body_index)
	{
		CamTargetBodyIndex = body_index;
	}
	
	/// <summary>
	/// Both 0 and values out of range resolve to the top car.
	/// </summary>
	public TrainBody GetCamTargetBody()
	{
		if( CamTargetBodyIndex <= 0 || CamTargetBodyIndex >= BodyList.Length )
		{
			return GetTopTrainBody();
		}
		return BodyList[CamTargetBodyIndex];
	}
	
	//全体の長さ
	public float GetOrgLength()
	{
		// Covers only the running part of the formation: with mOneOrgLength 20 and mLastTrain 3,
		// cars 0 to 3 give 80.
		return mOneOrgLength * (mLastTrain+1);
	}
	
	/// <summary>
	/// Returns the car behind org_no, or null for the last car.
	/// </summary>
	public TrainBody GetNextBody( int org_no )
	{
		if( org_no+1 < BodyList.Length )
		{
		    return BodyList[org_no+1];
		}
		
		return null;
	}
	
	/// <summary>
	/// True if any car ahead of body_no is crash-stopped or runs at half its own speed share or
	/// less. With body_no 0 the loop is empty and the result is false.
	/// </summary>
	public bool IsPrevFly(int body_no)
	{
		for( int i=0 ; i<body_no ; ++i )
		{
		    if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_STOP) || BodyList[i].GetPrivateSpeedPer() <= 0.5f )
			{
				return true;
			}
		}
		
		return false;
	}
	
	//線路が１つか？
	public bool IsOneTrack()
	{
		return (mBtlTrain.OrgInfo.pNotch_Info.TrackCnt == 1);
	}

	
	public RailPos GetPos()
	{
		// Rail position of the top car's first-track front wheel, used as the reference point when
		// tilting the following cars.
		return GetTopTrainBody().pTrack(0).FrontWheel.GetRailPos(0f);
	}
	
	/// <summary>
	/// The top car takes the tilt first, and SetHurikoAll then copies it to the rest.
	/// </summary>
	public void SetHuriko(int huriko)
	{
		GetTopTrainBody().SetHuriko(huriko);
		SetHurikoAll(huriko);
	}

	/// <summary>
	/// Raises the top car's tilt by one and passes it on. With a maximum of 3, a call made at 3
	/// does nothing; HurikoL mirrors this at -3.
	/// </summary>
	public void HurikoR()
	{
		if( GetTopTrainBody().GetHuriko() >= GetMaxHuriko() )
		{
			return;
		}
		
		GetTopTrainBody().AddHuriko(1);

		SetHurikoAll( GetTopTrainBody().GetHuriko() );
	
	}

	public void HurikoL()
	{
		if( GetTopTrainBody().GetHuriko() <= -GetMaxHuriko() )
		{
			return;
		}
		
		GetTopTrainBody().AddHuriko(-1);

		SetHurikoAll( GetTopTrainBody().GetHuriko() );
	
	}
	
	/// <summary>
	/// Starts at index 1 because the top car already holds the value. Each follower gets the top
	/// car's rail and position with the tilt.
	/// </summary>
	public void SetHurikoAll(int huriko)
	{
		RailPos p = GetPos();
		for( int i=1 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SetHurikoRail( huriko,p.r,p.p);
		}
	}
	
	/// <summary>
	/// Runs before Init. It records the last car index, builds the default shake, resets the drift
	/// multipliers to 1 and creates the scratch rail position used by the rail-change methods.
	/// </summary>
	void Awake()
	{
		IsCreateComp = false;
		
		m_BtmTrain = BodyList.Length-1;
		
		CamShake.Create(4);
		// Segments of an add-sub curve that go to -0.5, then 0.3, then -0.3, and then back to 0.
		CamShake.Set(0,cInter.eInter.eAddSub,0f,-0.5f,2f);
		CamShake.Set(1,cInter.eInter.eAddSub,0f,0.3f,2f);
		CamShake.Set(2,cInter.eInter.eAddSub,0f,-0.3f,2f);
		CamShake.Set(3,cInter.eInter.eAddSub,0f,0f,3f);
		// The shake plays once and stays at its end until Set_Sheake restarts it.
		CamShake.SetLoop(false);
		CamShake.SetEnd();
		
		InitDriftParam();
		to_rail_pos = new RailPos();
	}

	void OnDestroy()
	{
		Remove();
	}

	/// <summary>
	/// Drops the scratch rail position and lets each car release its own resources; OnDestroy also
	/// calls it.
	/// </summary>
	public void Remove()
	{
		to_rail_pos=null;
		
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].Remove();
		}
	}

	//================================
	//スピードダウン
	//================================
	public void InitSpeedDown()
	{
		// Per-pass baseline for the speed decay. Every UpdateInit resets it, and Speed subtracts
		// it while moving.
		SpeedDownParam = 5e-05f;
	}

	public void AddSpeedDown(float p)
	{
		// Averages the current value with p rather than adding them. From the baseline 5e-05,
		// AddSpeedDown(0.001) gives 0.000525, and a second identical call gives about 0.00076.
		SpeedDownParam = (SpeedDownParam + p) / 2f;
	}
	
	/// <summary>
	/// Accumulated drift time of car 0. UpdateInit grows it while drifting over a joint and shrinks
	/// it otherwise, and the drift setters use it as the ramp duration.
	/// </summary>
	float m_DriftAddFrame=0f;
	
	/// <summary>
	/// Multiplier from forward and one-wheel drifts, where 1 means no effect. It feeds
	/// now_speed_per, NowOutRun and the maroon update.
	/// </summary>
	public cInter m_DriftAddPer=new cInter();

	/// <summary>
	/// Multiplier from back drifts and maximal one-wheel drifts, applied on top of m_DriftAddPer.
	/// </summary>
	public cInter m_Drift2Per=new cInter();

	void InitDriftParam()
	{
		m_DriftAddPer.Set(1f);
		m_DriftAddFrame = 0f;
		m_Drift2Per.Set(1f);
	}

	public float GetDriftFrame()
	{
		return m_DriftAddFrame;
	}
	
	/// <summary>
	/// Follows PlayerOrg while that formation's flag 16384 is clear. Otherwise it returns this
	/// formation's own interpolated value; Drift2Per works the same way.
	/// </summary>
	public float DriftAddPer()
	{
		if( PlayerOrg != null && !PlayerOrg.mBtlTrain.ChkFlg(16384ul) )
		{
			return PlayerOrg.DriftAddPer();
		}
		
		return m_DriftAddPer.Get();
	}
	
	public float Drift2Per()
	{
		if( PlayerOrg != null && !PlayerOrg.mBtlTrain.ChkFlg(16384ul) )
		{
			return PlayerOrg.Drift2Per();
		}
		
		return m_Drift2Per.Get();
	}

	//状況の悪い時の加速
	public cInter LightningFullPer=new cInter();

	/// <summary>
	/// Extra speed share from the lightning full notch. UpdateNowSpeedPer ramps it and UpdateInit
	/// fades it out.
	/// </summary>
	public float LFullPer()
	{
		return LightningFullPer.Get();
	}

	//滑走
	public void SetDrift(float per)
	{
		// The accumulated drift frame is clamped to 0.1..5, scaled by per, and used as the ramp
		// time toward D_Add. For example, a frame of 7 with per 0.5 gives 2.5, and a frame of 0
		// gives 0.1.
		float frame = GetDriftFrame();
		
		const float MAX_FRAME=5f;
		if( frame >= MAX_FRAME )
		{
			frame = MAX_FRAME;
		}
		else if( frame < 0.1f )
		{
			frame = 0.1f;
		}
		
		frame *= per;
		
		m_DriftAddPer.Set(cInter.eInter.eAdd,mBtlTrain.OrgInfo.pNotch_Info.D_Add, 1f, frame);
	}
	
	//バックドリフト
	public void SetDrift2(float per)
	{
		// Same scheme as SetDrift, but capped at 2 and aimed at D_Add2 on m_Drift2Per, so back
		// drifts ramp over a shorter time.
		float frame = GetDriftFrame();
		
		const float MAX_FRAME=2f;
		if( frame >= MAX_FRAME )
		{
			frame = MAX_FRAME;
		}
		else if( frame < 0.1f )
		{
			frame = 0.1f;
		}
		
		frame *= per;
		
		m_Drift2Per.Set(cInter.eInter.eAdd,mBtlTrain.OrgInfo.pNotch_Info.D_Add2, 1f, frame);
	}

	//片輪滑走
	public void SetOneDrift(float per)
	{
		// Same cap of 5 as SetDrift, but ramps m_DriftAddPer toward the one-wheel value instead.
		float frame = GetDriftFrame();
		
		const float MAX_FRAME=5f;
		if( frame >= MAX_FRAME )
		{
			frame = MAX_FRAME;
		}
		else if( frame < 0.1f )
		{
			frame = 0.1f;
		}
		
		frame *= per;
		
		m_DriftAddPer.Set(cInter.eInter.eAdd,mBtlTrain.OrgInfo.pNotch_Info.D_Add_OneWheele, 1f, frame);
	}

	public void SetOneDrift_Max(float per)
	{
		// The cap comes from D_Add_OneWheeleTime, and per scales both the ramp time and the
		// target, so per 0.5 also halves D_Add_MaxOneWheele.
		float frame = GetDriftFrame();
		
		if( frame >= mBtlTrain.OrgInfo.pNotch_Info.D_Add_OneWheeleTime )
		{
			frame = mBtlTrain.OrgInfo.pNotch_Info.D_Add_OneWheeleTime;
		}
		else if( frame < 0.1f )
		{
			frame = 0.1f;
		}
		
		frame *= per;
		
		m_Drift2Per.Set(cInter.eInter.eAdd,mBtlTrain.OrgInfo.pNotch_Info.D_Add_MaxOneWheele * per, 1f, frame);
	}
	
	/// <summary>
	/// Additive speed share for one-wheel running; it is only used when IsOneWheelPow is set.
	/// </summary>
	public cInter OneWheelPer=new cInter();

	//隣レール
	public cInter FTrack_Suspention=new cInter();
	
	/// <summary>
	/// Front and back suspension curves. SetFrontSuspention and SetBackSuspention pull them down in
	/// proportion to speed, and StartUpdate advances each one until it stops.
	/// </summary>
	public cInter BTrack_Suspention=new cInter();

	/// <summary>
	/// Countdowns that space out the suspension dips. Braking re-arms the front every 0.3, and
	/// StartUpdate re-arms the back while no brake is applied.
	/// </summary>
	public float FrontSuspentionTime;
	public float BackSuspentionTime;
	/// <summary>
	/// StartUpdate counts this down while it is positive.
	/// </summary>
	public float RainHitSoundTime;

	//================================
	//ライトの明るさ
	//================================
	void _SetLight()
	{
		// Toggles each car on its own: a car whose head light target is below 1 is turned fully
		// on, any other is turned off, over 1 time unit.
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
		    if(BodyList[i].mTrainBodyData.LightPow.GetLast() < 1f )
			{
				BodyList[i].mTrainBodyData.SetLight(1f,1f);
			}
			else
			{
				BodyList[i].mTrainBodyData.SetLight(0f,1f);
			}
		}
	}

	//================================
	//デイライト設定
	//================================
	public void _SetDayLight()
	{
	    // Brightens emission on every renderer in the TrainMdl layer, including inactive children.
	    // Only channels below 0.5 are scaled, by 2.2, so 0.2 becomes 0.44 while 0.6 stays. A
	    // channel that one call pushes to 0.5 or more is left alone by the next. In rain the
	    // factor is 1 and the cars skip SetDayLight, yet the arrays are still written back.
	    const float MULTI_EMISSION = 2.2f;
		
		int mdl_layer = LayerMask.NameToLayer("TrainMdl");
		
		float multi_emission = MULTI_EMISSION;
		
		if( SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsRain() )
		{
			multi_emission = 1f;
		}
		else
		{
			for( int i=0 ; i<BodyList.Length ; ++i )
			{
				BodyList[i].mTrainBodyData.SetDayLight();
			}
		}
		
		MeshRenderer[] mesh = gameObject.GetComponentsInChildren<MeshRenderer>(true);
		
		for( int i=0 ; i<mesh.Length ; ++i )
		{
		    if( mesh[i].gameObject.layer == mdl_layer )
		    {
				// Renderer.materials returns this renderer's own instances, so the edited array is
				// assigned back after the loop.
				Material[] mat = mesh[i].materials;
				for( int j=0 ; j<mat.Length ; ++j )
				{
				    if( mat[j].HasProperty(Define.Shader_EmissionColor) )
					{
						Color col = mat[j].GetColor(Define.Shader_EmissionColor);
						if( col.r < 0.5f )
						{
						    col.r *= multi_emission;
						}
						if( col.g < 0.5f )
						{
						    col.g *= multi_emission;
						}
						if( col.b < 0.5f )
						{
							col.b *= multi_emission;
						}
						mat[j].SetColor(Define.Shader_EmissionColor,col);
					}
				}
				try
				{
			    	mesh[i].materials = mat;
				}
				catch (Exception e)
				{
			    	Debug.LogError(e.ToString()+" "+mesh[i].name+"Err!!");
				}
			}
		}
	}
	
	//================================
	//内装ライトの明るさ
	//================================
	void _SetInLight()
	{
		// Same toggle as _SetLight, applied to the interior light power.
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
		    if(BodyList[i].mTrainBodyData.InLightPow.GetLast() < 1f )
			{
				BodyList[i].mTrainBodyData.SetInLight(1f,1f);
			}
			else
			{
				BodyList[i].mTrainBodyData.SetInLight(0f,1f);
			}
		}
	}

	/// <summary>
	/// Switches both kinds of light off instantly (time 0) on every car.
	/// </summary>
	public void SetOutRunLight()
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].mTrainBodyData.SetInLight(0f,0f);
			BodyList[i].mTrainBodyData.SetLight(0f,0f);
		}
	}

	public bool IsBlind=false;

	/// <summary>
	/// Flips IsBlind and applies the new state. Visible restores the model layers and fades lights
	/// on over t. Blind moves cars to BlindScene, fades lights off and, if rain has started, forces
	/// full rain effects on each car. The collision layer is reapplied with the same train-number
	/// rule as Init.
	/// </summary>
	void _ChangeBlind( float t )
	{
		IsBlind = !IsBlind;
		
		int train_mdl=LayerMask.NameToLayer("TrainMdl");
		int long_train_mdl=LayerMask.NameToLayer("LongScene");
		int train_blind=LayerMask.NameToLayer("BlindScene");
		
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			//レイヤー
			if( !IsBlind )
			{
				BodyList[i].ChangeLayer(train_mdl);
				BodyList[i].ChangeLongLayer(long_train_mdl);
				//ヘッドライト
				BodyList[i].mTrainBodyData.SetInLight(1f,t);
				//テールライト
				BodyList[i].mTrainBodyData.SetLight(1f,t);
			}
			else
			{
				BodyList[i].ChangeLayer(train_blind);
				//ヘッドライト
				BodyList[i].mTrainBodyData.SetInLight(0f,t);
				//テールライト
				BodyList[i].mTrainBodyData.SetLight(0f,t);
				// Rain is only pushed to full while blind and once the scene's rain has started.
				if( SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsStartRain )
				{
					BodyList[i].mTrainBodyData.SetRainRate(1f);
					BodyList[i].mTrainBodyData.RateRainParticle(1f,true);
					BodyList[i].mTrainBodyData.StartRainSplush();
				}
			}
			BodyList[i].mTrainBodyData.BlindAtk(IsBlind);
			if( TrainNo == 0 )
			{
				BodyList[i].SetBodyColLayer(10);
			}
			else
			{
				BodyList[i].SetBodyColLayer(28);
			}
		}
	}

	/// <summary>
	/// Presets IsBlind to the opposite of flg so that the toggle in _ChangeBlind lands on flg.
	/// BlindAtk(true) therefore always ends blind and BlindAtk(false) always ends visible, whatever
	/// the prior state.
	/// </summary>
	public void BlindAtk( bool flg, float t = 0.5f )
	{
		IsBlind=!flg;
		_ChangeBlind(t);
	}
	
	public void ShowLight(float t = 0.5f)
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			//テールライト
			BodyList[i].mTrainBodyData.SetLight(1f,t);
		}
	}
	
	/// <summary>
	/// Unlike ShowLight, this also returns each car to its normal layers, undoing the BlindScene
	/// move made by HideInLight.
	/// </summary>
	public void ShowInLight(float t = 0.5f)
	{
		int train_mdl=LayerMask.NameToLayer("TrainMdl");
		int long_train_mdl=LayerMask.NameToLayer("LongScene");
	
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			//レイヤー
			BodyList[i].ChangeLayer(train_mdl);
			BodyList[i].ChangeLongLayer(long_train_mdl);
			//ヘッドライト
			BodyList[i].mTrainBodyData.SetInLight(1f,t);
		}
	}
	
	public void HideLight(float t = 0.5f)
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			//テールライト
			BodyList[i].mTrainBodyData.SetLight(0f,t);
		}
	}

	/// <summary>
	/// Moves every car to BlindScene while fading the interior light; ShowInLight undoes it.
	/// </summary>
	public void HideInLight(float t = 0.5f)
	{
		int train_blind=LayerMask.NameToLayer("BlindScene");
	
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			//レイヤー
			BodyList[i].ChangeLayer(train_blind);
			//ヘッドライト
			BodyList[i].mTrainBodyData.SetInLight(0f,t);
		}
	}

	//================================
	//マルーンスター
	//================================
	public void UseMaroonStar()
	{
		// Spends 10 points of MaroonStarParam. Below 10 nothing happens, and without a TrainUI
		// nothing is spent. Example: 14 points leave 4 and start the turbo for the UI's current
		// level.
		const float PARAM=10f;
		if( mBtlTrain.MaroonStarParam < PARAM )
		{
			return;
		}
		if( SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null )
		{
		    mBtlTrain.MaroonStarParam -= PARAM;
			if( mBtlTrain.MaroonStarParam < 0f )
			{
				mBtlTrain.MaroonStarParam = 0f;
			}
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.MaroonStar.UseMaroon();
			UpdateMaroonTurbo();
		}
	}
	
	/// <summary>
	/// Maps the UI's maroon level to a power target: 0 gives 1, 1 gives 1.01, 2 gives 1.02, 3 gives
	/// 1.035 and 4 gives 1.05. Levels 1 to 4 also play a sound. Any other level leaves the previous
	/// target, and the turbo then gets the curve's current value.
	/// </summary>
	public void UpdateMaroonTurbo()
	{
	    switch(SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.MaroonStar.MaroonLv)
		{
		case 0:
			mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub,1f,1f);
		    break;
		case 1:
			mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub,1.01f,1f);
			SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE( SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Maroon_Use1 );
		    break;
		case 2:
			mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub,1.02f,1f);
			SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE( SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Maroon_Use2 );
		    break;
		case 3:
			mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub,1.035f,1f);
			SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE( SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Maroon_Use3 );
		    break;
		case 4:
			mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub,1.05f,1f);
			SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE( SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Maroon_Use4 );
		    break;
		}
		
		mBtlTrain.Turbo( mBtlTrain.MaroonStarPow.Get() );
	}
	
	//================================
	//エフェクトレイヤー
	//================================
	public void ChangeEffectAll()
	{
		// Puts every car on the effect camera layers; ChangeNormal reverses this.
		int effect_cam = LayerMask.NameToLayer("EffectCam");
		int effect_cam_long = LayerMask.NameToLayer("EffectCamLong");
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].ChangeLayer(effect_cam);
			BodyList[i].ChangeLongLayer(effect_cam_long);
		}
	}
	
	//================================
	//エフェクトレイヤー
	//================================
	public void ChangeEffect( int body_index )
	{
		// A negative index means all cars; indices past the end are ignored.
		if( body_index < 0 )
		{
		    ChangeEffectAll();
			return;
		}
		
		if( body_index < BodyList.Length )
		{
			int effect_cam = LayerMask.NameToLayer("EffectCam");
			int effect_cam_long = LayerMask.NameToLayer("EffectCamLong");
			BodyList[body_index].ChangeLayer(effect_cam);
			BodyList[body_index].ChangeLongLayer(effect_cam_long);
		}
	}

	//================================
	//
	//================================
	public void ChangeNormal()
	{
		int train_mdl = LayerMask.NameToLayer("TrainMdl");
		int train_mdl_long = LayerMask.NameToLayer("LongScene");

		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].ChangeLayer(train_mdl);
			BodyList[i].ChangeLongLayer(train_mdl_long);
		}
	}

	//================================
	//
	//================================
	public void ChangeNormal(int body_index)
	{
		// Any index out of range is ignored, negatives included, unlike ChangeEffect.
		if( body_index >= 0 && body_index < BodyList.Length )
		{
			int train_mdl = LayerMask.NameToLayer("TrainMdl");
			int train_mdl_long = LayerMask.NameToLayer("LongScene");

			BodyList[body_index].ChangeLayer(train_mdl);
			BodyList[body_index].ChangeLongLayer(train_mdl_long);
		}
	}
	
	public void SetTrainCol( bool flg )
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SetTrainCol(flg);
		}
	}
	
	/// <summary>
	/// Only the top car has wipers to switch.
	/// </summary>
	public void SetWiper( bool flg )
	{
		GetTopTrainBody().SetWiper(flg);
	}
	
	public void SetRainEvent( EventChecker p )
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SetRainEvent(p);
		}
	}
	
	public void SetKatarin(float to, float t, cInter.eInter inter )
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SetKatarin(to,t,inter);
		}
	}
	
	
	//================================
	//================================
	public void EngineStart()
	{
		// Repeated calls are ignored until EngineStop clears the flag, so cars never receive
		// EngineStart twice in a row.
		if(is_engine_start)
		{
			return;
		}
		
		is_engine_start=true;
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
		    BodyList[i].EngineStart();
		}
	}
	
	bool is_engine_start=false;

	//================================
	//================================
	public void EngineStop()
	{
		// Forwards to every car even if the engine was never started.
		is_engine_start=false;
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
		    BodyList[i].EngineStop();
		}
	}

	//================================
	//================================
	public void TarbinSmoke()
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
		    BodyList[i].TarbinSmoke();
		}
	}
	
	/// <summary>
	/// Sets the turbine power on the shared state first, then starts each car's own effect. The
	/// default multiplier is 1.2.
	/// </summary>
	public void TarbinStart(float tarbine_per=1.2f)
	{
		mBtlTrain.GasTarbin(tarbine_per);
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
		    BodyList[i].TarbinStart();
		}
	}
	
	public void TarbinEnd()
	{
		mBtlTrain.TarbinStop();
	}
	
	public void StoryGN()
	{
		// Runs the lead car's sequence as a coroutine on this component, so it ends if this object
		// is deactivated or destroyed.
		StartCoroutine( GetTopTrainBody().mTrainBodyData.DekiGNProc() );
	}
	
	//================================
	//Init
	//================================
	public void Init( int train_no, bool is_train_cam )
	{
		//ボディカラー検索
		SearchBodyColor();

		// Must be set before the loop below, which picks collision layer 10 for train 0 and 28 for
		// every other train.
		TrainNo = train_no;
		
		// The museum camera is created only outside the menu, the opening and museum mode, only
		// once, and only when is_train_cam asks for it. It sits under car 0's normal camera point,
		// 3.5 down and 2 back.
		if( SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr == null && !SingletonMonoBehaviour<cGameMgr>.Instance.IsOP && !SingletonMonoBehaviour<cGameMgr>.Instance.IsMusiumMode() && mMusiumCamera == null && is_train_cam )
		{
			mMusiumCamera = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/MusiumCam",BodyList[0].NormCamPos).GetComponent<MusiumCamera>();
			mMusiumCamera.CreateMusium();
			mMusiumCamera.transform.localPosition = new Vector3(0f,-3.5f,-2f);
			mMusiumCamera.InitSet(BodyList[0]);
		}
		
		mOneOrgLength=0f;
		// Each car is linked to the car ahead (null for the lead), given sounds and measured. Its
		// length is summed, and the division after the loop gives the mean: cars of 20, 20 and 23
		// give 21.
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			if( i > 0 )
			{
				BodyList[i].InitTrainBody( this, i, BodyList[i-1] );
			}
			else
			{
				BodyList[i].InitTrainBody( this, i, null );
			}
			BodyList[i].SetSound(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BtlSE_Hurange,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BtlSE_Breake);
			BodyList[i].MathLength();
			BodyList[i].MathTrackLength();
			mOneOrgLength += BodyList[i].BodyLength;
			if( TrainNo == 0 )
			{
				BodyList[i].SetBodyColLayer(10);
			}
			else
			{
				BodyList[i].SetBodyColLayer(28);
			}
		}
		mOneOrgLength /= BodyList.Length;
		
		
		// Slots 0 to 3 are fixed points on car 0. Slot 4 is filled, and the array handed over,
		// only when a museum camera exists.
		Transform[] pos=new Transform[5];
		//Fix
		pos[0]=BodyList[0].NormCamPos;
		pos[1]=BodyList[0].BodyUpCam;
		pos[2]=BodyList[0].NormCamPos;
		pos[3]=BodyList[0].DriverCamPos;
		//Free
		if( mMusiumCamera != null )
		{
			pos[4]=mMusiumCamera.mMusiumCamera.FreeCamPos;
			mMusiumCamera.mMusiumCamera.CamPos = pos;
		}
		
		// Breake scales by Break*0.25, so a notch of 4 applies First_Breake at rate 1 and a notch
		// of 8 at rate 2.
		if( mBtlTrain.OrgInfo.Org == Define.eOrg.E233 )
		{
			BreakeCnt = 8;
			SPBreakeCnt = 9;
		}
		else
		{
			BreakeCnt = 4;
			SPBreakeCnt = 5;
		}

		SetFitPer(1f);
	}
	
	public void SetFitPer( float per=1f )
	{
		FitPer = per;
	}

	
	//================================
	//ブロック判定
	//================================
	public void BlockCheck()
	{
		// A block change is only reported when the top car is on a valid rail index, that is, zero
		// or more.
		if( GetTopTrainBody().GetTopRail() >= 0  )
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.mRailBlockMgr.ChangeBlock(Dir, SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.GetRail( GetTopTrainBody().GetTopRail() ).BlockNo , GetTopTrainBody().GetTopRail() , 1, 3 );
		}
	}
	//================================
	//Load
	//================================
	public void LoadAssetBundle()
	{
		// Collects asset names from all cars without duplicates, in first-seen order, and
		// registers them in a single call.
		List<string> asset_path = new List<string>();
		
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			List<string> path = BodyList[i].GetAssetName();
			for( int j=0 ; j<path.Count ; ++j )
			{
				if( asset_path.IndexOf( path[j] ) < 0 )
				{
					asset_path.Add( path[j] );
				}
			}
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.AddAssetBundle(asset_path);
	}

	//================================
	//テクスチャ切り替え
	//================================
	public void ChangeForTex(int no)
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].ChangeForTex(no);
		}
	}

	//================================
	//甲種から決戦仕様へ
	//================================
	public void KaisoToDuel()
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].KaisoToDuel();
		}
	}

	//================================
	//開閉処理
	//================================
	public void FrontDoor( bool is_open, float t, cInter.eInter inter )
	{
		// Only car 0 has a front door to animate.
		BodyList[0].FrontDoor(is_open,t,inter);
	}
	
	public void Sleep(bool flg)
	{
		// Tail trails are cleared before the cars change their sleep state, for both sleep and
		// wake.
		ClearTail();
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].Sleep(flg);
		}
	}

	//================================
	//
	//================================
	public Vector3 GetTop()
	{
	    return GetTopTrainBody().BodyTopPos.position;
	}
	
	//================================
	//
	//================================
	public Vector3 GetTop(Vector3 offset)
	{
	    return GetTopTrainBody().BodyTopPos.position+offset;
	}
	
	//================================
	//
	//================================
	public Transform GetTopT()
	{
	    return GetTopTrainBody().BodyTopPos;
	}
	//============================================================================
	//============================================================================
	//============================================================================
	//============================================================================
	//============================================================================
	//
	//
	//============================================================================
	public void StartUpdate ( float update_speed )
	{
		// When flag 16384 is set or setup is incomplete, the whole step is skipped. Both late
		// procs use the same guard.
		if( mBtlTrain.ChkFlg(16384ul) || !IsCreateComp )
		{
			return;
		}
		
		//================================
		//フレーム初期化
		//================================
	    if( RainHitSoundTime > 0f )
		{
			RainHitSoundTime -= update_speed;
	    }
		
		// The back suspension only bounces while the brake is released, re-armed each time its 0.3
		// countdown runs out.
		if( mBtlTrain.Break == 0 )
		{
		    BackSuspentionTime -= update_speed;
			if( BackSuspentionTime <= 0f )
			{
				SetBackSuspention();
			}
		}
		//================================
		//轍カメラのインター
		//================================
		if( !FTrack_Suspention.IsStop() )
		{
		    FTrack_Suspention.UpDate(update_speed);
		}
		if( !BTrack_Suspention.IsStop() )
		{
		    BTrack_Suspention.UpDate(update_speed);
		}
		
		//============================================================================
		//
		//============================================================================
		
		UpdateInit(update_speed);

		// Runs after UpdateInit has reset the flags and advanced the drift multipliers, and before
		// any car moves, so the cars read this pass's speed share.
		SpeedUpdate(update_speed);
		
		mBtlTrain.UpDateBtlParam(update_speed);

		for( int i=0 ; i<LideOnPlayTime.Length ; i++ )
		{
			if( LideOnPlayTime[i] > 0f )
			{
			    LideOnPlayTime[i] -= update_speed;
			}
		}
		
		// Two passes: every car runs its start step before any car runs its full update.
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			StartUpdateTrainBody(BodyList[i],update_speed);
		}
		
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			UpdateTrainBody(BodyList[i],update_speed);
		}

		// After the cars have moved, car 0's add share is written back. The brake-time snapshot
		// taken next is what the following pass's UpdateInit compares against.
		mBtlTrain.SetAddPer( BodyList[0].m_Add_Per, 0.1f );

		//差分初期化
		mBtlTrain.m_OldBreake_Frame = mBtlTrain.m_Breake_Frame;
		
		//================================
		//マルーンスター処理
		//================================
		if( TrainNo == 0 && mBtlTrain.OrgInfo.Org == Define.eOrg.H7001 )
		{
			// Only train 0 runs the maroon star update (H7001) and the GN update (Deki). The
			// maroon update receives the combined drift multiplier.
			mBtlTrain.UpdateMaroonStar(update_speed,DriftAddPer() * Drift2Per());
		}

		if( TrainNo == 0 && mBtlTrain.OrgInfo.Org == Define.eOrg.Deki )
		{
			mBtlTrain.UpdateGN(update_speed);
		}
	}
	
	//
	public void SpeedUpdate ( float update_speed )
	{
		// When the shared state asks for it, the level is rebuilt from car 0's level times 5. The
		// speed share is then recomputed before the absolute speed, which multiplies by it.
		if( mBtlTrain.IsUpDateLv() )
		{
			mBtlTrain.InitTrainLv( BodyList[0].GetBodyLv() * 5f );
			mBtlTrain.MathLv();
		}
		UpdateNowSpeedPer(update_speed);
		UpdateNowSpeed();
	}
	
	public void SpeedSave()
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SpeedSave();
		}
	}
	
	void UpDateBodyParam_NoSync( TrainBody body, float t )
	{
		body.UpDateBodyParam_NoSync(t);
	}

	//
	public void BodyUpdate_NoSync( float update_speed )
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			UpDateBodyParam_NoSync(BodyList[i],update_speed);
		}
	}

	//次フレームのコライダー判定用
	void LateUpdateTrainBody( TrainBody body, float t )
	{
		body.LateUpdateProc(t);
	}
	
	/// <summary>
	/// Runs the per-car late step used for next step's collider checks; it has the same guard as
	/// StartUpdate.
	/// </summary>
	public void LateUpdateProc ( float update_speed )
	{
		if( mBtlTrain.ChkFlg(16384ul) || !IsCreateComp )
		{
			return;
		}
		//次フレームのコライダー判定用
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			LateUpdateTrainBody(BodyList[i],update_speed);
		}
	}

	void LateUpdate_Sync_TrainBody( TrainBody body, float t )
	{
		body.LateUpdateProc_Sync(t);
	}
	
	public void LateUpdateProc_Sync ( float update_speed )
	{
		if( mBtlTrain.ChkFlg(16384ul) || !IsCreateComp )
		{
			return;
		}
		
		//次フレームのコライダー判定用
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			LateUpdate_Sync_TrainBody(BodyList[i],update_speed);
		}
	}
	
	//================================
	//状態カウンタ初期化
	//================================
	void UpdateInit(float update_speed)
	{
		// Clears a group of mBtlTrain flags before the car loop below sets flags again for this
		// pass.
		mBtlTrain.SetFlg(1073742944ul, false);
		
		mBtlTrain.m_OutRunCnt = 0;
		
		// Running cars are counted first, so GetOrgLength reflects this pass.
		ChkLastTrainNo();
		
		InitSpeedDown();
		
		//カム
		CamShake.UpDate(update_speed);

		// Dosan windows count down. While either is positive, the top car inside a dosan area
		// triggers Dosan_Jump.
		if( m_Dosan_R_Frame > 0f )
		{
		    m_Dosan_R_Frame -= update_speed;
		}
		if( m_Dosan_L_Frame > 0f )
		{
		    m_Dosan_L_Frame -= update_speed;
		}

		//================================
		//ブレーキがゆるまる
		//================================
		if( mBtlTrain.m_Breake_ReleaseFrame > 0f )
		{
		    // BreakeRelease opens this 0.6 window, and SpeedAdd may trigger the lightning full
		    // notch while it runs.
		    mBtlTrain.m_Breake_ReleaseFrame -= update_speed;
		}

		//================================
		//LV1 初期化
		//================================
		if( mBtlTrain.mLightningFullNotchTime > 0f )
		{
		    // When the lightning notch time runs out, flag 1 is cleared and the extra share fades
		    // to 0 over 2.
		    mBtlTrain.mLightningFullNotchTime -= update_speed;
			if( mBtlTrain.mLightningFullNotchTime <= 0f )
			{
				//ノッチ無効解除
				mBtlTrain.SetFlg(1ul,false);
				//LV1 加速解除
				LightningFullPer.MathChangeEnd(cInter.eInter.eAdd,0f,2f,false);
			}
		}

		// The CPU curves advance every pass, so CPUSpeedAdd and CPUBreake read eased divisors.
		CPUAddPer.UpDate(update_speed);
		CPUBreakePer.UpDate(update_speed);


		//先頭が止まった時の処理
		if( GetTopTrainBody().GetPrivateSpeedPer() <= 0f && !GetTopTrainBody().ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_STOP) && !mBtlTrain.ChkFlg(67108864ul) && TrainNo < SingletonMonoBehaviour<cGameMgr>.Instance.HumanCnt && !mBtlTrain.ChkFlg(256ul) )
		{
		    // When the top car has lost its whole speed share without being in its own stop state,
		    // a train numbered below HumanCnt reports NoRun once. Flag 256 prevents a repeat, and
		    // it also blocks SpeedAdd until InitPos clears it.
		    SingletonMonoBehaviour<cGameMgr>.Instance.NoRun();
			mBtlTrain.SetFlg(256ul, true);
		}
		
		if( mBtlTrain.CompFlg )
		{
		    // m_Comp refills by update_speed and CompFlg drops once it reaches CompPower;
		    // BreakeRelease drains it.
		    mBtlTrain.m_Comp += update_speed;
			if( mBtlTrain.m_Comp >= mBtlTrain.OrgInfo.pNotch_Info.CompPower )
			{
				mBtlTrain.CompFlg = false;
			}
		}
		
		//================================
		//滑走
		//================================
		if( BodyList != null )
		{
		    // Drift time grows only when car 0 drifts (two-wheel or one-wheel) at a frame speed
		    // above 1, is not jumping tracks, and one of its first two tracks' front wheels is on
		    // a rail whose parent joint has y beyond plus or minus 1. Growth and shrinkage both
		    // scale with speed above 1: speed 3 over 0.5 changes the frame by 1.
		    if( BodyList[0].IsDrift() && BodyList[0].GetSpeedNoTimeScale_Frame() > 1f || BodyList[0].IsOneWheelDrift() && BodyList[0].GetSpeedNoTimeScale_Frame() > 1f )
			{
				is_drift=false;
				if( !BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_JMP_F_TRACK, TrainBody.eTrailBtlFlg.eTBF_JMP_B_TRACK) )
				{
					if( BodyList[0].pTrack(0).FrontWheel.NowRail.Parent.JointDir.y > 1 || BodyList[0].pTrack(0).FrontWheel.NowRail.Parent.JointDir.y < -1 )
					{
						is_drift=true;
					}
					else
					{
						if( BodyList[0].m_Track.Length > 1 )
						{
							if( BodyList[0].pTrack(1).FrontWheel.NowRail.Parent.JointDir.y > 1f || BodyList[0].pTrack(1).FrontWheel.NowRail.Parent.JointDir.y < -1f )
							{
								is_drift=true;
							}
						}
					}	
				}
				
				if( is_drift )
				{
				    // The matching drift multiplier is re-armed every pass with the updated frame,
				    // so longer drifts ramp over longer times, up to the caps in SetDrift and
				    // SetOneDrift.
				    m_DriftAddFrame += update_speed * (BodyList[0].GetSpeedNoTimeScale_Frame()-1f);
				
					if( BodyList[0].IsDrift() )
					{
					    SetDrift(1f);
					}
					else if( BodyList[0].IsOneWheelDrift() )
					{
					    SetOneDrift(1f);
					}
				}
				else
				{
					// The frame may dip slightly below 0 here; the drift setters clamp it back up
					// to 0.1.
					if( m_DriftAddFrame > 0f )
					{
						m_DriftAddFrame -= update_speed * (BodyList[0].GetSpeedNoTimeScale_Frame()-1f);
					}
				}
			}
			else
			{
				if( m_DriftAddFrame > 0f )
				{
					m_DriftAddFrame -= update_speed * (BodyList[0].GetSpeedNoTimeScale_Frame()-1f);
				}
			}
			
			m_DriftAddPer.UpDate(update_speed);
			m_Drift2Per.UpDate(update_speed);
			
			// This pass's derail threshold is the base OutParam scaled by both drift multipliers.
			NowOutRun = mBtlTrain.OrgInfo.pNotch_Info.OutParam * DriftAddPer() * Drift2Per();
		}
		
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			// Per-pass car flags are cleared here, and the code below sets them again from the
			// shared state.
			BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BOOST, TrainBody.eTrailBtlFlg.eTBF_FIRE_BREAKE, TrainBody.eTrailBtlFlg.eTBF_CLASH, false);
			BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_TRACK_CAUTION, false);

			//前の車両が止まったら後続も止める
			for( int j=i+1 ; j<BodyList.Length ; ++j )
			{
				// For car i, the first car behind it that qualifies inherits its stop. A
				// crash-stopped car crash-stops the next car that is not yet crash-stopped. A car
				// at half its speed share or less stops the next car not yet marked as having a
				// stopped car ahead. Only one car is affected per i, and nothing propagates while
				// the top car is in its stop state.
				if( !GetTopTrainBody().ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_STOP) )
				{
					if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_STOP) && !BodyList[j].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_STOP) )
					{
						BodyList[j].ClashStop();
						break;
					}
					if( BodyList[i].GetPrivateSpeedPer() <= 0.5f && !BodyList[j].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBG_FRONT_TRAIN_NO_RUN) )
					{
						BodyList[j].ToStop_PrivateSpeed(true);
						BodyList[j].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBG_FRONT_TRAIN_NO_RUN, true);
						break;
					}
				}
			}

			// While the CPU process has flag 1, no car can derail and a running crash flight is
			// cancelled.
			if( mBtlTrain.m_CPUProc.ChkFlg(1) )
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_NO_OUTRUN, true);

				//徐行中はクラッシュ中でも脱線しない
				if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY) )
				{
					BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY, false);
				}
			}
			else
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_NO_OUTRUN, false);
			}

			// Shared flags are mirrored onto every car: boost, wheel spin, one-drift block, stop,
			// fire brake (mask 6, as BreakeSP sets) and clash.
			if( mBtlTrain.ChkFlg(8193ul) )
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BOOST, true);
			}

			//空転検知
			if( mBtlTrain.ChkFlg(32768ul) )
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_KUTEN, true);
			}
			
			if( mBtlTrain.ChkFlg(2097152ul) )
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_ONE_DRIFT_FALSE, true);
			}
			
			if( mBtlTrain.ChkFlg(65536ul) )
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_STOP, true);
			}
			
			if( mBtlTrain.ChkFlg(6ul) )
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_FIRE_BREAKE, true);
			}
			
			if( mBtlTrain.ChkFlg(16ul) )
			{
				BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH, true);
			}
			
			// SetDrift2 sets this flag and it is cleared after the loop, so every car gets its
			// back-drift call exactly once.
			if( mBtlTrain.ChkFlg(1048576ul) )
			{
				BodyList[i].SetDrift2(1f);
			}

			//脱線検知
			if( BodyList[i].IsOutRun() )
			{
				// A derailing car that is already drifting goes into crash flight, and cars other
				// than car 0 also lose their own speed. Every derailing car adds to the out-run
				// count. The top car raises flag 32; other cars raise flag 64 only while above a
				// full speed share. Speed and SpeedAdd then subtract per flag.
				if( !BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY) )
			    {
					if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) )
			    	{
						BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY,true);
						if( i > 0 )
						{
							BodyList[i].ToStop_PrivateSpeed(false);
						}
			    	}
			    }
				mBtlTrain.AddOutRunCnt();
				if( i == GetTopBody() )
				{
					mBtlTrain.SetFlg(32ul, true);
				}
				else
				{
					if( BodyList[i].GetPrivateSpeedPer() > 1f )
					{
						mBtlTrain.SetFlg(64ul, true);
					}
				}
			}

			if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BRIDGE) )
			{
				// Bridge state is only taken from the top car, as flag 1024.
				if( i == GetTopBody() )
				{
				    mBtlTrain.SetFlg(1024ul, true);
				}
			}
			
			
			//砂山
			if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_AREA) )
			{
			    // Only the top car can trigger the dosan jump, and only while a window is open.
			    // Outside an area, a car's enabled state is dropped once both windows have closed.
			    if( i == GetTopBody() && ( m_Dosan_R_Frame > 0f || m_Dosan_L_Frame > 0f ) )
				{
					Dosan_Jump();
				}
			}
			else
			{
				if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_ENABLE) )
				{
					if( m_Dosan_R_Frame <= 0f && m_Dosan_L_Frame <= 0f )
					{
						BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_ENABLE, false);
					}
				}
			}
			
			// A flying car keeps flying (Clash_Fly with 10 and 5) while its speed share is above
			// 0.75. Below that, the flight flag is dropped.
			if( BodyList[i].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY) )
			{
				if( BodyList[i].GetPrivateSpeedPer() > 0.75f )
				{
					BodyList[i].Clash_Fly(10f,5f);
				}
				else
				{
					BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY, false);
				}
			}
		}

		// Clash flag 16 lasts one pass: it has been mirrored onto the cars above and is cleared
		// now.
		if( mBtlTrain.ChkFlg(16ul) )
		{
			mBtlTrain.SetFlg(16ul, false);
		}
		//滑走ショートカットリセット
		if( mBtlTrain.ChkFlg(1048576ul) )
		{
			mBtlTrain.SetFlg(1048576ul, false);
		}
		
		// Braking that did not advance since the last frame's snapshot resets the brake time, so the
		// next brake starts again in the First_Breake phase. Only the first slice of a frame checks,
		// as the brake key adds its time once a frame.
		if( SingletonMonoBehaviour<cGameMgr>.Instance.RateCnt == 0 && mBtlTrain.m_Breake_Frame == mBtlTrain.m_OldBreake_Frame )
		{
		    mBtlTrain.m_Breake_Frame = 0f;
		}
	}
	
	//
	void StartUpdateTrainBody( TrainBody body, float t )
	{
		// Inactive cars are skipped in both update passes.
		if( !body.isActiveAndEnabled )
		{
		    return;
		}
	
		body.StartTrainBodyUpdate(t);
	}
	
	//
	void UpdateTrainBody( TrainBody body, float t )
	{
		if( !body.isActiveAndEnabled )
		{
		    return;
		}
	
		// Cars marked NoBody, such as the ones To920 hides, and cars with no speed share left are
		// not updated.
		if( body.NoBody || body.GetPrivateSpeedPer() <= 0f )
		{
			return;
		}
		
		// Each car gets the shared add value and the formation's speed share. Car 0's resulting
		// m_Add then replaces the shared value, so later cars in the same pass use the lead's
		// result.
		body.SetSpeed( mBtlTrain.GetAdd(), NowSpeedPer() , t );
		if( body.m_OrgNo == 0 )
		{
			mBtlTrain.SetAdd( body.m_Add, 0f );
		}
		
		body.TrainBodyUpdate(t);
		
		for( int i=0 ; i<2 ; ++i )
		{
		    m_OldTrainBtlFlg.Set(i,body.m_TrainBtlFlg.GetFlg(i));
		}
		
		body.OutRunProc(t);
	}
	
	//============================================================================
	//全体スピード
	//============================================================================
	cInter CPUAddPer=new cInter();
	/// <summary>
	/// Divisors for CPU acceleration and braking, eased toward targets chosen by distance.
	/// </summary>
	cInter CPUBreakePer=new cInter();
	
	//================================
	//現在スピード
	//================================
	void UpdateNowSpeedPer(float update_speed)
	{
		//============================================================
		//現スピード計算
		//============================================================
		lv_per=mBtlTrain.GetTrainLv();
		// lv_mul gathers situational factors. A positive train level counts as uphill, where
		// one-wheel running costs 10 percent and rain applies RainHill. Downhill, one-wheel
		// running gains 3 percent and rain applies RainDown.
		float lv_mul = 1f;
		if( lv_per > 0f )
		{
			//坂道
			lv = lv_per* mBtlTrain.OrgInfo.GetUpHill();
			if( BodyList[0].IsOneWheelDrift() )//片輪走行
			{
				lv_mul *= 0.9f;
			}
			
			if(BodyList[0].mTrainBodyData.RainRate > 0f )
			{
				lv_mul *= mBtlTrain.OrgInfo.pNotch_Info.RainHill;
			}
		}
		else
		{
			lv = lv_per*mBtlTrain.OrgInfo.GetDownHill();
			if( BodyList[0].IsOneWheelDrift() )//片輪走行
			{
				lv_mul *= 1.03f;
			}
			
			if(BodyList[0].mTrainBodyData.RainRate > 0f )
			{
				lv_mul *= mBtlTrain.OrgInfo.pNotch_Info.RainDown;
			}
		}
		
		// The level becomes a share: level 10 with hill factor 1, NotchPer 1 and no other factor
		// gives 0.9, or 0.81 on one wheel. Level -10 downhill gives 1.1.
		lv_per = (1f - lv*0.01f) * mBtlTrain.NotchPer * lv_mul;
		
		// The speed share is the product of the add share, speed-up and clash curves, both drift
		// multipliers and NotchPer. Lightning and one-wheel shares are added below.
		now_speed_per = mBtlTrain.GetAddPer() * mBtlTrain.m_SpeedUpFrame.Get() * mBtlTrain.m_ClashDownFrame.Get() *  DriftAddPer() * Drift2Per() * mBtlTrain.NotchPer;

		if( mBtlTrain.ChkFlg(1ul) )
		{
			// While flag 1 is set, the lightning share is pulled toward (add -
			// LightningFullNotch_Speed)*0.1, capped at LightningFullNotch_Per and scaled by
			// NotchPer. For example, add 120 against 100 gives 2, or the cap if that is lower. At
			// or below that speed the target is left as it is.
			spd_sub = ( mBtlTrain.m_TrainOrg_Add - mBtlTrain.OrgInfo.pNotch_Info.LightningFullNotch_Speed ) * 0.1f;
			if( spd_sub > 0f)
			{
				if( spd_sub > mBtlTrain.OrgInfo.pNotch_Info.LightningFullNotch_Per )
				{
					spd_sub = mBtlTrain.OrgInfo.pNotch_Info.LightningFullNotch_Per;
				}
				
				spd_sub *= mBtlTrain.NotchPer;
				LightningFullPer.MathChangeEnd(cInter.eInter.eSub,spd_sub,0.1f,false);
			}
		}
		
		// Once flag 1 clears, the share keeps advancing and being added until its fade-out curve
		// stops.
		if( mBtlTrain.ChkFlg(1ul) || !LightningFullPer.IsStop() )
		{
		    LightningFullPer.UpDate(update_speed);
		    now_speed_per+=LightningFullPer.Get();
		}

		//================================
		//片輪走行
		//================================
		if( mBtlTrain.OrgInfo.pNotch_Info.IsOneWheelPow )
		{
			// With one-wheel power enabled, running on one wheel ramps the share toward
			// OneWheelPow over OneWheelTime. Otherwise, or during a track jump, it decays to 0
			// over OneWheelAfterTime.
			if( !BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_JMP_F_TRACK, TrainBody.eTrailBtlFlg.eTBF_JMP_B_TRACK) )
			{
				if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_WHEEL) || BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_L_WHEEL) )
				{
					OneWheelPer.MathChangeEnd(cInter.eInter.eAdd,mBtlTrain.OrgInfo.pNotch_Info.OneWheelPow,mBtlTrain.OrgInfo.pNotch_Info.OneWheelTime,false);
				}
				else
				{
					OneWheelPer.MathChangeEnd(cInter.eInter.eAdd,0f,mBtlTrain.OrgInfo.pNotch_Info.OneWheelAfterTime,false);
				}
			}
			else
			{
				OneWheelPer.MathChangeEnd(cInter.eInter.eAdd,0f,mBtlTrain.OrgInfo.pNotch_Info.OneWheelAfterTime,false);
			}
			
			if( !OneWheelPer.IsStop() )
			{
			    OneWheelPer.UpDate(update_speed);
			    now_speed_per+=OneWheelPer.Get();
			}
		}
	}
	
	//================================
	//================================
	public float NowSpeedPer()
	{
		return now_speed_per;
	}
	
	//================================
	//================================
	public void UpdateNowSpeed()
	{
		// Absolute speed is the shared add times the speed share times the level share. It uses
		// whichever shares the last UpdateNowSpeedPer left, and Breake calls it again after
		// changing add.
		now_speed = mBtlTrain.GetAdd() * NowSpeedPer() * lv_per ;
	}
	
	//================================
	//================================
	public float GetSpeed()
	{
		return now_speed;
	}
	
	public float GetNowLv()
	{
		return lv_per;
	}
	
	/// <summary>
	/// SpeedAdd computes this value and compares it with the per-notch Tlk table when picking a
	/// notch.
	/// </summary>
	public float Tlk=0f;
	//ノッチ最大スピード
	public float NotchMaxSpeed;
	//ノッチ加速率
	public float NotchPer=0f;
	//前回のスピード
	float OldAdd;
	public float NowOutRun;
	//現在のスピード
	float now_speed=0f;
	//現在のスピード率
	float now_speed_per=0f;
	//Lvのスピード率
	float lv_per=0f;
	//Lv影響
	float lv=0f;
	float spd_sub=0f;
	public float SpeedDownParam=0f;
	//ブレーキ量
	float breake_add=0;
	bool is_drift=false;
	
	void ChkLastTrainNo()
	{
		// Counts running cars from the front and stops at the first one with no speed share.
		// Shares 1, 0.8, 0, 1 give 1. If the lead car has stopped, the result stays 0.
		mLastTrain = 0;
		
		for( int i=0; i<BodyList.Length ; ++i )
		{
			if(BodyList[i].GetPrivateSpeedPer() <= 0 )
			{
				break;
			}
			
			mLastTrain = i;
		}
	}

	public void ClearTail()
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			if( BodyList[i].mTrainBodyData != null )
			{
				for( int j=0 ; j<BodyList[i].mTrainBodyData.TailLight.Length ; ++j )
				{
					BodyList[i].mTrainBodyData.TailLight[j].Clear();
				}
				for( int j=0 ; j<BodyList[i].mTrainBodyData.TailLightLocal.Length ; ++j )
				{
					BodyList[i].mTrainBodyData.TailLightLocal[j].ClearMesh();
				}
			}
		}
	}
	
	/// <summary>
	/// Scratch rail position that Awake creates, the rail-change methods reuse and Remove sets to
	/// null.
	/// </summary>
	RailPos to_rail_pos;
	
	//================================
	//================================
	public void InitPos()
	{
		// Add is reset unless cGameMgr flag 2 is set. The no-run, derail and bridge flags (256,
		// 32, 64, 1024) and the drift multipliers are cleared so a restart begins fresh.
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.FlgChk(2u) )
		{
			mBtlTrain.InitAdd();
		}
		mBtlTrain.SetFlg(256ul, false);
		mBtlTrain.SetFlg(32ul, false);
		mBtlTrain.SetFlg(64ul, false);
		mBtlTrain.SetFlg(1024ul, false);
		
		InitDriftParam();
		
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].InitRailBank();
		}
		
		// If the built position has no rail, placement stops with an error and no car is moved.
		RailPos pos = new RailPos(SetTopRail,SetRailPos);
		
		if(pos.r==null)
		{
			Debug.LogError("RailPos Err!!");
			return;
		}
		
		if( IsBlockCheker )
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.ResetRailMgrPos(pos.r.Parent.RailIndex);
		}
		
		// Placement is chained from car 0. Each following car starts behind the previous car's
		// rear-track front wheel, or the wheel before it when one is linked. The gap is the
		// previous car's BW_BJ plus the current car's FW_FJ, against Dir: 3 and 2.5 with Dir 1
		// give -5.5.
		BodyList[0].InitRailPos( pos ,0f,null,null);
		for( int i=1 ; i<BodyList.Length ; ++i )
		{
			float dif=BodyList[i-1].BW_BJ + BodyList[i].FW_FJ;
		    if( BodyList[i-1].m_Track[1].FrontWheel.PrevWheel != null )
		    {
				pos = BodyList[i-1].m_Track[1].FrontWheel.PrevWheel.GetRailPos(-dif*Dir);
			}
			else
		    {
				pos = BodyList[i-1].m_Track[1].FrontWheel.GetRailPos(-dif*Dir);
			}
			BodyList[i].InitRailPos( pos ,
										BodyList[i].FW_FJ
										,
										BodyList[i-1].pTrack(1).JointPos
										,
										BodyList[i-1].DriftTrack.JointPos
									);
		}
		
		// Tail trails are cleared after every car has been moved.
		ClearTail();
		
		// With block checking on, the block manager gets the new top rail and the light camera's
		// flash wait is reset.
		if( IsBlockCheker )
		{
			BlockCheck();
			SingletonMonoBehaviour<cGameMgr>.Instance.LightCam.InitFlashObjectWaitTime();
		}
	}
	
	public bool IsBack()
	{
		return mBtlTrain.ChkFlg(4194304ul);
	}
	
	//================================
	//================================
	public void SetActiveTrackSound( bool flg, bool is_top_track_only )
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SetActiveTrackSound(flg,is_top_track_only);
			BodyList[i].mTrainBodyData.ChangeCam();
		}
	}
	
	//================================
	//================================
	public void SetUpTrackSound()
	{
		// Mutes track sound on every car, then enables only car 0's top track; the cameras are
		// refreshed afterwards.
		SetActiveTrackSound( false,false );
		BodyList[0].SetActiveTrackSound( true,true );
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].mTrainBodyData.ChangeCam();
		}
	}
	
	//================================
	//プレイヤー操作系
	//================================
	//テコ、アクセル制御
	//================================
	public void Speed( float update_speed )
	{
		// Outside manual control the notch is zeroed, and SpeedAdd picks it again. The step then
		// applies decay, then derail penalties scaled by MgrUpdate_FPS. The derail penalty cannot
		// pull add below OutRun_Speed when add started at or above it, and a negative speed resets
		// add to 0.
		if( mBtlTrain.m_Controll != BtlTrain.eControll.eMT )
		{
			mBtlTrain.Notch = 0;
		}
		
		//スピードダウン
		if( GetSpeed() > 0f )
		{
			mBtlTrain.SumAdd( -SpeedDownParam*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f);
		}
		
		// OldAdd is taken after the decay and before the derail penalties, so the OutRun_Speed
		// floor only catches the drop caused by derailing.
		OldAdd = mBtlTrain.m_TrainOrg_Add;

		//脱線判定
		if( mBtlTrain.ChkFlg(32ul) )
		{
			//脱線
			mBtlTrain.SumAdd(-mBtlTrain.OrgInfo.pNotch_Info.OutRun_Top*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f);
		}
		
		if( mBtlTrain.ChkFlg(64ul) )
		{
			mBtlTrain.SumAdd(-mBtlTrain.OrgInfo.pNotch_Info.OutRun_Other*mBtlTrain.m_OutRunCnt*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f);
		}

		if( mBtlTrain.ChkFlg(96ul) && OldAdd >= mBtlTrain.OrgInfo.pNotch_Info.OutRun_Speed && GetSpeed() < mBtlTrain.OrgInfo.pNotch_Info.OutRun_Speed )
		{
			mBtlTrain.SetAdd(mBtlTrain.OrgInfo.pNotch_Info.OutRun_Speed,0f);
		}

		if( GetSpeed() < 0f )
		{
			mBtlTrain.SetAdd(0f,0f);
		}
	}

	//曲線カウンタリセット
	public void InitInput()
	{
		// -1 marks that no maximum has been computed yet; SpeedAdd sets it.
		NormMaxSpeed = -1f;
	}
	
	//現在線路での最高速度計算用
	public float NormMaxSpeed = 0f;
	

	//================================
	//加速
	//================================
	public void SpeedAdd( float update_speed )
	{
		// Accelerating releases the brake. Nothing more happens while flag 256 is set or car 0 is
		// in a dosan, jump, crash-flight or level-jump state.
		mBtlTrain.Break = 0;
		
		if( mBtlTrain.ChkFlg(256ul) )
		{
			return;
		}

		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_ENABLE, TrainBody.eTrailBtlFlg.eTBF_DOSAN_SKY, TrainBody.eTrailBtlFlg.eTBF_DOSAN_BOUND_F) )
		{
		    return;
		}
		
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY, TrainBody.eTrailBtlFlg.eTBF_HI_JUMP, TrainBody.eTrailBtlFlg.eTBF_HI_JUMP_NOW) )
		{
		    return;
		}
		
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_LV_JUMP) )
		{
		    return;
		}

		//ノッチ選択
		if( mBtlTrain.m_Controll == BtlTrain.eControll.eAT || mBtlTrain.m_Controll == BtlTrain.eControll.eCONT_CPU )
		{
			// Automatic notch choice: Tlk falls as speed rises. The notch steps up once when the
			// next notch's table value exceeds Tlk, and steps down once, never below 1, when the
			// current value is under it. Each call therefore moves at most one step each way.
			Tlk = mBtlTrain.OrgInfo.pNotch_Info.Weight - GetSpeed() * mBtlTrain.OrgInfo.GetNoneTlk();
			
			if( mBtlTrain.Notch < mBtlTrain.OrgInfo.Notch_Cnt )
			{
				if(mBtlTrain.OrgInfo.Tlk(mBtlTrain.Notch+1) > Tlk )
				{
					mBtlTrain.Notch++;
				}
			}
			if( mBtlTrain.Notch > 1 )
			{
			    if(mBtlTrain.OrgInfo.Tlk(mBtlTrain.Notch) < Tlk )
				{
				    mBtlTrain.Notch--;
				}
			}
		}

		//================================
		//加速
		//================================
		//普通の地形速度
		NormMaxSpeed = mBtlTrain.OrgInfo.GetFullSpeed( mBtlTrain.Notch );
		
		//ターボを考慮する
		NotchMaxSpeed = NormMaxSpeed * mBtlTrain.m_GasTarbinPower;
		
		// Below the turbo-scaled maximum, the push shrinks linearly as add nears it: add 60
		// against 100 gives NotchPer 0.4, and at 100 it stops. Rain scales it by RainAdd, and no
		// push is applied while car 0 is crashing or in crash flight.
		if( mBtlTrain.m_TrainOrg_Add < NotchMaxSpeed )
		{
			if( !BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH, TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY)  )
			{
				NotchPer = 1f - mBtlTrain.m_TrainOrg_Add / NotchMaxSpeed;
			
				if(BodyList[0].mTrainBodyData.RainRate > 0f )
				{
					NotchPer *= mBtlTrain.OrgInfo.pNotch_Info.RainAdd;
				}
			
				mBtlTrain.SumAdd( mBtlTrain.OrgInfo.GetAddBest() * NotchPer * mBtlTrain.OrgInfo.GetAdd(mBtlTrain.Notch) * mBtlTrain.m_GasTarbinPower * mBtlTrain.NotchPer  * SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f);
				
				// Accelerating within the 0.6 window after a brake release, above
				// LightningFullNotch_Speed and without flag 1, triggers the lightning full notch:
				// flag 1 on, timer started, window closed and sound played.
				if( mBtlTrain.m_Breake_ReleaseFrame > 0f )
				{
					if( !mBtlTrain.ChkFlg(1ul) )
					{
						if( mBtlTrain.m_TrainOrg_Add > mBtlTrain.OrgInfo.pNotch_Info.LightningFullNotch_Speed )
						{
							mBtlTrain.mLightningFullNotchTime = mBtlTrain.OrgInfo.pNotch_Info.LightningFullNotch_Frame;
							
							//ノッチ無効
							mBtlTrain.SetFlg(1ul, true);
							
							mBtlTrain.m_Breake_ReleaseFrame = 0f;
							PlayLightningFullNotch();
						}
					}
				}
			}
		}
		
		OldAdd = mBtlTrain.m_TrainOrg_Add;

		//脱線判定
		if( mBtlTrain.ChkFlg(32ul) )
		{
			//脱線
			mBtlTrain.SumAdd(-mBtlTrain.OrgInfo.pNotch_Info.OutRun_Top*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f);
		}
		
		if( mBtlTrain.ChkFlg(64ul) )
		{
			mBtlTrain.SumAdd(-mBtlTrain.OrgInfo.pNotch_Info.OutRun_Other*mBtlTrain.m_OutRunCnt*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f);
		}

		// As in Speed, derail penalties may not pull add from OutRun_Speed or above to below it.
		if( OldAdd >= mBtlTrain.OrgInfo.pNotch_Info.OutRun_Speed && mBtlTrain.m_TrainOrg_Add < mBtlTrain.OrgInfo.pNotch_Info.OutRun_Speed )
		{
			mBtlTrain.SetAdd(mBtlTrain.OrgInfo.pNotch_Info.OutRun_Speed,0f);
		}
	}

	//================================
	//通常ブレーキ
	//================================
	public void Breake(float update_speed, float min=0f)
	{
		// The same dosan, jump and crash-flight states that block SpeedAdd also block braking.
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_ENABLE, TrainBody.eTrailBtlFlg.eTBF_DOSAN_SKY, TrainBody.eTrailBtlFlg.eTBF_DOSAN_BOUND_F) )
		{
		    return;
		}
		
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY, TrainBody.eTrailBtlFlg.eTBF_HI_JUMP, TrainBody.eTrailBtlFlg.eTBF_HI_JUMP_NOW) )
		{
		    return;
		}
		
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_LV_JUMP) )
		{
		    return;
		}
	
		mBtlTrain.Notch = 0;
		if( mBtlTrain.m_Controll == BtlTrain.eControll.eAT || mBtlTrain.m_Controll == BtlTrain.eControll.eCONT_CPU )
		{
			mBtlTrain.Break = BreakeCnt;
		}
		
		if( GetSpeed() != 0f )
		{
		    mBtlTrain.SetFlg(2ul, true);
		}

		// Brake time accumulates while braking. Below 0.5 First_Breake applies, afterwards
		// Second_Breake. With Break 4 the factor is 1, so the first phase subtracts First_Breake
		// times MgrUpdate_FPS.
		mBtlTrain.m_Breake_Frame += update_speed;
		
		if( mBtlTrain.m_Breake_Frame < 0.5f )
		{
			breake_add = -mBtlTrain.OrgInfo.pNotch_Info.First_Breake * mBtlTrain.Break * 0.25f * SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS;
		}
		else
		{
			breake_add = -mBtlTrain.OrgInfo.pNotch_Info.Second_Breake * mBtlTrain.Break * 0.25f * SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS;
		}
		
		if(BodyList[0].mTrainBodyData.RainRate > 0f )
		{
			breake_add *= mBtlTrain.OrgInfo.pNotch_Info.RainBreake;				
		}

		mBtlTrain.SumAdd( breake_add, 0f );
		
		// now_speed is refreshed so the min check compares the speed after braking.
		UpdateNowSpeed();
	
		if( GetSpeed() < min )
		{
			mBtlTrain.SetAdd( min, 0f );
		}
		
		//================================
		//
		//================================
		FrontSuspentionTime -= update_speed;
		// Every 0.3 of braking time the front suspension gets a new dip scaled by speed.
		if( FrontSuspentionTime <= 0f )
		{
			SetFrontSuspention();
		}
	}
	
	//解放ブレーキ
	public void BreakeRelease(float update_speed, bool is_sp)
	{
    	// Opens the 0.6 lightning window, relaxes both suspensions to 0 over 0.3, zeroes their
    	// timers and plays the release sound before clearing the brake flags and notch.
    	mBtlTrain.m_Breake_ReleaseFrame = 0.6f;
		FTrack_Suspention.Set(cInter.eInter.eSub,0f,0.3f);
		BTrack_Suspention.Set(cInter.eInter.eSub,0f,0.3f);
		FrontSuspentionTime = 0f;
		BackSuspentionTime = 0f;
		PlayBreakeOut();
		
		//初期化
    	mBtlTrain.SetFlg(6ul, false);
		mBtlTrain.Break = 0;
		
		// Drains m_Comp by 100 to 130, or three times that (300 to 390) for is_sp, clamped at 0.
		// Refilling starts once it falls below 3.
		if( is_sp )
		{
		    mBtlTrain.m_Comp -= (50f + UnityEngine.Random.Range(50f,80f) ) * 3f;
		}
		else
		{
		    mBtlTrain.m_Comp -= 50f + UnityEngine.Random.Range(50f,80f);
		}
		
		if( mBtlTrain.m_Comp < 0f )
		{
		    mBtlTrain.m_Comp = 0f;
		}
		if( mBtlTrain.m_Comp < 3f && !mBtlTrain.CompFlg )
		{
			mBtlTrain.CompFlg = true;
		}
	}
	
	//完全ブレーキ
	public void BreakeSP(float update_speed)
	{
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_ENABLE, TrainBody.eTrailBtlFlg.eTBF_DOSAN_SKY, TrainBody.eTrailBtlFlg.eTBF_DOSAN_BOUND_F) )
		{
		    return;
		}
		
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY, TrainBody.eTrailBtlFlg.eTBF_HI_JUMP, TrainBody.eTrailBtlFlg.eTBF_HI_JUMP_NOW) )
		{
		    return;
		}
		
		if( BodyList[0].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_LV_JUMP) )
		{
		    return;
		}
		
		mBtlTrain.Notch = 0;

		if( mBtlTrain.m_Controll == BtlTrain.eControll.eAT || mBtlTrain.m_Controll == BtlTrain.eControll.eCONT_CPU )
		{
			mBtlTrain.Break = SPBreakeCnt;
		}

		if( GetSpeed() != 0f )
		{
		    mBtlTrain.SetFlg(6ul, true);
		}

		// The full brake has no time phases: it subtracts a fixed SpBreake per step, scaled by
		// RainBreake in rain.
		breake_add = -mBtlTrain.OrgInfo.pNotch_Info.SpBreake * SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS;
		if(BodyList[0].mTrainBodyData.RainRate > 0f )
		{
			breake_add *= mBtlTrain.OrgInfo.pNotch_Info.RainBreake;			
		}

		mBtlTrain.SumAdd( breake_add, 0f );
		
		if( GetSpeed() < 0f )
		{
			mBtlTrain.SetAdd( 0f, 0f );
		}

		//================================
		//
		//================================
		FrontSuspentionTime -= update_speed;
		if( FrontSuspentionTime <= 0f )
		{
			SetFrontSuspention();
		}
	}

	//================================
	//CPU制御
	//================================
	//================================
	//加速
	//================================
	public void CPUSpeedAdd(float update_speed, float max, float len)
	{
		// Closer targets ease the divisor toward a larger value: toward 6 under 300, toward 4
		// under 400, otherwise toward 2. Each step adds GetAddBest divided by it, and add is
		// capped at the DSpeed-converted max.
		max = SingletonMonoBehaviour<cGameMgr>.Instance.DSpeed(max);
		
		if( len < 300f )
		{
		    CPUAddPer.ChangeEnd(cInter.eInter.eAddSub,6f,1f);
		}
		else if( len < 400f )
		{
			CPUAddPer.ChangeEnd(cInter.eInter.eAddSub,4f,1f);
		}
		else
		{
		    CPUAddPer.ChangeEnd(cInter.eInter.eAddSub,2f,1f);
		}
		
		mBtlTrain.SumAdd((mBtlTrain.OrgInfo.GetAddBest() / CPUAddPer.Get())*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f);
		if( mBtlTrain.m_TrainOrg_Add > max )
		{
		    mBtlTrain.SetAdd( max, 0f );
		}
	}
	
	//================================
	//減速
	//================================
	public void CPUBreake(float update_speed, float min_spd, float len)
	{
		// Same scheme for braking on First_Breake, with targets of 4 under 200, 3 under 300 and 2
		// otherwise. Add is floored at the converted min_spd.
		min_spd = SingletonMonoBehaviour<cGameMgr>.Instance.DSpeed(min_spd);
		
		if( len < 200f )
		{
		    CPUBreakePer.ChangeEnd(cInter.eInter.eAddSub,4f,1f);
			mBtlTrain.SumAdd( -(mBtlTrain.OrgInfo.pNotch_Info.First_Breake / CPUBreakePer.Get())*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f );
		}
		else if( len < 300f )
		{
			CPUBreakePer.ChangeEnd(cInter.eInter.eAddSub,3f,1f);
			mBtlTrain.SumAdd( -(mBtlTrain.OrgInfo.pNotch_Info.First_Breake / CPUBreakePer.Get())*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f );
		}
		else
		{
		    CPUBreakePer.ChangeEnd(cInter.eInter.eAddSub,2f,1f);
			mBtlTrain.SumAdd( -(mBtlTrain.OrgInfo.pNotch_Info.First_Breake / CPUBreakePer.Get())*SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate_FPS, 0f );
		}
		if( mBtlTrain.m_TrainOrg_Add < min_spd )
		{
		    mBtlTrain.SetAdd( min_spd, 0f );
		}
	}
	

	//================================
	//カメラシェイク
	//================================
	void Set_Sheake(float per)
	{
		// Re-arms the shake from its current value with amplitudes scaled by per. For per 1 it
		// moves to -0.75, 0.5, -0.25 and then 0.
		float f=CamShake.Get();
		
		CamShake.Set(0,cInter.eInter.eSub2,f,-0.75f*per,2f);
		CamShake.Set(1,cInter.eInter.eAddSub,0.5f*per,2f);
		CamShake.Set(2,cInter.eInter.eAddSub,-0.25f*per,2f);
		CamShake.Set(3,cInter.eInter.eAddSub,0f,2f);
		CamShake.SetLoop(false);
		CamShake.ReStart();
	}
	
	//================================
	//ドサン
	//================================
	float m_Dosan_R_Frame=0;
	/// <summary>
	/// Dosan windows. Dosan_R and Dosan_L open one for 180, and Dosan sets both to f.
	/// </summary>
	float m_Dosan_L_Frame=0;
	
	bool Dosan_R()
	{
		m_Dosan_R_Frame=180f;
		return true;
	}
	
	bool Dosan_L()
	{
		m_Dosan_L_Frame=180f;
		return true;
	}
	
	void Dosan(float f)
	{
	    m_Dosan_R_Frame=f;
		m_Dosan_L_Frame=f;
	}
	
	/// <summary>
	/// Enables the dosan state on every car, which makes SpeedAdd and the brakes ignore input while
	/// car 0 holds it. The return value is always false.
	/// </summary>
	bool Dosan_Jump()
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
	    {
			BodyList[i].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DOSAN_ENABLE,true);
		}
		return false;
	}

	//================================
	//左レール移動
	//================================
	public bool ChkLeft_Rail( int train_no, float pad_y, bool no_speed=false, int drift_track=-1 )
	{
		// Left rail change for car train_no. It returns false when the car is too slow (unless
		// no_speed), already changing track or jumping. A down pad or one-wheel running turns the
		// input into a one-wheel drift instead. Single-track formations drift within their track.
		// Otherwise a track index, 0 or 1, is chosen, and if that rail fits, the car moves and an
		// adjacent car follows through SetTrainDrift.
		if( !no_speed && IsSpeedMin(train_no) )
		{
		    return false;
		}

		if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CNG_F_TRACK, TrainBody.eTrailBtlFlg.eTBF_CNG_B_TRACK) )
		{
		    return false;
		}

		if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_JMP_F_TRACK, TrainBody.eTrailBtlFlg.eTBF_JMP_B_TRACK) )
		{
		    return false;
		}
		
		//片輪走行中は左右移動無効
		if( BodyList[train_no].IsOneWheelDrift() || pad_y < 0f )
		{
		    OneWheelDrift_L(train_no,no_speed);
			return false;
		}
		
		//１主線なら
		if( IsOneTrack() )
		{

			// On one track, a car already drifting left either moves to the rail on its left if
			// one fits or keeps drifting. Any other drift state keeps drifting. A fresh input
			// starts a left drift, or a reverse drift for Deki with an up pad.
			if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_L) )
			{
			    if( BodyList[train_no].ChkLeft_Rail(0) )
				{
					to_rail_pos.Copy(BodyList[train_no].ToDriftRailLine);
			    	BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_L,true);
			    	BodyList[train_no].ToDriftRailLine.Copy(to_rail_pos);
					
					BodyList[train_no].SetToRail(0,-1,true,mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
			    }
				else
				{
					BodyList[train_no].OneTrackDrift(0,mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
				}
			}
			else if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R) )
			{
				BodyList[train_no].OneTrackDrift(0,mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
			}
			else
			{
				if( mBtlTrain.OrgInfo.Org == Define.eOrg.Deki && pad_y > 0f )
				{
					BodyList[train_no].RevDrift(-1, mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
				}
				else
				{
				    BodyList[train_no].OneTrackDrift(-1, mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
				}
			}

			return true;
		}

		// Track choice: drifting with BL_MOVE picks 1 when reversing and 0 going forward; drifting
		// with L_MOVE picks 0 reversing and 1 forward. Otherwise an up pad picks 1, a drift_track
		// of 0 or 1 overrides it, and reversing flips the result.
		int cnt=0;
		
		//滑走中移動中だったら
		if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_L_MOVE) )
		{
			//外側のレールを選ぶ
			cnt=1;
		}
		
		if( IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BL_MOVE) )
		{
			//外側のレールを選ぶ
			cnt=1;
		}
		else if( !IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BL_MOVE) )
		{
			cnt=0;
		}
		else if( IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_L_MOVE) )
		{
			cnt=0;
		}
		else if( !IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_L_MOVE) )
		{
			cnt=1;
		}
		else
		{
			if( pad_y > 0f )
			{
				cnt=1;
			}
			
			if( drift_track >= 0 && drift_track <= 1 )
			{
				cnt = drift_track;
			}

			if( IsBack() )
			{
				if( cnt == 1 )
				{
					cnt=0;
				}
				else
				{
					cnt=1;
				}
			}
		}
	
		if( BodyList[train_no].ChkLeft_Rail(cnt) )
		{
			// The target found by ChkLeft_Rail is saved right after the check and restored just
			// before SetToRail, so SetToRail sees it as found, whatever the calls in between do.
			to_rail_pos.Copy(BodyList[train_no].ToDriftRailLine);
			bool jump_sleep=false;
			
			// The default move time is 80 percent of ChangeFrame. Top-track moves and up-pad moves
			// use the full ChangeFrame, and cars other than the top one take 75 percent of the
			// chosen value. With ChangeFrame 10 that gives 8 or 10, or 6 or 7.5 for other cars.
			float a_time = mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame*0.8f;

			// Moving the top track marks L_MOVE. If the back track was already moving left, that
			// move is marked complete and the adjacent car (behind going forward, ahead when
			// reversing) is asked to follow with a back-track conversion.
			if( cnt == GetTopTrack() )
			{
				if( train_no == GetTopBody() )
				{
					jump_sleep=true;
					if( BodyList[train_no].IsOneWheelDrift() )
					{
						BodyList[train_no].FrontMoveX(0,a_time,cInter.eInter.eFlat);
					}
				}
				
				a_time = mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame;

				BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_L_MOVE,true);
				
				if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BL_MOVE) )
				{
					BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BL_COMP_TO_END,true);
					
					if( IsBack() )
					{
						if( train_no > 0 )
						{
							SetTrainDrift(train_no-1,0,false,a_time,0f,true,1,true);
						}
					}
					else
					{
						if( train_no < BodyList.Length-1 )
						{
							SetTrainDrift(train_no+1,1,false,a_time,0f,true,-1,true);
						}
					}
				}
			}
			else
			{
				// On the other track with an up pad, the move takes full time with a jump. An
				// opposite back move already under way becomes a back drift for the top car with
				// both completion flags set; otherwise BL_MOVE starts. The adjacent car follows
				// without searching.
				if( pad_y > 0f )
				{
					jump_sleep=true;
					a_time = mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame;
					
					if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_MOVE) )
					{
						if( train_no == GetTopBody() )
						{
							SetDrift2();
						}
						BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_COMP_TO_END, TrainBody.eTrailBtlFlg.eTBF_BL_COMP_TO_END,true);
					}
					else
					{
						BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BL_MOVE, TrainBody.eTrailBtlFlg.eTBF_BR_COMP_TO_END,true);
					}
				
					if( IsBack() )
					{
						if( train_no > 0 )
						{
							SetTrainDrift(train_no-1,1,false,a_time,0f,false,1,true);
						}
					}
					else
					{
						if( train_no < BodyList.Length-1 )
						{
							SetTrainDrift(train_no+1,0,false,a_time,0f,false,-1,true);
						}
					}
				}
				else
				{
					// Without an up pad, an opposite back move becomes a back drift and keeps the
					// adjacent car from searching for another rail.
					bool is_search=true;
					if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_MOVE) )
					{
						is_search=false;
						 
						if( train_no == GetTopBody() )
						{
							SetDrift2();
						}
						BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_COMP_TO_END, TrainBody.eTrailBtlFlg.eTBF_BL_COMP_TO_END,true);
					}
					
					if( IsBack() )
					{
						if( train_no > 0 )
						{
							SetTrainDrift(train_no-1,1,false,a_time,0f,is_search,1,true);
						}
					}
					else
					{
						if( train_no < BodyList.Length-1 )
						{
							SetTrainDrift(train_no+1,0,false,a_time,0f,is_search,-1,true);
						}
					}
				}
			}
			
			if( train_no != GetTopBody() )
			{
				a_time *= 0.75f;
			}
			
			//置き換え
			BodyList[train_no].ToDriftRailLine.Copy(to_rail_pos);
			BodyList[train_no].SetToRail( cnt, -1 , jump_sleep , a_time , mBtlTrain.OrgInfo.pNotch_Info.Jump );
			
			return true;
		}
		
		return false;
	}
	
	//================================
	//右レール移動
	//================================
	public bool ChkRight_Rail( int train_no, float pad_y, bool no_speed=false, int drift_track=-1 )
	{
		// Mirror of ChkLeft_Rail, with right-side flags, the car moving with direction 1 and the
		// adjacent cars' directions inverted.
		if( !no_speed && IsSpeedMin(train_no) )
		{
		    return false;
		}
		
		if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CNG_F_TRACK, TrainBody.eTrailBtlFlg.eTBF_CNG_B_TRACK) )
		{
		    return false;
		}
		
		if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_JMP_F_TRACK, TrainBody.eTrailBtlFlg.eTBF_JMP_B_TRACK) )
		{
		    return false;
		}
		
		//片輪走行中は左右移動無効
		if( BodyList[train_no].IsOneWheelDrift() || pad_y < 0f )
		{
		    OneWheelDrift_R(train_no,no_speed);
			return false;
		}
		
		//１主線なら
		if( IsOneTrack() )
		{
			if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R) )
			{
			    if( BodyList[train_no].ChkRight_Rail(0) )
				{
					to_rail_pos.Copy(BodyList[train_no].ToDriftRailLine);
			    	BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R,true);
			    	BodyList[train_no].ToDriftRailLine.Copy(to_rail_pos);
					
					BodyList[train_no].SetToRail(0,1,true,mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
			    }
				else
				{
					BodyList[train_no].OneTrackDrift(0,mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
				}
			}
			else if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R) )
			{
				BodyList[train_no].OneTrackDrift(0,mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
			}
			else
			{
				if( mBtlTrain.OrgInfo.Org == Define.eOrg.Deki && pad_y > 0f )
				{
					BodyList[train_no].RevDrift(1, mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
				}
				else
				{
				    BodyList[train_no].OneTrackDrift(1, mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame,mBtlTrain.OrgInfo.pNotch_Info.Jump);
				}
			}
			
			return true;
		}
		
		// Same track choice as the left case, read from the R_MOVE and BR_MOVE flags.
		int cnt=0;
		
		//滑走中移動中だったら
		if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_MOVE) )
		{
			//外側のレールを選ぶ
			cnt=1;
		}
		
		if( IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_MOVE) )
		{
			//外側のレールを選ぶ
			cnt=1;
		}
		else if( !IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_MOVE) )
		{
			cnt=0;
		}
		else if( IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_MOVE) )
		{
			cnt=0;
		}
		else if( !IsBack() && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_MOVE) )
		{
			cnt=1;
		}
		else
		{
			if( pad_y > 0f )
			{
				cnt=1;
			}
			
			if( drift_track >= 0 && drift_track <= 1 )
			{
				cnt = drift_track;
			}

			if( IsBack() )
			{
				if( cnt == 1 )
				{
					cnt=0;
				}
				else
				{
					cnt=1;
				}
			}
		}
		
		if( BodyList[train_no].ChkRight_Rail(cnt) )
		{
			// The saved target is restored before SetToRail, as in ChkLeft_Rail.
			to_rail_pos.Copy(BodyList[train_no].ToDriftRailLine);
			bool jump_sleep=false;
			
			float a_time = mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame*0.8f;
			if( cnt == GetTopTrack() )
			{
				if( train_no == GetTopBody() )
				{
					jump_sleep=true;
					if( BodyList[train_no].IsOneWheelDrift() )
					{
						BodyList[train_no].FrontMoveX(0,a_time,cInter.eInter.eFlat);
					}
				}
				
				a_time = mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame;

				BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_MOVE,true);
				
				if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_MOVE) )
				{
					BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_COMP_TO_END,true);
					
					if( IsBack() )
					{
						if( train_no > 0 )
						{
							SetTrainDrift(train_no-1,0,false,a_time,0f,true,-1,true);
						}
					}
					else
					{
						if( train_no < BodyList.Length-1 )
						{
							SetTrainDrift(train_no+1,1,false,a_time,0f,true,1,true);
						}
					}
				}
			}
			else
			{
				if( pad_y > 0f )
				{
					jump_sleep=true;
					a_time = mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame;
					
					if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BL_MOVE) )
					{
						if( train_no == GetTopBody() )
						{
							SetDrift2();
						}
						BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_COMP_TO_END, TrainBody.eTrailBtlFlg.eTBF_BL_COMP_TO_END,true);
					}
					else
					{
						BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_MOVE, TrainBody.eTrailBtlFlg.eTBF_BL_COMP_TO_END,true);
					}
					
					if( IsBack() )
					{
						if( train_no > 0 )
						{
							SetTrainDrift(train_no-1,1,false,a_time,0f,false,-1,true);
						}
					}
					else
					{
						if( train_no < BodyList.Length-1 )
						{
							SetTrainDrift(train_no+1,0,false,a_time,0f,false,1,true);
						}
					}
				}
				else
				{
					bool is_search=true;
					if( BodyList[train_no].ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BL_MOVE) )
					{
						is_search=false;
						 
						if( train_no == GetTopBody() )
						{
							SetDrift2();
						}
						BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_COMP_TO_END, TrainBody.eTrailBtlFlg.eTBF_BL_COMP_TO_END,true);
					}
				
					if( IsBack() )
					{
						if( train_no > 0 )
						{
							SetTrainDrift(train_no-1,1,false,a_time,0f,is_search,-1,true);
						}
					}
					else
					{
						if( train_no < BodyList.Length-1 )
						{
							SetTrainDrift(train_no+1,0,false,a_time,0f,is_search,1,true);
						}
					}
				}
			}
			
			if( train_no != GetTopBody() )
			{
				a_time *= 0.75f;
			}
			
			//置き換え
			BodyList[train_no].ToDriftRailLine.Copy(to_rail_pos);
			BodyList[train_no].SetToRail( cnt, 1 , jump_sleep , a_time , mBtlTrain.OrgInfo.pNotch_Info.Jump );
			
			return true;
		}
		
		return false;
	}

	//================================
	//
	//================================
	void SetDrift2()
	{
		// Starts the back-drift ramp and raises flag 1048576, so UpdateInit mirrors the back drift
		// onto every car for one pass, and plays the sound.
		SetDrift2(1f);
		mBtlTrain.SetFlg(1048576ul, true);
		PlayBackDrift();
	}
	
	//================================
	//片輪滑走
	//================================
	bool OneWheelDrift_R( int train_no, bool no_speed=false )
	{
		//停止状態では行わない
		if( IsSpeedMin(train_no) )
		{
		    return false;
		}
		
		// Past the minimum speed check, the car itself attempts the drift and its result is
		// returned.
		return BodyList[train_no].OneWheelDrift_R();
	}
	
	//================================
	//片輪滑走
	//================================
	bool OneWheelDrift_L( int train_no, bool no_speed=false )
	{
		//停止状態では行わない
		if( IsSpeedMin(train_no) )
		{
		    return false;
		}
		return BodyList[train_no].OneWheelDrift_L();
	}

	//================================
	//================================
	bool IsSpeedMin( int train_no )
	{
		// True when the saved speed lies strictly within plus or minus GameSpeed. 0 counts as too
		// slow; exactly GameSpeed does not.
		if( BodyList[train_no].SaveSpeed >= 0 && BodyList[train_no].SaveSpeed < SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed() || BodyList[train_no].SaveSpeed <= 0 && BodyList[train_no].SaveSpeed > -SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed() )
		{
			return true;
		}
		
		return false;
	}

	//================================
	//ジャンプ引き上げ率
	//================================
	public void SetTrainLvJumpPer(float per)
	{
		LvJumpPer=per;
	}
	
	//================================
	//ジャンプ
	//================================
	public void EventJump( event_data p )
	{
		//強制ジャンプ
		if( LvJumpPer > 0f )
		{
			// With LvJumpPer above 0, the jump ignores speed and uses params 2 and 3 scaled by it.
			// Otherwise there is no jump at or below param 0 in km/h. Above that, the scale grows
			// linearly to 1 at param 1 and is capped at 1.25: with 60 and 100, speed 90 gives 0.75
			// and 120 gives 1.25.
			SetTrainJump(0,p.param[2] * LvJumpPer,p.param[3] * LvJumpPer);
			return;
		}
		
	    float km=SingletonMonoBehaviour<cGameMgr>.Instance.ToKm( GetSpeed() );
		
		if( km <= p.param[0] )
		{
			return;
		}
	
		float per=(km - p.param[0] ) / ( p.param[1] - p.param[0]);
		
		if( per > 1.25f )
		{
			per=1.25f;
		}
		
		SetTrainJump(0,p.param[2]*per,p.param[3]*per);
	}

	//================================
	//ジャンプ率
	//================================
	public float LvJumpPer=0f;

	//================================
	//ジャンプ
	//================================
	public void SetTrainJump(int train_no,float jump_h,float jump_sec)
	{
		// Marks the car as level-jumping, which blocks SpeedAdd and the brakes when it is car 0.
		// The front jumps first, and the back follows the front wheel's current rail and wheel
		// length.
		BodyList[train_no].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_LV_JUMP,true);
		BodyList[train_no].SetFrontJump(jump_h,jump_sec,true,true);

		BodyList[train_no].SetBackJumpRail(jump_h,jump_sec,BodyList[train_no].pTrack(0).FrontWheel.NowRail,BodyList[train_no].pTrack(0).FrontWheel.WheelLength);
	}
	
	//==============================
	//フロントバック滑走
	//==============================
	public bool SetTrainDrift(int train_no, int track_no, bool jump_flg, float move_frame, float jump_h, bool is_back_track, int dir, bool is_search )
	{
		// A track that copies its parent cannot move by itself. Only track 0 with is_back_track
		// converts to a back drift and counts as success.
		if( BodyList[train_no].pTrack(track_no).CopyParentTrack != null )
		{
		    if( track_no == 0 & is_back_track )
		    {
		        BodyList[train_no].FrontDrift_To_BackDrift(180f, jump_flg, move_frame, jump_h, is_back_track, dir );
				return true;
		    }
		    
			return false;
		}
		
		// dir picks the side to check. With dir 0, s stays false, so only the search path can run.
		bool s=false;
		//滑走しようとしているレールの間隔があうかどうか
		if( dir > 0 )
		{
		    s = BodyList[train_no].ChkRight_Rail(track_no);
		}
		else if( dir < 0 )
		{
		    s = BodyList[train_no].ChkLeft_Rail(track_no);
		}
		
		if( s )
		{
			BodyList[train_no].SetToRail(track_no, dir , jump_flg , move_frame , jump_h );
			
			if( track_no == 0 & is_back_track )
			{
				BodyList[train_no].FrontDrift_To_BackDrift( 180f , jump_flg , move_frame , jump_h , is_back_track, dir );
				return true;
			}

			// After a back-track move on a track above 0, the car behind is flagged to convert its
			// front drift and searches on its front track with range 60.
			if( track_no > 0 & is_back_track && train_no < BodyList.Length-1 )
			{
				BodyList[train_no+1].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT,true);
				BodyList[train_no+1].SearchDrift( 0, 60f, jump_flg, move_frame, jump_h, is_back_track, dir );
			}
			
			return true;
		}

		// On failure, is_search hands the attempt to SearchDrift with range 60; the return value
		// is still false.
		if( is_search )
		{
			BodyList[train_no].SearchDrift(track_no,60f,jump_flg,move_frame,jump_h,is_back_track,dir);
		}
		return false;
	}

	//================================
	//雨をジャバジャバ降らせる
	//================================
	public void SetWindowRain(int rain_pow)
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].SetWindowRain(rain_pow);
		}
	}

	public void SetRainRate(float rain_pow)
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
	    {
			BodyList[i].SetRainRate(rain_pow);
		}
	}

	//================================
	//カムモード切り替え
	//================================
	public void CamModeChange( int cam_index )
	{
		// Only train 0 moves the scene camera, while the museum camera, when present, switches for
		// any train.
		if( TrainNo == 0 )
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeCamPos((Define.eCamPos)cam_index);
		}
		if( mMusiumCamera != null )
		{
			mMusiumCamera.CamModeChange(cam_index);
		}
	}

	//================================
	//TrainCam
	//================================
	public void UpdateTrainCam( Camera scene_cam )
	{
		if( mMusiumCamera != null )
		{
			// Drives the museum camera from car 0's target point and car.
			mMusiumCamera.BtlSceneUpdate(scene_cam,BodyList[0].CamTargetPos,BodyList[0]);
		}
	}
	
	//================================
	//特殊アクション
	//================================
	public void Play223Hone()
	{
		// Horn sounds play on the top car's data; the other horn methods below do the same with
		// other clips.
		GetTopTrainBody().mTrainBodyData.PlayHone(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.JR223Hone);
	}

	public void PlayMuHone()
	{
		GetTopTrainBody().mTrainBodyData.PlayHone(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MuHone);
	}

	public void PlayPanoHone()
	{
		GetTopTrainBody().mTrainBodyData.PlayHone(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PanoHone);
	}

	
	public void PlayK800Hone()
	{
		GetTopTrainBody().mTrainBodyData.PlayHone(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.K800Hone);
	}

	public void PlayH2300Hone()
	{
		GetTopTrainBody().mTrainBodyData.PlayHone(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.H2300Hone);
	}

	//Debug
	public void PlaySE( int index, int play_mode )
	{
		GetTopTrainBody().mTrainBodyData.PlaySE(index,play_mode);
	}
	
	//勝ち
	public void Win()
	{
		GetTopTrainBody().mTrainBodyData.Win();
	}

	//Deki専用
	public void Deki_FrontOpen(float t)
	{
		GetTopTrainBody().mTrainBodyData.Deki_FrontOpen(t);
	}
	public void Deki_BackOpen(float t)
	{
		GetTopTrainBody().mTrainBodyData.Deki_BackOpen(t);
	}
	
	public void Deki_GN_Move(float t)
	{
		GetTopTrainBody().mTrainBodyData.Deki_GN_Move(t);
	}
	
	public void Deki_TamiyaStart(float t)
	{
		GetTopTrainBody().mTrainBodyData.Deki_TamiyaStart(t);
	}

	public void Deki_GN_Start(float t)
	{
		GetTopTrainBody().mTrainBodyData.Deki_GN_Start(t);
	}
	
	public void Deki_UseTransam(float t)
	{
		GetTopTrainBody().mTrainBodyData.UseTransam(t);
	}
	
	public void Deki_GN_End(float t)
	{
		GetTopTrainBody().mTrainBodyData.Deki_GN_End(t);
	}

	public bool IsFirstGN()
	{
		return GetTopTrainBody().mTrainBodyData.IsFirstGN();
	}

	public bool IsFirstTransam()
	{
		return GetTopTrainBody().mTrainBodyData.IsFirstTransam();
	}

	public bool IsGNOK()
	{
		return GetTopTrainBody().mTrainBodyData.IsGNOK();
	}

	public bool IsTransamOK()
	{
		return GetTopTrainBody().mTrainBodyData.IsTransamOK();
	}
	
	public void UseGN()
	{
		GetTopTrainBody().mTrainBodyData.UseGN();
	}
	
	public void UseTransam()
	{
		GetTopTrainBody().mTrainBodyData.UseTransam();
	}
	
	/// <summary>
	/// Every car gets the track bomb with mode, then the turbine stops if the shared state exists.
	/// </summary>
	public void TrackBomb(int mode)
	{
		for( int i=0 ; i<BodyList.Length ; ++i )
		{
			BodyList[i].mTrainBodyData.TrackBom(mode);
		}
		if( mBtlTrain != null )
		{
		    mBtlTrain.TarbinStop();
		}
	}
	//============================================================================
	//SE再生
	//============================================================================
	public void PlayBackDrift()
	{
		// Sound routing shared by the Play methods: the TrainSound takes the call when the outside
		// camera is off and it exists. Otherwise a one-shot plays on a car's first track source,
		// if that source exists.
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
		    mTrainSound.PlayBackDrift();
			return;
		}
		
		if( GetTopTrainBody().pTrack(0).BodySound != null )
		{
		    GetTopTrainBody().pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BackDrift);
		}
	}

	//
	void PlayBreakeOut()
	{
		// The global StopTrainSound setting mutes every sound method except PlayBackDrift.
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayBreakeOut();
			return;
		}
		
		// Integer Random.Range excludes the upper bound, so the picked clip index stays below the
		// array length.
		int a=UnityEngine.Random.Range(0,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BrakeOut.Length);
		if( GetTopTrainBody().pTrack(0).BodySound != null )
		{
			GetTopTrainBody().pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BrakeOut[a]);
		}
	}
	//
	public void PlayOneWheel()
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayOneWheel();
			return;
		}
		
		if( GetTopTrainBody().pTrack(0).BodySound != null )
		{
			GetTopTrainBody().pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneTrack);
		}
	}
	
	//
	public void PlayClash(int org_no)
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			// Clash volume falls with car index: car 1 of 4 gives 0.75, and car 0 gives 1.
			mTrainSound.PlayClash(1f - (float)org_no / (float)BodyList.Length);
			return;
		}
		
		if( BodyList[org_no].pTrack(0).BodySound != null )
		{
			int a=UnityEngine.Random.Range(0,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Clash.Length);
		    BodyList[org_no].pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Clash[a]);
		}
	}
	
	//
	public void PlayLightningFullNotch()
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayLightningFullNotch();
			return;
		}
		
		if( BodyList[0].pTrack(0).BodySound != null )
		{
			int a=UnityEngine.Random.Range(0,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LFull.Length);
		    BodyList[0].pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LFull[a]);
		}
	}
	
	public void PlayOneClash()
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayOneClash();
			return;
		}
		
		if( BodyList[0].pTrack(0).BodySound != null )
		{
			int a=UnityEngine.Random.Range(0,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneClash.Length);
		    BodyList[0].pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneClash[a]);
		}
	}
	
	public void PlayBodyHit_S()
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayBodyHit_S();
			return;
		}
		
		if( BodyList[0].pTrack(0).BodySound != null )
		{
			int a=UnityEngine.Random.Range(0,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_s.Length);
		    BodyList[0].pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_s[a]);
		}
	}

	public void PlayBodyHit_M(int org_no, int track_no=0)
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( TrainNo == 0 && !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			// Only train 0 routes this to TrainSound; other trains play on the car's track source.
			mTrainSound.PlayBodyHit_M(org_no);
			return;
		}
		
		// A track_no beyond the car's track count plays nothing.
		if( track_no < BodyList[org_no].m_Track.Length )
		{
		    if( BodyList[org_no].pTrack(track_no).BodySound != null )
		    {
				int a=UnityEngine.Random.Range(0,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_m.Length);
				BodyList[org_no].pTrack(track_no).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_m[a]);
		    }
		}

	}
	
	public void PlayRainHit(int org_no)
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( TrainNo == 0 && !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayRainHit(org_no);
			return;
		}
		
		if( BodyList[org_no].pTrack(0).BodySound != null )
		{
			int a=UnityEngine.Random.Range(0,SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RainHit.Length);
		    BodyList[org_no].pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RainHit[a]);
		}
	}
	
	public void PlayJump(int org_no, int track_no)
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( org_no == 0 && !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayJump();
			return;
		}
		
		if( track_no < BodyList[org_no].m_Track.Length )
		{
		    if( BodyList[org_no].pTrack(track_no).BodySound != null )
		    {
		        BodyList[org_no].pTrack(track_no).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Jump);
		    }
		}
	}
	
	public void PlayLideOn(int org_no)
	{
		// Skips while the car's cooldown runs; cars beyond LideOnPlayTime's length are never
		// throttled. Both sound branches then fall through to set the 0.1 cooldown.
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound || org_no < LideOnPlayTime.Length && LideOnPlayTime[org_no] > 0f )
		{
		    return;
		}
		
		//SoundVolume
		if( org_no == 0 && !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayLideOn();
		}
		else if( BodyList[org_no].pTrack(0).BodySound != null )
		{
		    BodyList[org_no].pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LideOn);
		}
		
		if( org_no < LideOnPlayTime.Length )
		{
		    LideOnPlayTime[org_no] = 0.1f;
		}
	}
	
	public void PlayOneLideOn(int org_no)
	{
		if( SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound )
		{
		    return;
		}
		
		//SoundVolume
		if( org_no == 0 && !SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg && mTrainSound != null )
		{
			mTrainSound.PlayOneLideOn();
			return;
		}
		
		if( BodyList[org_no].pTrack(0).BodySound != null )
		{
		    BodyList[org_no].pTrack(0).BodySound.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneLideOn);
		}
	}
	
	//============================================================================
	//============================================================================
	//============================================================================
	//サスペンション
	//============================================================================
	public void SetFrontSuspention()
	{
		// The dip depth is a tenth of the current speed: speed 50 gives -5 over 0.3. The timer is
		// re-armed to 0.3.
		FTrack_Suspention.Set(cInter.eInter.eSub,-GetSpeed()*0.1f,0.3f);
		FrontSuspentionTime=0.3f;
	}
	
	//============================================================================
	//サスペンション
	//============================================================================
	public void SetBackSuspention()
	{
		// The back dip uses half the front factor, so speed 50 gives -2.5.
		BTrack_Suspention.Set(cInter.eInter.eSub,-GetSpeed()*0.05f,0.3f);
		BackSuspentionTime=0.3f;
	}

	
	//============================================================================
	//Fix4000系
	//============================================================================
	public void To920()
	{
	    // H4050 only: turbine 1.2, cars 1 and 2 shown, cars 3 and 4 hidden and marked NoBody so
	    // UpdateTrainBody skips them. BodyList needs at least five cars.
	    if( mBtlTrain.OrgInfo != null && mBtlTrain.OrgInfo.Org == Define.eOrg.H4050 )
	    {
	        mBtlTrain.GasTarbin(1.2f);
	        BodyList[1].SetDraw(true);
	        BodyList[2].SetDraw(true);
	        BodyList[3].NoBody=true;
	        BodyList[3].SetDraw(false);
	        BodyList[4].NoBody=true;
	        BodyList[4].SetDraw(false);
	    }
	}
	
	//============================================================================
	//Fix4000系
	//============================================================================
	public void Ret4050()
	{
	    // Reverses To920: cars 1 and 2 are hidden and cars 3 and 4 restored, while the turbine is
	    // again set to 1.2.
	    if( mBtlTrain.OrgInfo != null && mBtlTrain.OrgInfo.Org == Define.eOrg.H4050 )
	    {
			mBtlTrain.GasTarbin(1.2f);
	        BodyList[1].SetDraw(false);
	        BodyList[2].SetDraw(false);
	        BodyList[3].NoBody=false;
	        BodyList[3].SetDraw(true);
	        BodyList[4].NoBody=false;
	        BodyList[4].SetDraw(true);
	    }
	}
}
