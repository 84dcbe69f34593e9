using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The model of one car (bundle BodyMdlList[i]), hung under TrainBody.MdlTree by
/// cGameMgr.CreateBodyData. It holds what every car model shares: couplers, lights, tail trails,
/// rain, wipers, hit and fire effects and the drift state the body reads back. The per-train
/// classes (H2000Body ...) override the virtual hooks and call the base first.
/// Order of calls: InitTrainBodyData (per car, front to back) → TrainOrgCreateComp (after every
/// car and track exists) → ChangeColor (SetBodyColor) → UpdateProc / LateUpdateProc each frame.
/// </summary>
public class TrainBodyData : MonoBehaviour
{
	public TrainBody		mBody;
	public TrainOrg			mTrainOrg;

	[Header("載せ替え")]
	public Transform		BodyOffset;
	public float			fBodyOffset;
	public float			FJOffset;
	public float			BJOffset;
	public float			PantaOffset;

	[Header("連結")]
	public Holo				FrontHolo;
	public Holo				BackHolo;
	public Holo				FrontRen;
	public Holo				BackRen;
	public Holo				FrontL_Hose;
	public Holo				FrontR_Hose;
	public Holo				BackL_Hose;
	public Holo				BackR_Hose;

	[Header("ライト")]
	public Material[]		OutLightMat = new Material[0];		// 前灯・尾灯のマテリアル（車両ごとに複製する）
	public Color[]			LightEmission = new Color[0];		// OutLightMatの点灯時の発光色
	public Light[]			HeadLight = new Light[0];			// 前照灯
	public GameObject[]		FrontLightTree = new GameObject[0];	// 前灯の光芒
	public TrailRenderer[]	TailLight = new TrailRenderer[0];
	public LocalTrail[]		TailLightLocal = new LocalTrail[0];
	public GameObject[]		TailLightTree = new GameObject[0];
	public FlashObject[]	mFlashObject = new FlashObject[0];
	public cListInter		LightPow = CreatePow();		// 尾灯側（SetLight）
	public cListInter		InLightPow = CreatePow();		// 前灯側（SetInLight）
	float[]					head_intensity = new float[0];
	Holo[]					holo_list = new Holo[0];

	[Header("雨")]
	public float			RainRate;							// 0なら雨なし。走行の雨補正もこれを見る
	public ParticleSystem[]	RainParticle = new ParticleSystem[0];	// 車体の水しぶき
	public MoveWindowRain[]	WindowRain = new MoveWindowRain[0];	// 窓の雨
	public List<EventChecker>	mRainBound = new List<EventChecker>();	// 通過した天気イベント
	public Collider			mRainSplushChecker;					// 他編成の水しぶきを受ける判定
	public List<Collider>	RainSplushTarget = new List<Collider>();
	public int				RainSplushCnt;
	public bool				IsRainSplush;
	cInter					RainPer = new cInter();				// RainRateの補間
	cInter					RainParticlePer = new cInter();		// 水しぶきの量の倍率
	float[]					rain_base = new float[0];
	Wiper[]					mWiper = new Wiper[0];

	[Header("接触")]
	public Collider[]		ColList = new Collider[0];
	public BodyHitEffect	BodyHitParticle;					// cGameMgr.BodyHitParticleの複製
	public BodyFireParticleEntity	BodyFireParticle;			// cGameMgr.BodyFireParticleの複製
	public Vector3			FireRot;
	public Light			FireLight;
	public Transform		FireTree;
	public bool				IsD39Fire;
	public GameObject		D37_Decal;
	public GameObject		D39_Decal;
	public ParticleSystem	D37_Smoke;
	public ParticleSystem	D39_Smoke;

	[Header("その他")]
	public AudioSource		mBodyAudio;
	public BodyMat			mBodyMat;
	public ChangeMeshTex[]	MeshTexList = new ChangeMeshTex[0];
	public cInter			DriverCamPer = new cInter();		// 車線変更中の運転台視点の寄り（-1..1）

	bool					is_menu;
	int						one_track_drift_dir;

