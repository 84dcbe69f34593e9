/*
 * Sets up one JR223 car on TrainBodyData. Init shifts the body and joints by configured offsets
 * and points the previous car's back gangway, coupler and hose targets at this car, turning
 * position 7 around. TrainOrgCreateComp builds the rope, sets the horn volume and makes per-car
 * number materials textured by car index. It then colors the lights per position and snapshots
 * their emissions. ChangeColor shows decorations for the chosen livery and retextures RapidMesh,
 * and each frame UpdateProc steps the LED offset on RapidMeshMat and, for livery 0, the rope.
 */
using UnityEngine;

public class JR223Body : TrainBodyData {
    [Header("JR223Body")]
    public MeshRenderer Mask;

    //H2000ヘッドマークオブジェクト
    public GameObject H2000Obj;
    public MeshRenderer H2000NoMesh;
    Material H2000NoMat;

	//後ろガラスのロープ
	public GameObject RopeObj;

	//ガラスのホロ.
	public GameObject HoloObj;

	//車内灯
    public GameObject KankuObj;

    //ナンバーMesh
    public MeshRenderer BodyNo;	//無効禅寺坂
    Material BodyNoMat;
    public MeshRenderer GosyaNo;
    Material GosyaNoMat;
    public MeshRenderer FrontBodyNo;
    Material FrontBodyNoMat;
    /// <summary>
    /// A separate copy of FrontBodyNoMat made with MgrInstantiate and given its own texture. SetTex
    /// swaps to it for livery 3.
    /// </summary>
    Material FrontBodyNoH2000Mat;
    //ラピートMesh
    public MeshRenderer RapidMesh;
    /// <summary>
    /// Re-read from RapidMesh in several methods. UpdateLEDUV writes its texture offset and does
    /// nothing while it is null.
    /// </summary>
    Material RapidMeshMat;

	//引き幕
	public JR223Rope mRope;

    public Vector3 MaskTrailPos;
    public Vector3 MaskTrailScale;

    Vector2 led_uv = Vector2.zero;
    cInter LedUV = new cInter();

    public AudioSource JR223HoneSource;
    public override void PlayHone(AudioClip sound) {
        // A call made while a horn is sounding is ignored, so overlapping horns never cut each
        // other off. JR223HoneSource must be assigned.
        if (JR223HoneSource.isPlaying) {
            return;
        }
        JR223HoneSource.clip = sound;
        JR223HoneSource.Play();
    }

    public override void InitTrainBodyData(TrainOrg p) {
        base.InitTrainBodyData(p);
        Init();
    }

    //車両の奥行きをBodyを動かして長さを調整. 前方から押し込んで縮めていく.
    void Init() {
        // Offsets apply to every position. The pantograph shift is applied only for position 7
        // inside the switch.
        if (BodyOffset != null) {
            BodyOffset.localPosition += new Vector3(0.0f, 0.0f, fBodyOffset);
            mBody.FJ.transform.localPosition += new Vector3(0.0f,0.0f,FJOffset);
            mBody.BJ.transform.localPosition += new Vector3(0.0f,0.0f,BJOffset);
        }

        switch (mBody.m_OrgNo) {
        case 0:	//先頭車正回転.
            break;
        case 7://終端車回転.
            // Turns this whole transform, not a child, for the end car.
            transform.localRotation = Quaternion.Euler(0.0f,180.0f,0.0f);
            mBody.PantaTree.transform.localPosition += new Vector3(0.0f, 0.0f, PantaOffset);

            if (mBody.PrevTrainBody != null) {
                mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;	//前の車両のロングシート方向ホロを変更
                mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;	//前の車両のロングシート方向連結面を変更
                // Hoses are crossed because this car faces backwards.
                mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
                mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
            }
            break;
        default:
            if (mBody.PrevTrainBody != null) {
                // Middle cars face forward, so the previous car's back targets point at this car's
                // front parts with the hoses uncrossed.
                mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = FrontHolo;	//前の車両のロングシート方向ホロを変更
                mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = FrontRen;	//前の車両のロングシート方向連結面を変更
                mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = FrontL_Hose;
                mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = FrontR_Hose;
            }
            break;
        }
    }

