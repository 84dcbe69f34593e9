/*
 * Configures and animates one JR2000 car on top of TrainBodyData, with behavior chosen by the
 * car's mBody.m_OrgNo position. InitTrainBodyData turns reversed cars around and points the
 * previous car's gangway targets at this car. TrainOrgCreateComp then caches materials, toggles
 * side decorations, sets light colors and snapshots the emissions. Positions 2 to 5 react only to
 * TarbineSmoke and TarbinStart, and all other positions react only to EngineStart; EngineStop
 * applies to every car. Each frame, UpdateProc steps the LED offset and turbine volume, and
 * UpdateHuriko steps the tilt rotation and feeds speed to the smoke.
 */
using UnityEngine;
using System.Collections;

public class JR2000Body : TrainBodyData {
    [Header("JR2000Body")]
    //ナンバーMesh
    public MeshRenderer BodyNo;
    /// <summary>
    /// Instance taken from BodyNo in TrainOrgCreateComp. SetTex only retextures once this is set,
    /// so ChangeColor before that call leaves the number untouched.
    /// </summary>
    Material BodyNoMat;

    //GTLogo
    public MeshRenderer GTLogo;
    Material GTLogoMat;

    //走行スモーク
    public TarbineSmoke mTarbineSmoke;

    //ふりこAnime
    public Transform HurikoRotT;
    public Transform BodyRot;
    /// <summary>
    /// Interpolated z angle for HurikoRotT. StartHurikoAnime sets its target, and
    /// UpdateHuriko(float) steps it each frame.
    /// </summary>
    public cInter HurikoRot = new cInter();
    /// <summary>
    /// Set to -1 when Init turns the body 180 degrees, so the speed handed to the smoke is
    /// expressed in the body's own facing.
    /// </summary>
    int body_dir = 1;

    //側面アクセントナンバー
    public GameObject SideNo1;
    public GameObject SideNo2;
    public GameObject SideNo3;
    public GameObject SideNo4;

    //先頭車側面
    public GameObject SideBody0;
    public GameObject SideBody1;

    public BGMPlayer TarbinAudio;
    /// <summary>
    /// Only z is ever written, so x and y of the tilt rotation stay 0.
    /// </summary>
    Vector3 huriko_rot = Vector3.zero;

    float speed_dir = 0.0f;

    /// <summary>
    /// -1 means nothing saved yet. OnDisable stores the loop's playback time and OnEnable seeks
    /// back to it.
    /// </summary>
    float play_time = -1.0f;

    Vector2 led_uv = Vector2.zero;
    cInter LedUV = new cInter();

    /// <summary>
    /// Reset to -100 in TrainOrgCreateComp so the next StartHurikoAnime does not match the cached
    /// value and re-applies the tilt, unless GetHuriko itself returns -100.
    /// </summary>
    int old_huriko = -100;

    private void UpdateHuriko() {
        huriko_rot.z = HurikoRot.Get();
        HurikoRotT.localRotation = Quaternion.Euler(huriko_rot);
    }

    ParticleSystem.MinMaxCurve particle_carve;

    Vector3 particle_rot = Vector3.zero;

    void OnEnable() {
        if (play_time > 0.0f && TarbinAudio != null) {
            // Adds 0 to 5 seconds of random offset, so a loop saved at 12.0 resumes somewhere
            // between 12.0 and 17.0.
            TarbinAudio.SetTime(play_time + UnityEngine.Random.Range( 0.0f, 5.0f));
        }
    }

    void OnDisable() {
        if (TarbinAudio != null) {
            play_time = TarbinAudio.Loop_Player.time;
        }
    }

    public override void InitTrainBodyData(TrainOrg p) {
        // Init reads mBody and the offset fields, so the base setup must run first.
        base.InitTrainBodyData(p);
        Init();
    }