	//==============================================================================
	// 初期化
	//==============================================================================
	/// <summary>
	/// Base set-up of a car model; the per-train classes call it first, then place the body and
	/// point the previous car's couplers at their own. Tweens are made fresh here so that no two
	/// copies of a prefab share one.
	/// </summary>
	public virtual void InitTrainBodyData( TrainOrg p )
	{
		mTrainOrg = p;
		LightPow = CreatePow();
		InLightPow = CreatePow();
		DriverCamPer = new cInter();
		RainPer = new cInter();
		RainParticlePer = new cInter();
		RainParticlePer.Set( 1f );
		mRainBound = new List<EventChecker>();
		RainSplushTarget = new List<Collider>();
		RainRate = 0f;
		one_track_drift_dir = 0;

		if( mBodyAudio == null )
		{
			mBodyAudio = gameObject.AddComponent<AudioSource>();
		}

		// 当たり判定は親の車両へ
		if( ColList == null )
		{
			ColList = new Collider[0];
		}
		for( int i = 0; i < ColList.Length; i++ )
		{
			TrainCollision col = ( ColList[i] != null ) ? ColList[i].GetComponent<TrainCollision>() : null;
			if( col != null )
			{
				col.ParentBody = is_menu ? null : mBody;
				col.mCollider = ColList[i];
			}
		}
		if( is_menu )
		{
			SetTrainCol( false );
		}

		holo_list = new Holo[] { FrontHolo, BackHolo, FrontRen, BackRen, FrontL_Hose, FrontR_Hose, BackL_Hose, BackR_Hose };
		CreateLightMat();
		head_intensity = new float[HeadLight.Length];
		for( int i = 0; i < HeadLight.Length; i++ )
		{
			head_intensity[i] = ( HeadLight[i] != null ) ? HeadLight[i].intensity : 0f;
		}

		rain_base = new float[RainParticle.Length];
		for( int i = 0; i < RainParticle.Length; i++ )
		{
			rain_base[i] = ( RainParticle[i] != null ) ? RainParticle[i].emission.rateOverTime.constantMax : 0f;
		}

		for( int i = 0; i < TailLightLocal.Length; i++ )
		{
			if( TailLightLocal[i] != null )
			{
				TailLightLocal[i].Create( TailLightLocal[i].mMeshMax > 0 ? TailLightLocal[i].mMeshMax : 60 );
			}
		}

		mWiper = GetComponentsInChildren<Wiper>( true );
		for( int i = 0; i < mWiper.Length; i++ )
		{
			mWiper[i].CreateWiper( this );
		}

		CreateEffect();
	}

	// 点灯状態（1）で止まった2段の補間
	static cListInter CreatePow()
	{
		cListInter p = new cListInter();
		p.Create( 2 );
		p.Set( 0, 1f );
		p.Set( 1, 1f );
		p.SetEnd();
		return p;
	}

	/// <summary>
	/// Gives this car its own copies of the light materials, in its renderers and in the BodyMat
	/// lists that SetBodyColor writes back, so one car's colours do not reach the other cars.
	/// </summary>
	void CreateLightMat()
	{
		Renderer[] rl = GetComponentsInChildren<Renderer>( true );
		for( int i = 0; i < OutLightMat.Length; i++ )
		{
			Material src = OutLightMat[i];
			Material mat = ( src != null ) ? SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<Material>( src ) : null;
			if( mat == null )
			{
				continue;
			}
			mat.name = src.name;
			OutLightMat[i] = mat;
			for( int j = 0; j < rl.Length; j++ )
			{
				Material[] list = rl[j].sharedMaterials;
				if( ReplaceMat( list, src, mat ) )
				{
					rl[j].sharedMaterials = list;
				}
			}
			if( mBodyMat != null )
			{
				for( int j = 0; j < mBodyMat.MeshList.Count; j++ )
				{
					ReplaceMat( mBodyMat.MeshList[j].mMatList, src, mat );
				}
			}
		}
	}