    //さいごに
    public override void TrainOrgCreateComp() {
        base.TrainOrgCreateComp();
        if (mRope != null) {
            // Built only after the base setup has finished.
            mRope.Create();
        }

        if (JR223HoneSource != null) {
            // Read once at creation; later master volume changes are not picked up here.
            JR223HoneSource.volume = SingletonMonoBehaviour<cGameMgr>.Instance.MasterSEVol.Get();
        }

        //色は中古基準.
        int color = mBody.m_OrgNo;
        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) {
            // Mirrors the index: with 8 bodies, position 2 uses textures ending in 5.
            color = mTrainOrg.BodyList.Length-1 - mBody.m_OrgNo;	//禅寺坂は逆.
        }

        if (BodyNo != null) {
            BodyNoMat = BodyNo.material;
            // GosyaNo is read inside the BodyNo check, so it must be assigned whenever BodyNo is.
            GosyaNoMat = GosyaNo.material;

            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_side_no" + color.ToString(), BodyNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_no" + color.ToString(), GosyaNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
        }
        if (FrontBodyNo != null) {
            FrontBodyNoMat = FrontBodyNo.material;
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_frontno" + color.ToString(), FrontBodyNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);

            // Copied after FrontBodyNoMat is textured, then retextured, so the two materials end
            // up with different number images.
            FrontBodyNoH2000Mat = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<Material>(FrontBodyNoMat);
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_hq_frontno" + color.ToString(), FrontBodyNoH2000Mat, FilterMode.Bilinear, TextureWrapMode.Clamp);

        }
        if (H2000NoMesh != null) {
            H2000NoMat = H2000NoMesh.material;
            SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_h2000_" + color.ToString(), H2000NoMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
        }

		// Position 0 brightens slot 3, dims slot 4 to dark red, and gives slot 5 a strong orange
		// emission. Position 7 dims slots 3 and 5, makes slot 4 red, and turns its lights off
		// while showing the tail light. Other positions keep their material colors and only hide
		// the tail light.
		switch (mBody.m_OrgNo) {
		case 0://先頭車だけはこのタイミングで作る.
			OutLightMat[3].SetColor (Define.Shader_EmissionColor, new Color(1.57f, 1.57f, 1.57f, 1.0f));
			OutLightMat[4].SetColor (Define.Shader_Color, new Color(0.2f, 0.0f, 0.0f));
			OutLightMat[4].SetColor (Define.Shader_EmissionColor, new Color(0.05f, 0.0f, 0.0f));
			OutLightMat[5].SetColor (Define.Shader_EmissionColor, new Color(2.1f, 1.3f, 0.0f, 1.0f));
			SetShowTailLight(false);
			break;
		case 7://終端側.
			OutLightMat[3].SetColor (Define.Shader_EmissionColor, new Color(0.1f, 0.1f, 0.1f));
			OutLightMat[4].SetColor (Define.Shader_Color, Color.red );
			OutLightMat[4].SetColor (Define.Shader_EmissionColor, Color.red);
			OutLightMat[5].SetColor (Define.Shader_EmissionColor, new Color(0.1f, 0.1f, 0.0f));
			SetActiveLight (false);
			SetShowTailLight(true);
			break;
		default:
			SetShowTailLight (false);
			break;
		}

