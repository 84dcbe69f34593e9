/*
 * Drives one car of a train: the coupling targets, the body-number texture, the end-car lights,
 * and a pendulum tilt that also moves six figure transforms ("mobs") on whichever side the car
 * leans. InitTrainBodyData runs Init to set the car's offsets and couplings. TrainOrgCreateComp
 * runs once the whole train exists, to load the number texture and fix the lights.
 * StartHurikoAnime sets new targets for the tilt and mob values. Each frame, UpdateHuriko(t)
 * advances those values and writes them to the transforms. huriko_dir is -1 on the reversed car 6,
 * so its tilt angle and mob side are mirrored.
 */
using UnityEngine;

public class H2300Body : TrainBodyData
{

	[Header( "H2300Body" )]
	public MeshRenderer BodyNo;  Material BodyNoMat;
	public Transform MobL;
	public Transform MobL_Up;
	public Transform MobL_Btm;
	public Transform MobR;
	public Transform MobR_Up;
	public Transform MobR_Btm;
	public GameObject NormKanban;
	public GameObject KaisoKanban;
	public Transform HurikoRotT;
	public Transform HurikoPantaTree;

	/// <summary>
	/// A request that arrives while a clip is still playing is dropped, so a new clip only sounds
	/// once the current one has stopped.
	/// </summary>
	public AudioSource HoneSource;		//必ずループ音

	cInter MobL_PosX = new cInter();
	cInter MobL_UpY = new cInter();
	cInter MobL_BtmY = new cInter();
	cInter MobR_PosX = new cInter();
	cInter MobR_UpY = new cInter();
	cInter MobR_BtmY = new cInter();
	cListInter Mob_RotZ = new cListInter();
	cListInter Mob_UpRotZ = new cListInter();
	cListInter Mob_BtmRotZ = new cListInter();

	public cInter HurikoRot = new cInter();
	Vector3 huriko_rot = Vector3.zero;

	/// <summary>
	/// It is also multiplied into the sign test in StartHurikoAnime, which picks the mob side.
	/// </summary>
	int huriko_dir = 1; //号車によって方向が違う

    public override void PlayHone(AudioClip sound)
    {
		if (HoneSource.isPlaying == true) {
			return;
		}

		//クリップ差し替えで鳴らし直し
		HoneSource.clip = sound;
		HoneSource.Play();
    }