    void Init() {

        mTarbineSmoke.Init();

        switch (mBody.m_OrgNo) {
        // Positions 1 and 7 turn BodyRot around and point the previous car's back gangway, coupler
        // and hose targets at this car's back parts.
        case 1://先頭車逆回転.
        case 7://先頭車逆回転入力あり.
            fBodyOffset *= -1.0f;
            BodyRot.localRotation = Quaternion.Euler(0, 180, 0);
            body_dir = -1;
            if (mBody.PrevTrainBody != null) {
                mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;	//前の車両のロングシート方向ホロを変更
                mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;	//前の車両のロングシート方向連結面を変更
                // Left and right hoses are crossed because this body faces backwards.
                mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
                mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
            }
            break;
        case 3://台車位置調整
        // Same as 1 and 7, except the previous car's hoses are null-checked before use.
        case 5:
            fBodyOffset *= -1.0f;
            BodyRot.localRotation = Quaternion.Euler(0, 180, 0);
            body_dir = -1;
            if (mBody.PrevTrainBody != null) {
                mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;	//前の車両のロングシート方向ホロを変更
                mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;	//前の車両のロングシート方向連結面を変更
                if (mBody.PrevTrainBody.mTrainBodyData.BackL_Hose != null) {
                    mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
                }
                if (mBody.PrevTrainBody.mTrainBodyData.BackR_Hose != null) {
                    mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
                }
            }
            break;
        case 0:	//先頭車正回転.
            break;
        // Forward-facing middle cars point the previous car's front gangway and coupler targets at
        // their own front parts.
        default:
            if (mBody.PrevTrainBody != null) {
                mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo = FrontHolo;	//前の車両のロングシート方向ホロを変更
                mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo = FrontRen;	//前の車両のロングシート方向連結面を変更
            }
            break;
        }

        if (BodyOffset != null) {
            // fBodyOffset may already be negated by the switch above, so reversed cars shift the
            // other way. The joint and pantograph shifts depend on the same BodyOffset check.
            BodyOffset.localPosition += new Vector3(0.0f, 0.0f, fBodyOffset);
            mBody.FJ.transform.localPosition += new Vector3(0.0f,0.0f,FJOffset);
            mBody.BJ.transform.localPosition += new Vector3(0.0f,0.0f,BJOffset);
            mBody.PantaTree.transform.localPosition += new Vector3(0.0f, 0.0f, PantaOffset);
        }
    }