	static bool ReplaceMat( Material[] list, Material from, Material to )
	{
		bool ret = false;
		for( int i = 0; list != null && i < list.Length; i++ )
		{
			if( list[i] == from )
			{
				list[i] = to;
				ret = true;
			}
		}
		return ret;
	}

	// 接触・火花エフェクトの複製（元がある時だけ）
	void CreateEffect()
	{
		cGameMgr mgr = SingletonMonoBehaviour<cGameMgr>.Instance;
		if( mgr.BodyHitParticle != null )
		{
			BodyHitParticle = mgr.MgrInstantiate<BodyHitEffect>( mgr.BodyHitParticle );
			mgr.InitTransform( transform, BodyHitParticle.transform );
			BodyHitParticle.gameObject.SetActive( true );
		}
		if( mgr.BodyFireParticle != null )
		{
			BodyFireParticle = mgr.MgrInstantiate<BodyFireParticleEntity>( mgr.BodyFireParticle );
			mgr.InitTransform( transform, BodyFireParticle.transform );
			BodyFireParticle.gameObject.SetActive( true );
			BodyFireParticle.Create();
			BodyFireParticle.Stop();
		}
	}

	/// <summary>
	/// Runs once the whole train exists: sizes LightEmission to OutLightMat (the per-train classes
	/// then store the colours they set) and joins each coupler that was given a partner.
	/// </summary>
	public virtual void TrainOrgCreateComp()
	{
		if( LightEmission == null || LightEmission.Length < OutLightMat.Length )
		{
			LightEmission = new Color[OutLightMat.Length];
		}
		for( int i = 0; i < OutLightMat.Length; i++ )
		{
			if( OutLightMat[i] != null )
			{
				LightEmission[i] = OutLightMat[i].GetColor( Define.Shader_EmissionColor );
			}
		}
		for( int i = 0; i < holo_list.Length; i++ )
		{
			if( holo_list[i] != null && holo_list[i].TargetHolo != null )
			{
				holo_list[i].Init( holo_list[i].TargetHolo );
			}
		}
	}

	/// <summary>
	/// The one car of a menu display: it never collides and makes no hit effects.
	/// </summary>
	public void SetMenuMode( TrainOrg p )
	{
		is_menu = true;
		mTrainOrg = p;
	}

	public virtual void Remove()
	{
		for( int i = 0; i < mWiper.Length; i++ )
		{
			if( mWiper[i] != null )
			{
				mWiper[i].StopWiper();
			}
		}
		if( BodyHitParticle != null )
		{
			DestroyImmediate( BodyHitParticle.gameObject );
			BodyHitParticle = null;
		}
		if( BodyFireParticle != null )
		{
			DestroyImmediate( BodyFireParticle.gameObject );
			BodyFireParticle = null;
		}
	}

	/// <summary>
	/// Before the car is hidden (TrainBody.Sleep): fire, splashes and trails stop.
	/// </summary>
	public void Sleep( bool flg )
	{
		if( !flg )
		{
			return;
		}
		StopFireParticle();
		StopRainParticle();
		for( int i = 0; i < TailLight.Length; i++ )
		{
			if( TailLight[i] != null )
			{
				TailLight[i].Clear();
			}
		}
	}

	/// <summary>
	/// Switches the car's colliders (script HIT_ONOFF); off, nothing can hit it.
	/// </summary>
	public void SetTrainCol( bool is_active )
	{
		for( int i = 0; i < ColList.Length; i++ )
		{
			if( ColList[i] != null )
			{
				ColList[i].enabled = is_active;
			}
		}
	}

	//==============================================================================
	// 更新
	//==============================================================================
	public virtual void UpdateProc( float t )
	{
		if( !LightPow.IsEnd() )
		{
			LightPow.UpDate( t );
			UpdateLight();
		}
		if( !InLightPow.IsEnd() )
		{
			InLightPow.UpDate( t );
			UpdateInLight();
		}
		if( !DriverCamPer.IsStop() )
		{
			DriverCamPer.UpDate( t );
		}
		if( !RainPer.IsStop() )
		{
			RainPer.UpDate( t );
			RainRate = RainPer.Get();
			UpdateRainParticle();
		}
		if( !RainParticlePer.IsStop() )
		{
			RainParticlePer.UpDate( t );
			UpdateRainParticle();
		}
		for( int i = 0; i < mWiper.Length; i++ )
		{
			mWiper[i].UpdateProc( t );
		}
		for( int i = 0; i < WindowRain.Length; i++ )
		{
			if( WindowRain[i] != null && WindowRain[i].gameObject.activeSelf )
			{
				WindowRain[i].UpdateProc( t );
			}
		}
	}