        // Runs after the colors are set, so LightEmission holds the per-position values.
        for (int i = 0; i < OutLightMat.Length; i++) {
            LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
        }
    }

    public override void BlindAtk(bool flg) {
        base.BlindAtk(flg);

		switch (mBody.m_OrgNo) {
		case 7:
			SetShowTailLight (!flg);
            //ロングシートの時は前照灯なし
            if (mTrainOrg.BodyColorIndex == 0) {
                SetShowFlontLight(false);
            }
            break;
		}
    }

    //色変え
    public override void ChangeColor(int body_color) {

        // Restores the cached materials first, choosing the H2000 front number for livery 3.
        SetTex(body_color);

        if (H2000Obj != null) {
            // Livery 3 shows the H2000 mark, 0 the rope, and 5 or 6 the holo. Only 5 shows
            // KankuObj, and every livery below 5 shows Mask, which has no null check.
            H2000Obj.gameObject.SetActive(body_color == 3);
        }
        if (RopeObj != null) {
            RopeObj.SetActive(body_color == 0);
        }
        if (HoloObj != null) {
            HoloObj.SetActive(body_color == 5 || body_color == 6);
        }
        if (KankuObj != null) {
            KankuObj.SetActive(body_color == 5);
        }
        Mask.gameObject.SetActive((body_color < 5));
        base.ChangeColor(body_color);

        // ChangeRapid chooses its texture from mTrainOrg.BodyColorIndex, not from body_color.
        ChangeRapid();

    }

    void SetTex(int body_color) {

        if (BodyNo != null) {
            BodyNo.material = BodyNoMat;
        }
        if (GosyaNo != null) {
            GosyaNo.material = GosyaNoMat;
        }
        if (FrontBodyNo != null) {
            if (body_color == 3) {
                FrontBodyNo.material = FrontBodyNoH2000Mat;
            } else {
                FrontBodyNo.material = FrontBodyNoMat;
            }
        }
        if (H2000NoMesh != null) {
            H2000NoMesh.material = H2000NoMat;
        }
    }

    public override void UpdateProc(float t) {
        base.UpdateProc(t);
        if (!LedUV.IsStop()) {
            LedUV.UpDate(t);
            UpdateLEDUV();
        }

        // The rope swings with body speed only in livery 0.
        if (mTrainOrg.BodyColorIndex == 0 && mRope != null) {
            mRope.UpdateRope(mBody.GetSpeed(),t);
        }

    }

    public override void ChangeForTex(int no) {
        base.ChangeForTex(no);
        // A value of 2 keeps the current destination texture. A value of 1 moves the LED offset to
        // 0.0, and any other value moves it to 0.5.
        if (no != 2) {
            ChangeRapid();
        }

        if (no == 1) {
            LedUV.Set(0.0f);
        } else {
            LedUV.Set(0.5f);
        }

        if (RapidMesh != null) {
            // Re-read even when ChangeRapid was skipped, so the offset below lands on the
            // renderer's current material.
            RapidMeshMat = RapidMesh.material;
        }

        UpdateLEDUV();
    }

    void ChangeRapid() {
        if (RapidMesh != null) {
            RapidMeshMat = RapidMesh.material;
            // Liveries 1, 2, 3 and 5 get their own textures, and every other index, including 0, 4
            // and 6, uses 223_rapid.
            switch (mTrainOrg.BodyColorIndex) {
            case 1:
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_local", RapidMeshMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
                break;
            case 2:
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_kosei", RapidMeshMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
                break;
            case 3:
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_hq", RapidMeshMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
                break;
            case 5:
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_hanwa", RapidMeshMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
                break;
            default:
                SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("223_rapid", RapidMeshMat, FilterMode.Bilinear, TextureWrapMode.Clamp);
                break;
            }
            RapidMesh.material = RapidMeshMat;
        }
    }

    public override void KaisoToDuel() {
        // Starts a timed LedUV transition, and refreshes RapidMeshMat so that UpdateProc writes
        // each step to the current material.
        LedUV.Set(cInter.eInter.eFlat,0.0f,0.5f,3.0f);

        if (RapidMesh != null) {
            RapidMeshMat = RapidMesh.material;
        }
    }

    void UpdateLEDUV() {
        // Only the vertical offset moves; x stays 0.
        led_uv.y = LedUV.Get();
        if (RapidMeshMat != null) {
            RapidMeshMat.SetTextureOffset(Define.Shader_MainTex, led_uv);
        }
    }
}
