/*
 * Sets up one car of a six-car train on top of TrainBodyData and keeps its number plates and a
 * spinning effect in step with the chosen colour. InitTrainBodyData runs Init, which applies the
 * configured z offsets, turns cars 1, 3 and 5 around, places the pantograph tree for each car
 * index and links the previous car's gangway and hose parts to this car's matching parts.
 * TrainOrgCreateComp runs after the whole train exists: it caches the number materials, sets the
 * outer light colours on the first and last car and records their emission. ChangeColor needs
 * those cached materials. UpdateProc spins two transforms and drives two particle rates while
 * MikuRect is active.
 */
using UnityEngine;

public class RapitBody : TrainBodyData
{
	[Header("RapitBody")]
	
	public MeshRenderer		BodyNo;
	/// <summary>
	/// Per-renderer material taken in TrainOrgCreateComp; it is null until then, so SetTex skips
	/// the body number if it is called earlier.
	/// </summary>
	Material 	BodyNoMat;
	public MeshRenderer		BodyIndexNo;
	Material 	BodyIndexNoMat;
	public GameObject		GionLogo;

	public GameObject		MikuRect;			//miku
	public Transform		Miku_Rot_R;
	public Transform		Miku_Rot_L;
	public ParticleSystem 	MikuPerL;
	/// <summary>
	/// Emission module copied from MikuPerL in Init; UpdateProc writes its rate, which goes through
	/// to the particle system.
	/// </summary>
	public ParticleSystem.EmissionModule MikuEmL;
	public ParticleSystem	MikuPerR;
	public ParticleSystem.EmissionModule MikuEmR;
	/// <summary>
	/// Rotation speed factor for the current update, clamped to 1..20 before it is used for
	/// rotation.
	/// </summary>
	private float rot_speed;
	/// <summary>
	/// Degrees per second that each unit of rot_speed adds to the spin.
	/// </summary>
	public	float rot_per = 90;
	/// <summary>
	/// Euler angle shared by both spinning transforms; only x grows, and it is never wrapped.
	/// </summary>
	Vector3	rot = Vector3.zero;

	//-----------------------------------------------------------------------
	// 車体情報設定
	//-----------------------------------------------------------------------
	public override void InitTrainBodyData(TrainOrg p)
	{
		base.InitTrainBodyData(p);
		Init();
	}