	/// <summary>
	/// After every car has moved: couplers reach for their partners and local trails follow.
	/// </summary>
	public virtual void LateUpdateProc( float t )
	{
		for( int i = 0; i < holo_list.Length; i++ )
		{
			if( holo_list[i] != null )
			{
				holo_list[i].UpdatePos( t );
			}
		}
		for( int i = 0; i < TailLightLocal.Length; i++ )
		{
			if( TailLightLocal[i] != null )
			{
				TailLightLocal[i].TrailUpdate( t );
			}
		}
	}

	public virtual void LateUpdateProc_Sync( float t ) { }
	public virtual void UpdateJump() { }
	public virtual void UpdateUpDown() { }
	public virtual void StartHurikoAnime() { }
	public virtual void UpdateHuriko( float t ) { }

	//==============================================================================
	// ライト
	//==============================================================================
	/// <summary>
	/// Fades the light materials to p (0 off, 1 as set up) over t; t 0 is at once.
	/// LightPow.GetLast() is the level asked for last.
	/// </summary>
	public virtual void SetLight( float p, float t )
	{
		SetPow( LightPow, p, t );
		UpdateLight();
	}

	/// <summary>
	/// Fades the head lights to p over t.
	/// </summary>
	public virtual void SetInLight( float p, float t )
	{
		SetPow( InLightPow, p, t );
		UpdateInLight();
	}

	static void SetPow( cListInter pow, float p, float t )
	{
		if( t <= 0f )
		{
			pow.Set( 0, p );
			pow.Set( 1, p );
			pow.SetEnd();
			return;
		}
		pow.Set( 0, cInter.eInter.eSub, pow.Get(), p, t );
		pow.Set( 1, p );
		pow.ReStart();
	}

	void UpdateLight()
	{
		for( int i = 0; i < OutLightMat.Length && i < LightEmission.Length; i++ )
		{
			if( OutLightMat[i] != null )
			{
				OutLightMat[i].SetColor( Define.Shader_EmissionColor, LightEmission[i] * LightPow.Get() );
			}
		}
	}

	void UpdateInLight()
	{
		for( int i = 0; i < HeadLight.Length && i < head_intensity.Length; i++ )
		{
			if( HeadLight[i] != null )
			{
				HeadLight[i].intensity = head_intensity[i] * InLightPow.Get();
			}
		}
	}

	/// <summary>
	/// Daylight (museum): the head lamps do not shine.
	/// </summary>
	public void SetDayLight()
	{
		SetActiveLight( false );
	}

	public void SetActiveLight( bool flg )
	{
		for( int i = 0; i < HeadLight.Length; i++ )
		{
			if( HeadLight[i] != null )
			{
				HeadLight[i].enabled = flg;
			}
		}
	}

	public void SetShowFlontLight( bool flg )
	{
		SetActiveList( FrontLightTree, flg );
	}

	public void SetShowTailLight( bool flg )
	{
		for( int i = 0; i < TailLight.Length; i++ )
		{
			if( TailLight[i] != null )
			{
				TailLight[i].emitting = flg;
			}
		}
		SetActiveList( TailLightTree, flg );
	}

	/// <summary>
	/// Local trails (drawn in the car's space) start or stop adding segments.
	/// </summary>
	public void SetTailLightLocal( bool flg )
	{
		for( int i = 0; i < TailLightLocal.Length; i++ )
		{
			if( TailLightLocal[i] != null )
			{
				TailLightLocal[i].SetAddMesh( flg );
			}
		}
	}