    //さいごに
    public override void TrainOrgCreateComp() {
        old_huriko = -100;
        base.TrainOrgCreateComp();

        if (BodyNo != null) {
            // Renderer.material gives this renderer its own material instance, so later
            // retexturing affects only this car.
            BodyNoMat = BodyNo.material;
        }
        if (GTLogo != null) {
            GTLogoMat = GTLogo.material;
        }

        if(SideNo1 != null) {
            // Each of the positions 2 to 5 shows one matching side number; every other position
            // hides all four.
            SideNo1.SetActive(mBody.m_OrgNo == 2);
        }
        if (SideNo2 != null) {
            SideNo2.SetActive(mBody.m_OrgNo == 3);
        }
        if (SideNo3 != null) {
            SideNo3.SetActive(mBody.m_OrgNo == 4);
        }
        if (SideNo4 != null) {
            SideNo4.SetActive(mBody.m_OrgNo == 5);
        }

        if (SideBody0 != null) {
            SideBody0.gameObject.SetActive(mBody.m_OrgNo == 2 || mBody.m_OrgNo == 4);
        }
        if (SideBody1 != null) {
            SideBody1.gameObject.SetActive(mBody.m_OrgNo == 3 || mBody.m_OrgNo == 5);
        }	

		// Slot 3 and slot 4 of OutLightMat get per-position colors. Position 0 makes slot 3 white
		// with doubled emission and slot 4 dark red with no emission. Position 7 dims slot 3,
		// makes slot 4 fully red, and turns its lights off while showing the tail light. All other
		// positions get the dim values.
		switch (mBody.m_OrgNo) {
		case 0:	//先頭車だけはこのタイミングで作る.
			SetShowTailLight(false);
			OutLightMat[3].SetColor (Define.Shader_Color, Color.white);
			OutLightMat[3].SetColor (Define.Shader_EmissionColor, Color.white*2.0f);
			OutLightMat[4].SetColor (Define.Shader_Color, new Color(0.2f, 0.0f, 0.0f));
			OutLightMat[4].SetColor (Define.Shader_EmissionColor, new Color(0.0f, 0.0f, 0.0f));
			break;
		case 7://終端側.
			OutLightMat[3].SetColor (Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f) );
			OutLightMat[3].SetColor (Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
			OutLightMat[4].SetColor (Define.Shader_Color, Color.red );
			OutLightMat[4].SetColor (Define.Shader_EmissionColor, Color.red);
			SetActiveLight (false);
			SetShowTailLight(true);
			break;
		case 1:
		case 6:
			OutLightMat[3].SetColor (Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));
			OutLightMat[3].SetColor (Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
			OutLightMat[4].SetColor (Define.Shader_Color, new Color(0.2f, 0.0f, 0.0f));
			OutLightMat[4].SetColor (Define.Shader_EmissionColor, new Color(0.0f, 0.0f, 0.0f));
			SetShowTailLight (false);
			break;
		default:
			OutLightMat[3].SetColor (Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));
			OutLightMat[3].SetColor (Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));
			OutLightMat[4].SetColor (Define.Shader_Color, new Color(0.2f, 0.0f, 0.0f));
			OutLightMat[4].SetColor (Define.Shader_EmissionColor, new Color(0.0f, 0.0f, 0.0f));
			SetShowTailLight (false);
			break;
		}

        // Must run after the colors are set, so that LightEmission holds this position's values.
        // It also assumes LightEmission is at least as long as OutLightMat.
        for (int i = 0; i < OutLightMat.Length; i++) {
            LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
        }
    }


    public override void EngineStart() {
        // The middle cars 2 to 5 are started through TarbineSmoke and TarbinStart instead.
        if (mBody.m_OrgNo >= 2 && mBody.m_OrgNo <= 5) {
            return;
        }
        base.EngineStart();
        if (gameObject.activeInHierarchy) {
            // Start times are staggered by 0.1 s per position, so position 7 waits 0.7 s.
            // Coroutines need an active object, so an inactive car starts at once.
            StartCoroutine(_EngineStart(mBody.m_OrgNo * 0.1f));
        } else {
            _engine_start();
        }
    }

    IEnumerator _EngineStart(float t) {
        float time1 = Time.realtimeSinceStartup;
        // realtimeSinceStartup is not scaled by Time.timeScale, so the stagger holds even when
        // game time is slowed or stopped.
        while (Time.realtimeSinceStartup - time1 < t) {
            yield return null;
        }

        _engine_start();
    }

    void _engine_start() {

        mTarbineSmoke.EngineStart();

        // Without the player or the manager's EngineSound, only the smoke starts.
        if (TarbinAudio != null && SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.EngineSound != null) {
            TarbinAudio.gameObject.SetActive(true);
            TarbinAudio.Play(SingletonMonoBehaviour <cGameMgr>.Instance.SoundMgr.EngineSound.loop, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.EngineSound.sound_table, true, 100.0f,-1.0f);
            // EngineStop clears this flag again.
            TarbinAudio.Loop_Player.playOnAwake = true;
            // Applies the volume right away instead of waiting for the next UpdateProc.
            TarbineSoundUpdate();
        }
    }

    public override void TarbineSmoke() {
        // Only the middle cars 2 to 5 carry turbine smoke.
        if (mBody.m_OrgNo < 2 || mBody.m_OrgNo > 5) {
            return;
        }
        base.TarbineSmoke();
        mTarbineSmoke.EngineStart();
    }

    public override void TarbinStart() {
        if (mBody.m_OrgNo < 2 || mBody.m_OrgNo > 5) {
            return;
        }

        base.TarbinStart();

        mTarbineSmoke.TarbineStart();

        // Same sequence as _engine_start, but with the TarbineLoop sound.
        if (TarbinAudio != null && SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbineLoop != null ) {
            TarbinAudio.gameObject.SetActive(true);
            TarbinAudio.Play(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbineLoop.loop, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbineLoop.sound_table, true, 100.0f,-1.0f);
            TarbinAudio.Loop_Player.playOnAwake = true;
            TarbineSoundUpdate();
        }
    }
    public override void EngineStop() {
        base.EngineStop();

        mTarbineSmoke.EngineStop();
        if (TarbinAudio != null) {
            // A zero argument stops the loop immediately, for every position.
            TarbinAudio.Stop(0.0f);
            TarbinAudio.Loop_Player.playOnAwake = false;
        }
    }

    public override void BlindAtk(bool flg) {
        base.BlindAtk(flg);

		// Only the end car 7 reacts: it hides its tail light while flg is true.
		switch (mBody.m_OrgNo) {
		case 7:
            SetShowTailLight(!flg);
			break;
		}
    }

    //色変え
    public override void ChangeColor(int body_color) {
        SetTex(body_color);
        base.ChangeColor(body_color);

    }

    void SetTex(int body_color) {

        // The texture index is the position, mirrored when IsTrainRect is true. With 8 bodies,
        // position 0 loads jr2000_no7 and position 7 loads jr2000_no0.
        int color = mBody.m_OrgNo;
        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) {
            color = mTrainOrg.BodyList.Length-1 - mBody.m_OrgNo;	//禅寺坂は逆.
        }

        if (BodyNoMat != null && BodyNo != null) {
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("jr2000_no" + color.ToString(), BodyNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
            BodyNo.material = BodyNoMat;
        }
    }

    public override void UpdateProc(float t) {
        base.UpdateProc(t);
        // The LED offset is touched only while LedUV is moving.
        if (!LedUV.IsStop()) {
            LedUV.UpDate(t);
            UpdateLEDUV();
        }

        // Volume is re-read every frame, but only while the audio object is active.
        if (TarbinAudio != null) {
            if (TarbinAudio.gameObject.activeInHierarchy) {
                TarbineSoundUpdate();
            }
        }
    }

    public override void ChangeForTex(int no) {
        base.ChangeForTex(no);
    }

    public override void KaisoToDuel() {
        // Starts a timed LedUV transition, which UpdateProc then steps.
        LedUV.Set(cInter.eInter.eFlat,0.5f,0.0f,3.0f);
    }

    void UpdateLEDUV() {
        // Only the vertical offset moves; x stays 0.
        led_uv.y = LedUV.Get();
        switch (mBody.m_OrgNo) {
        case 0:	//先頭車
        case 7:	//グロ
            //行先表示UV.
            MeshTexList[0].Target.materials[MeshTexList[0].MatIndex].SetTextureOffset(Define.Shader_MainTex, led_uv);
            break;
        }
    }

    public override void StartHurikoAnime() {
        // Returns early when the tilt value has not changed, so an identical call does not restart
        // the interpolation.
        if (old_huriko == mBody.GetHuriko()) {
            return;
        }

        old_huriko = mBody.GetHuriko();

        base.StartHurikoAnime();

        // The value passed is GetHuriko() times the notch info's HurikoAngle, so a tilt of 2 with
        // an angle of 1.5 passes 3.
        HurikoRot.MathChangeEnd(cInter.eInter.eSub, mBody.GetHuriko() * mBody.mOrgInfo.pNotch_Info.HurikoAngle, 1.0f,false);

        UpdateHuriko();
    }

    public override void UpdateHuriko(float t) {
        base.UpdateHuriko(t);

        if (!HurikoRot.IsStop()) {
            HurikoRot.UpDate(t);
            UpdateHuriko();
        }

        // Runs on every call, even when the tilt is idle, so the smoke always receives the current
        // frame speed.
        mTarbineSmoke.UpdateSmoke(t, mBody.GetSpeedNoTimeScale_Frame() * body_dir);
    }

    void TarbineSoundUpdate() {

        // Only train 0 uses the UI's TarbineSoundVol, and only when the UI and its sound exist.
        // Every other case uses MasterTarbinVol.
        if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null && SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mTrainSound != null && mBody != null && mBody.mParentOrg.TrainNo == 0) {
            TarbinAudio.OverRideVol(SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mTrainSound.TarbineSoundVol,true);
        } else {
            TarbinAudio.OverRideVol(SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol, true);
        }
    }

    //カメラ切り替え時に呼ばれる
    public override void ChangeCam() {
        base.ChangeCam();
    }
}