	/// <summary>
	/// 全体Offset・ホロ・レンをつける
	/// </summary>
	void Init()
	{
		if(null != MikuPerL)
		{
			MikuEmL = MikuPerL.emission;
		}
		if(null != MikuPerR)
		{
			MikuEmR = MikuPerR.emission;
		}

		//全体Offsetつける(車体個別はNewTrainOffset.txtに記述)
		if(null != BodyOffset)
		{
			// Offsets are added with +=, so Init must run only once per car or they stack.
			BodyOffset.localPosition += new Vector3(0,0,fBodyOffset);	//台車への隙間

			mBody.FJ.transform.localPosition += new Vector3(0,0,FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0,0,BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);
		}

		// Cars 0 and 5 are the ends, cars 1 and 3 are reversed, and any other index (2, 4) takes
		// the default branch.
		switch(mBody.m_OrgNo)			//車体No
		{
		case 0://Top
			// Assigning the position here replaces the PantaOffset just added, so PantaOffset has
			// no effect on this car.
			mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,0f);
			break;
		case 1:
		case 3:
			//回転
			transform.localRotation = Quaternion.Euler(0,180,0);			//車体
			mBody.PantaTree.transform.localRotation = Quaternion.Euler(0,180,0);				//パンタ
			if(mBody.m_OrgNo == 1)
			{
				mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,-1.9f);
			}
			else
			{
				//計算合わせ
				BodyOffset.localPosition = new Vector3(0,0,0.4f);
				mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,-1);
			}

			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				// The previous car (0 or 2) is not turned, so its back faces this reversed car's
				// back; left and right swap because the two ends face each other.
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
			break;
		case 5://Last
			//回転
			transform.localRotation = Quaternion.Euler(0,180,0);			//車体
			mBody.PantaTree.transform.localRotation = Quaternion.Euler(0,180,0);				//パンタ
			mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,0);

			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				// Car 4 is not turned, so its back meets this reversed car's back, with left and
				// right hoses swapped.
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
			break;
		default:
			// Car 2 gets z 1. Car 4, and any index not listed above, gets BodyOffset z -0.4 and
			// pantograph z 2.
			if(mBody.m_OrgNo == 2)
			{
				mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,1);
			}
			else
			{
				//計算合わせ
				BodyOffset.localPosition = new Vector3(0,0,-0.4f);
				mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,2f);
			}

			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				// The previous car here (1 or 3) is reversed, so its front faces this car's front,
				// again with the hoses crossed.
				mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo = FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo = FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo = FrontR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo = FrontL_Hose;
			}
			break;
		}
	}

	//	TrainOrg が生成された後に コール
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();

		if(null != BodyNo)
		{
			// Renderer.material returns this renderer's own instance, so later texture changes
			// affect only this car.
			BodyNoMat = BodyNo.material;
		}

		if(null != BodyIndexNo)
		{
			BodyIndexNoMat = BodyIndexNo.material;
		}

		switch(mBody.m_OrgNo)			//車体No
		{
		// Front car: slots 1 and 2 lit (slot 2 with doubled white emission), slot 0 dark red with
		// no emission, and the tail light hidden.
		case 0://Top
			SetShowTailLight(false);

			OutLightMat[1].SetColor(Define.Shader_Color, new Color( 1f , 0.9f , 0.3f));
			OutLightMat[1].SetColor(Define.Shader_EmissionColor, new Color( 1f , 0.9f , 0.3f));
			OutLightMat[2].SetColor(Define.Shader_Color, Color.white);
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, Color.white*2);

			OutLightMat[0].SetColor(Define.Shader_Color, new Color( 0.2f , 0f , 0f));
			OutLightMat[0].SetColor(Define.Shader_EmissionColor, new Color( 0f , 0f , 0f));
		break;
		// Last car: slots 1 and 2 dimmed to dark grey, slot 0 full red, lights switched off and
		// the tail light shown.
		case 5:
			OutLightMat[1].SetColor(Define.Shader_Color, new Color( 0.2f , 0.2f , 0.1f));
			OutLightMat[1].SetColor(Define.Shader_EmissionColor, new Color( 0.2f , 0.2f , 0.1f));
			OutLightMat[2].SetColor(Define.Shader_Color, new Color( 0.2f , 0.2f , 0.2f));
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, new Color( 0.2f , 0.2f , 0.2f));

			OutLightMat[0].SetColor(Define.Shader_Color, Color.red);
			OutLightMat[0].SetColor(Define.Shader_EmissionColor, Color.red);

			SetActiveLight(false);
			SetShowTailLight(true);
		break;
		default:
			SetShowTailLight(false);
		break;
		}

		//テールランプデフォカラーを記憶矢印のとき用
		for(int i=0;i<OutLightMat.Length;i++)
		{
			// Runs after the per-car colours above, so the stored defaults are the values just
			// set; LightEmission must be at least as long as OutLightMat.
			LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
	}

	//-----------------------------------------------------------------------
	//	視界不良表現
	//-----------------------------------------------------------------------
	public override void BlindAtk(bool flg)
	{
		base.BlindAtk(flg);

		switch(mBody.m_OrgNo)			//車体No
		{
		// Only the last car reacts: the tail light is hidden while flg is true and shown again
		// when it is false.
		case 5:
			//エンド2は後ろ側はフラグによって逆にする
			SetShowTailLight(!flg);
		break;
		}
	}

	//-----------------------------------------------------------------------
	//	色を変えるときにコールする
	//-----------------------------------------------------------------------
	public override void ChangeColor(int body_color)
	{
		// The number textures are swapped before the base class applies its own colour change.
		SetTex(body_color);
		base.ChangeColor(body_color);
	}

	//-----------------------------------------------------------------------
	//	車体番号のテクスチャを変える(登場色を変えたとき限定)
	//-----------------------------------------------------------------------
	void SetTex(int body_color)
	{
		//テクスチャ変えるだけ
		int body_num = mBody.m_OrgNo;
		if(SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect())
		{
			// With reversed numbering, six bodies give car 0 the index 5 and car 5 the index 0,
			// e.g. "rapit_no5".
			body_num = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}

		//車体
		if(null != BodyNoMat && null != BodyNo)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE
				("rapit_no" + body_num.ToString(), BodyNoMat,
					FilterMode.Bilinear, TextureWrapMode.Clamp);

			// Assigns the edited material back to the renderer.
			BodyNo.material = BodyNoMat;
		}

		//車体送り先
		if(null != BodyIndexNoMat && null != BodyIndexNo)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE
				("rapit_index_no" + body_num.ToString(), BodyIndexNoMat,
					FilterMode.Bilinear, TextureWrapMode.Clamp);

			BodyIndexNo.material = BodyIndexNoMat;
		}

		//ミク
		if(null != MikuRect)
		{
			// Only colour 7 shows MikuRect; any other value hides it, which also stops the
			// UpdateProc spin.
			MikuRect.SetActive(body_color == 7);
		}
	}

    public override void UpdateProc(float t)
    {
		base.UpdateProc(t);

		if((MikuRect != null) && MikuRect.activeInHierarchy)
		{
			//ゲームスピードが遅くなっているときは処理速度を速くしない
			if(SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed() < 0.2f)
			{
				// Below game speed 0.2 the frame time is replaced by a fixed step, so the spin
				// keeps moving at a set rate.
				t = 0.00332f;
			}

			// The rate is set before the clamp, so only rotation is limited. Speed 0 gives 1 and
			// 50 per second; speed 12 gives 25, so emission is 1250 but rotation uses 20.
			rot_speed = mBody.m_BodySpeedNoTimeScale * 2 + 1;
			MikuEmL.rateOverTime = rot_speed * 50;
			MikuEmR.rateOverTime = rot_speed * 50;

			if(rot_speed < 1)
				rot_speed = 1;
			else if(rot_speed > 20)
				rot_speed = 20;

			// For example rot_speed 1, rot_per 90 and t 0.02 add 1.8 degrees per update.
			rot.x += (rot_speed * rot_per * t);
			Miku_Rot_R.localRotation = Quaternion.Euler(rot);
			Miku_Rot_L.localRotation = Quaternion.Euler(rot);
		}
    }
}