	static void SetActiveList( GameObject[] list, bool flg )
	{
		for( int i = 0; i < list.Length; i++ )
		{
			if( list[i] != null )
			{
				list[i].SetActive( flg );
			}
		}
	}

	public virtual void BlindAtk( bool flg ) { }

	//==============================================================================
	// 雨
	//==============================================================================
	/// <summary>
	/// Rain on the windows: 0 none, 1 rain, 2 a splash (after a jump or a crash). RainRate follows
	/// over one second, so a train reads as being in the rain from the next update.
	/// </summary>
	public void SetWindowRain( float rain_pow )
	{
		RainPer.Set( cInter.eInter.eSub, RainRate, rain_pow, 1f );
		for( int i = 0; i < WindowRain.Length; i++ )
		{
			if( WindowRain[i] != null )
			{
				WindowRain[i].SetAlpha( Mathf.Clamp( rain_pow, 0f, 1f ), 1f );
			}
		}
	}

	/// <summary>
	/// Sets RainRate at once.
	/// </summary>
	public void SetRainRate( float rate )
	{
		RainPer.Set( rate );
		RainRate = rate;
		UpdateRainParticle();
	}

	/// <summary>
	/// Shows (or hides) the window rain at once instead of fading it.
	/// </summary>
	public void ShowWnd( bool flg )
	{
		for( int i = 0; i < WindowRain.Length; i++ )
		{
			if( WindowRain[i] != null )
			{
				WindowRain[i].SetAlpha( flg ? 1f : 0f, 0f );
			}
		}
	}

	/// <summary>
	/// Scales the splashes by rate (3 for a hit, 1 back to normal); is_on eases over half a second.
	/// </summary>
	public void RateRainParticle( float rate, bool is_on )
	{
		if( is_on )
		{
			if( RainParticlePer.m_End != rate )
			{
				RainParticlePer.Set( cInter.eInter.eSub, rate, 0.5f );
			}
		}
		else
		{
			RainParticlePer.Set( rate );
		}
		UpdateRainParticle();
	}

	// 雨の間だけ水しぶきを出す
	void UpdateRainParticle()
	{
		for( int i = 0; i < RainParticle.Length && i < rain_base.Length; i++ )
		{
			ParticleSystem p = RainParticle[i];
			if( p == null )
			{
				continue;
			}
			ParticleSystem.EmissionModule em = p.emission;
			em.rateOverTime = rain_base[i] * RainRate * RainParticlePer.Get();
			if( RainRate > 0f && !p.isPlaying )
			{
				p.Play();
			}
			else if( RainRate <= 0f && p.isPlaying )
			{
				p.Stop();
			}
		}
	}

	public void StopRainParticle()
	{
		for( int i = 0; i < RainParticle.Length; i++ )
		{
			if( RainParticle[i] != null )
			{
				RainParticle[i].Stop();
			}
		}
	}

	/// <summary>
	/// Links the splash of another train to this car: checker is that train's splash receiver,
	/// count the most splashes shown at once.
	/// </summary>
	public void CreateRainSplush( int count, Collider checker )
	{
		RainSplushCnt = count;
		if( checker != null && !RainSplushTarget.Contains( checker ) )
		{
			RainSplushTarget.Add( checker );
		}
	}

	public void StartRainSplush()
	{
		IsRainSplush = true;
		UpdateRainParticle();
	}

	public void SetWiper( bool flg )
	{
		for( int i = 0; i < mWiper.Length; i++ )
		{
			if( flg )
			{
				mWiper[i].StartWiper();
			}
			else
			{
				mWiper[i].StopWiper();
			}
		}
	}

	//==============================================================================
	// 接触・火花
	//==============================================================================
	public void PlayFireParticle()
	{
		if( BodyFireParticle != null && BodyFireParticle.EM != null )
		{
			BodyFireParticle.Play();
		}
	}

	public void StopFireParticle()
	{
		if( BodyFireParticle != null && BodyFireParticle.EM != null )
		{
			BodyFireParticle.Stop();
		}
	}