	/// <summary>
	/// Indices 0 to 3 map to H2300SE0 to H2300SE3; any other index plays nothing.
	/// </summary>
	public override void PlaySE(int index, int play_mode) {
		switch (index) {
		case 0:
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.H2300SE0);
			break;
		case 1:
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.H2300SE1);
			break;
		case 2:
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.H2300SE2);
			break;
		case 3:
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.H2300SE3);
			break;
		default:
			break;
		}
	}
	public override void Win() {
		SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.H2300SE2);
	}

	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData( p );
		Init();
	}

	void Init()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(
			HurikoPantaTree, mBody.PantaTree.transform );

		MobL_PosX.Set();
		MobR_PosX.Set();
		// These starting values (-0.24 up, 0.12 bottom) are the same resting values that
		// StartHurikoAnime returns the mobs to on the side away from the lean.
		MobL_UpY.Set(-0.24f);
		MobR_UpY.Set(-0.24f);
		MobL_BtmY.Set(0.12f);
		MobR_BtmY.Set(0.12f);

		Mob_RotZ.Create(2);
		// Each loop has two segments whose values mirror each other (here -3 to 0, then 0 to -3).
		// Each segment's duration gets its own random 0.1 to 0.5 added, so the sway of separate
		// cars does not stay in step.
		Mob_RotZ.Set(0,cInter.eInter.eAddSub, -3f,   0f,3f+Random.Range(0.1f, 0.5f));
		Mob_RotZ.Set(1,cInter.eInter.eAddSub,  0f, -3f, 3f+Random.Range(0.1f, 0.5f));
		Mob_RotZ.SetLoop(true);

		Mob_UpRotZ.Create(2);
		Mob_UpRotZ.Set(0,cInter.eInter.eAddSub, 0f,  3f, 1.8f+Random.Range(0.1f, 0.5f));
		Mob_UpRotZ.Set(1,cInter.eInter.eAddSub, 3f, 0f, 1.8f+Random.Range(0.1f, 0.5f));
		Mob_UpRotZ.SetLoop(true);

		Mob_BtmRotZ.Create(2);
		Mob_BtmRotZ.Set(0,cInter.eInter.eAddSub, -2f, 1f, 2f+Random.Range(0.1f, 0.5f));
		Mob_BtmRotZ.Set(1,cInter.eInter.eAddSub,  1f,-2f, 2f+Random.Range(0.1f, 0.5f));
		Mob_BtmRotZ.SetLoop(true);

		if( BodyOffset != null ) {
			BodyOffset.localPosition += new Vector3(0,0,fBodyOffset);
			mBody.FJ.transform.localPosition += new Vector3(0,0,FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0,0,BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);
		}

        switch( mBody.m_OrgNo ) {
		case 0:
			break;
        // Car 6 is turned 180 degrees. Its PantaTree is shifted by PantaOffset here, on top of any
        // shift already made in the BodyOffset block. Because the car faces backwards, the
        // previous car's back parts couple to this car's back parts, with the left and right hoses
        // swapped.
        case 6:
			huriko_dir = -1;
			this.transform.localRotation = Quaternion.Euler(0,180,0);
			mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);

			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
            break;
        default:
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = FrontR_Hose;
			}
            break;
        }
	}

	//	TrainOrgができたのち呼ばれる
	public override void TrainOrgCreateComp()
	{
		// Setting -100 makes the next StartHurikoAnime run its animation unless GetHuriko returns
		// -100. Both mobs stay hidden until a lean moves them.
		old_huriko = -100;
		MobL.gameObject.SetActive(false);
		MobR.gameObject.SetActive(false);

		base.TrainOrgCreateComp();

		{
			int i = mBody.m_OrgNo;
			// The number is counted from the other end when IsTrainRect is true. For example, with
			// 7 bodies, car 0 gets 7-1-0=6 and loads "h2300_no6".
			if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ) {
				i = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
			}

			// Reading Renderer.material gives this renderer its own material instance, and
			// ChangeColor later reassigns that instance.
			BodyNoMat = BodyNo.material;
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
				"h2300_no"+i, BodyNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp );
		}

		//光の設定
		switch( mBody.m_OrgNo ) {
		case 0:
			SetShowTailLight(false);
			OutLightMat[0].SetColor(Define.Shader_EmissionColor,Color.white*5);
			OutLightMat[1].SetColor(Define.Shader_EmissionColor,Color.white*3);
			OutLightMat[3].SetColor(Define.Shader_EmissionColor,Color.white*5);
			break;
		case 6:
			OutLightMat[0].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));
			OutLightMat[1].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));
			OutLightMat[3].SetColor(Define.Shader_EmissionColor,Color.red);
			SetActiveLight( false );
			SetShowTailLight(true);
			break;
		default:
			SetShowTailLight(false);
			break;
		}
		// The emission colours are cached only after the per-car overrides, so LightEmission holds
		// the final values.
		for( int i = 0; i < OutLightMat.Length; i ++ ) {
			LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}

	}

	public override void BlindAtk(bool flg)
	{
		base.BlindAtk(flg);

		switch( mBody.m_OrgNo ){
		case 6:
			// On the rear car, the tail light is hidden while flg is true and shown again when it
			// is false.
			SetShowTailLight( (!flg) );
			break;
		}
	}


	public override void ChangeColor( int body_color )
	{
		base.ChangeColor( body_color );

		// The body-number material is assigned after the base call, so it ends up on BodyNo
		// whatever the base did.
		if (BodyNo != null) { BodyNo.material = BodyNoMat; }
	}

	int old_huriko = -100;
	void UpdateHuriko()
	{
		huriko_rot.z = HurikoRot.Get();
		HurikoRotT.localRotation = Quaternion.Euler( huriko_rot );
	}

	public override void StartHurikoAnime()
	{
		//やり直し防止
		if( old_huriko == mBody.GetHuriko() ) { return; }
		old_huriko = mBody.GetHuriko();

		base.StartHurikoAnime();

		// The tilt target is lean × HurikoAngle × huriko_dir. UpdateHuriko is called right away so
		// the rotation updates this frame.
		HurikoRot.MathChangeEnd(
			cInter.eInter.eSub, mBody.GetHuriko()*mBody.mOrgInfo.pNotch_Info.HurikoAngle*huriko_dir, 2f, false );
		UpdateHuriko();

		// Only cars other than car 0 get a random 0 to 0.15 change to how high or low the mobs
		// rise, so the lead car's mobs always reach the same height.
		float up_sub=0f;
		float btm_sub=0f;
		if( mBody.m_OrgNo != 0 ) {
			up_sub = Random.Range(0f, 0.15f);
			btm_sub = -Random.Range(0f, 0.15f);
		}

		// The sign of lean × huriko_dir picks the side. For example, on car 6 a lean of 1 gives
		// -1, so this branch runs: the right mob moves out toward 2.7 and the left mob goes back
		// to 0 and its resting heights. A product of zero returns both mobs, and in that case
		// UpdateMobLPos hides each one once its X is exactly 0.
		if( mBody.GetHuriko()*huriko_dir < 0 ) {
			MobR_PosX.MathChangeEnd(cInter.eInter.eSub,2.7f, 0.5f,false);
			MobR_UpY.MathChangeEnd(cInter.eInter.eAdd, 0.97f+up_sub, 0.7f,false);
			MobR_BtmY.MathChangeEnd(cInter.eInter.eAdd, -0.7f+btm_sub, 0.7f,false);
			MobL_PosX.MathChangeEnd(cInter.eInter.eAdd,0f, 0.5f,false);
			MobL_UpY.MathChangeEnd(cInter.eInter.eAdd,-0.24f, 0.5f,false);
			MobL_BtmY.MathChangeEnd(cInter.eInter.eAdd,0.12f, 0.5f,false);
		}
		else if( mBody.GetHuriko()*huriko_dir > 0 ) {
			MobL_PosX.MathChangeEnd(cInter.eInter.eSub,-2.7f, 0.5f,false);
			MobL_UpY.MathChangeEnd(cInter.eInter.eAdd, 0.97f+up_sub, 0.7f,false);
			MobL_BtmY.MathChangeEnd(cInter.eInter.eAdd, -0.7f+btm_sub, 0.7f,false);
			MobR_PosX.MathChangeEnd(cInter.eInter.eAdd,0f, 0.5f,false);
			MobR_UpY.MathChangeEnd(cInter.eInter.eAdd,-0.24f, 0.5f,false);
			MobR_BtmY.MathChangeEnd(cInter.eInter.eAdd,0.12f, 0.5f,false);
		}
		else {
			MobL_PosX.MathChangeEnd(cInter.eInter.eAdd,0f, 0.5f,false);
			MobL_UpY.MathChangeEnd(cInter.eInter.eSub,-0.24f, 0.25f,false);
			MobL_BtmY.MathChangeEnd(cInter.eInter.eSub,0.12f, 0.25f,false);
			MobR_PosX.MathChangeEnd(cInter.eInter.eAdd,0f, 0.5f,false);
			MobR_UpY.MathChangeEnd(cInter.eInter.eSub,-0.24f, 0.25f,false);
			MobR_BtmY.MathChangeEnd(cInter.eInter.eSub,0.12f, 0.25f,false);
		}
		UpdateMobLPos();
	}

	bool is_mob_update=false;
	float rot_t=0f;

	public override void
	UpdateHuriko( float t )
	{
		//モブ関連
		is_mob_update = false;
		if( MobL_PosX.IsStop() == false ) {
			is_mob_update = true;
			MobL_PosX.UpDate(t);
		}
		// The bottom value is only advanced when the up value is still moving. Every
		// StartHurikoAnime branch gives each Up/Btm pair the same duration, so the two stop
		// together.
		if( MobL_UpY.IsStop() == false ) {
			is_mob_update = true;
			MobL_UpY.UpDate(t);
			MobL_BtmY.UpDate(t);
		}
		if( MobR_PosX.IsStop() == false ) {
			is_mob_update = true;
			MobR_PosX.UpDate(t);
		}
		if( MobR_UpY.IsStop() == false ) {
			is_mob_update = true;
			MobR_UpY.UpDate(t);
			MobR_BtmY.UpDate(t);
		}

		if( is_mob_update == true ) {
			UpdateMobLPos();
		}

		//speed
		rot_t = t*mBody.GetSpeed();
		if( rot_t < 0.0167f ) { rot_t = 0.0167f;}
		if( rot_t > 0.1f ) { rot_t = 0.1f;}
		Mob_RotZ.UpDate(rot_t);
		Mob_UpRotZ.UpDate(rot_t);
		Mob_BtmRotZ.UpDate(rot_t);

		// The right mobs use the same curves with a factor of -1, so they sway as a mirror of the
		// left ones.
		SingletonMonoBehaviour<cGameMgr>.Instance.SetRotZ(MobL, Mob_RotZ, 0f, 1);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetRotZ(MobL_Up, Mob_UpRotZ,0f, 1);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetRotZ(MobL_Btm, Mob_BtmRotZ,0f, 1);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetRotZ(MobR, Mob_RotZ, 0f, -1);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetRotZ(MobR_Up, Mob_UpRotZ,0f, -1);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetRotZ(MobR_Btm, Mob_BtmRotZ,0f, -1);

		base.UpdateHuriko(t);

		//振り子
		if( HurikoRot.IsStop() == false ) {
			HurikoRot.UpDate(t);
			UpdateHuriko();
		}
	}

	void UpdateMobLPos()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SetPosX(MobL, MobL_PosX);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetPosY(MobL_Up, MobL_UpY);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetPosY(MobL_Btm, MobL_BtmY);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetPosX(MobR, MobR_PosX);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetPosY(MobR_Up, MobR_UpY);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetPosY(MobR_Btm, MobR_BtmY);
		// A mob is visible only while its X value is not exactly 0, so it hides itself when it has
		// fully gone back in.
		MobL.gameObject.SetActive(MobL_PosX.Get()==0f?false:true);
		MobR.gameObject.SetActive(MobR_PosX.Get()==0f?false:true);
	}
	public override void ChangeForTex(int no)
	{
		base.ChangeForTex(no);
		// Modes 1 and 2 show the Kaiso board. Every other mode shows the normal board.
		if( KaisoKanban != null )	{ KaisoKanban.SetActive(no==1||no==2); }
		if( NormKanban != null )	{ NormKanban.SetActive(no!=1&&no!=2); }
	}
	public override void KaisoToDuel()
	{
		if( KaisoKanban != null )	{ KaisoKanban.SetActive(true); }
		if( NormKanban != null )	{ NormKanban.SetActive(false); }
	}
}