	//==============================================================================
	// ドリフト
	//==============================================================================
	/// <summary>
	/// A lane change starts toward dir (-1 left, 1 right) and lasts t; the driver's view leans
	/// the same way.
	/// </summary>
	public void StartDrift( int track, int dir, float t )
	{
		DriverCamPer.MathChangeEnd( cInter.eInter.eSub, dir, t, false );
	}

	public void EndDrift()
	{
		DriverCamPer.MathChangeEnd( cInter.eInter.eSub, 0f, 0.5f, false );
	}

	/// <summary>
	/// A lane change that was hit goes back over t.
	/// </summary>
	public void DriftFaild( float t )
	{
		DriverCamPer.MathChangeEnd( cInter.eInter.eSub, 0f, t, false );
	}

	/// <summary>
	/// The one-track drift direction: -1 left, 1 right, 0 straight. TrainBody uses it for the
	/// landing bounce.
	/// </summary>
	public int GetOneTrackDriftDir()
	{
		return one_track_drift_dir;
	}

	public virtual void StartOneTrackDrift( int dir, float t )
	{
		one_track_drift_dir = dir;
	}

	public virtual void InitOneTrackDriftDir( float t = 0f )
	{
		one_track_drift_dir = 0;
	}

	public virtual void StartOneDrift( int dir ) { }
	public void EndOneDrift() { }
	public virtual void ClashOneWheel() { }
	public virtual void StartRevDrift( int dir, float t ) { }

	/// <summary>
	/// The lean of a one-wheel drift in degrees; plain cars do not lean.
	/// </summary>
	public virtual float GetWheelBank()
	{
		return 0f;
	}

	//==============================================================================
	// 車両ごとの処理（各列車クラスが上書き）
	//==============================================================================
	public virtual void ChangeColor( int body_color ) { }

	/// <summary>
	/// Sets texture no on every ChangeMeshTex of the car (destination boards and the like).
	/// </summary>
	public virtual void ChangeForTex( int no )
	{
		for( int i = 0; i < MeshTexList.Length; i++ )
		{
			if( MeshTexList[i] != null )
			{
				MeshTexList[i].Change( no );
			}
		}
	}

	public virtual void PlayHone( AudioClip sound )
	{
		if( sound != null )
		{
			mBodyAudio.PlayOneShot( sound );
		}
	}

	public virtual void PlaySE( int index, int play_mode ) { }
	public virtual void Win() { }
	public virtual void KaisoToDuel() { }
	public virtual void ChangeCam() { }
	public virtual void MenuSelect() { }
	public virtual void MenuSelectEnd() { }
	public virtual void EngineStart() { }
	public virtual void EngineStop() { }
	public virtual void TarbinStart() { }
	public virtual void TarbineSmoke() { }
	public virtual void TrackBom( int mode ) { }
	public virtual void FrontDoor( bool flg, float t, cInter.eInter inter ) { }

	// ドアの無い車両は常に閉まり切り
	public virtual bool IsDoorEnd() { return true; }
	public virtual bool IsDoorOpen() { return false; }

	// GN・トランザム（デキのみ）
	public virtual bool IsFirstGN() { return false; }
	public virtual bool IsFirstTransam() { return false; }
	public virtual bool IsGNDriveNow() { return false; }
	public virtual bool IsGNOK() { return false; }
	public virtual bool IsTransamOK() { return false; }
	public virtual bool IsUseGN() { return false; }
	public virtual bool IsUseTransam() { return false; }
	public virtual bool IsUseTransamNow() { return false; }
	public virtual void UseGN() { }
	public virtual void UseTransam() { }
	public virtual void UseTransam( float t ) { }
	public virtual void Deki_FrontOpen( float t ) { }
	public virtual void Deki_BackOpen( float t ) { }
	public virtual void Deki_GN_Move( float t ) { }
	public virtual void Deki_TamiyaStart( float t ) { }
	public virtual void Deki_GN_Start( float t ) { }
	public virtual void Deki_GN_End( float t ) { }
	public virtual IEnumerator DekiGNProc() { yield break; }
}
