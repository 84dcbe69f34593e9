/*
 * Sets up one car of a six-car train on top of TrainBodyData. Cars 4 and 5 are turned around. Init
 * applies the configured offsets and links the previous car's gangway and hose parts to this car.
 * TrainOrgCreateComp runs after the train exists and caches the number material, colours the first
 * and last car's outer lights and records their emission. ChangeColor picks a number texture set
 * by colour and shows the logos only for colour 6.
 */
using UnityEngine;

public class TB200Body : TrainBodyData
{
	[Header("TB200Body")]
	
	public MeshRenderer		BodyNo;
	/// <summary>
	/// Per-renderer material cached in TrainOrgCreateComp; SetTex does nothing to the number while
	/// it is null.
	/// </summary>
	Material 	BodyNoMat;
	public MeshRenderer		SideCenterLogo = null;
	public MeshRenderer		SideBackLogo = null;
	public MeshRenderer		BigLogo = null;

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
		//全体Offsetつける(車体個別はNewTrainOffset.txtに記述)
		if(null != BodyOffset)
		{
			// Offsets are added with +=, so a second Init call on the same car would stack them.
			BodyOffset.localPosition += new Vector3(0,0,fBodyOffset);	//台車への隙間

			mBody.FJ.transform.localPosition += new Vector3(0,0,FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0,0,BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);
		}

		// Car 0 changes nothing here, cars 4 and 5 are reversed, and cars 1 to 3 (or any other
		// index) take the default branch.
		switch(mBody.m_OrgNo)			//車体No
		{
		case 4://3両目
			//回転
			transform.localRotation = Quaternion.Euler(0,180,0);			//車体
			// Replaces the BodyOffset position set above, including fBodyOffset, and pulls BJ back
			// by 0.4.
			BodyOffset.localPosition = new Vector3(0,0,1.2f);
			mBody.PantaTree.transform.localRotation = Quaternion.Euler(0,180,0);				//パンタ
			mBody.BJ.transform.localPosition += new Vector3(0,0,-0.4f);

			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				// Car 3 is not turned, so its back meets this reversed car's back, with left and
				// right hoses crossed.
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
			break;
		case 5://Last
			//回転
			transform.localRotation = Quaternion.Euler(0,180,0);			//車体
			mBody.PantaTree.transform.localRotation = Quaternion.Euler(0,180,0);				//パンタ
			mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,-2);

			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				// Car 4 is also reversed, so its front points at this car's back; both face the
				// same way, so left stays left.
				mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo = BackL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo = BackR_Hose;
			}
			break;
		case 0://Top
			break;
		default:
			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				// Both cars face forward, so the previous car's back meets this car's front, with
				// left and right kept.
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = FrontR_Hose;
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
			// Renderer.material returns this renderer's own instance, so number changes affect
			// only this car.
			BodyNoMat = BodyNo.material;
		}

		switch(mBody.m_OrgNo)			//車体No
		{
		// Front car: slot 2 lit with doubled white emission and slot 3 dark red with no emission.
		// Slot 1 keeps its colour.
		case 0://Top
			SetShowTailLight(false);


			OutLightMat[2].SetColor(Define.Shader_Color, Color.white);
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, Color.white*2);

			OutLightMat[3].SetColor(Define.Shader_Color, new Color( 0.2f , 0f , 0f));
			OutLightMat[3].SetColor(Define.Shader_EmissionColor, new Color( 0f , 0f , 0f));
		break;
		case 5:
			// Last car: slots 1 and 2 dimmed to grey, slot 3 full red, lights off and the tail
			// light shown.
			OutLightMat[1].SetColor(Define.Shader_Color, new Color( 0.2f , 0.2f , 0.2f));
			OutLightMat[1].SetColor(Define.Shader_EmissionColor, new Color( 0.2f , 0.2f , 0.2f));
			OutLightMat[2].SetColor(Define.Shader_Color, new Color( 0.2f , 0.2f , 0.2f));
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, new Color( 0.2f , 0.2f , 0.2f));

			OutLightMat[3].SetColor(Define.Shader_Color, Color.red);
			OutLightMat[3].SetColor(Define.Shader_EmissionColor, Color.red);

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
			// Runs after the per-car colours above, so the stored emission is the colour just set.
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
		// Only the last car flips the tail light: it is hidden while flg is true.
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
		// The number texture changes before the base colour change runs.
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
			// With reversed numbering, six bodies give car 1 the index 4.
			body_num = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}

		//車体
		if(null != BodyNoMat && null != BodyNo)
		{
			string map = null;

			// Colours 0 to 6 each pick a texture prefix. For example, colour 2 on car 3 without
			// reversal loads "t200_bodyno_mb_3".
			switch(body_color)
			{
			case 0:
				map = "t200_bodyno_r_";
				break;
			case 1:
				map = "t200_bodyno_p_";
				break;
			case 2:
				map = "t200_bodyno_mb_";
				break;
			case 3:
				map = "t200_bodyno_w_";
				break;
			case 4:
				map = "t200_bodyno_b_";
				break;
			case 5:
				map = "t200_bodyno_drc_";
				break;
			case 6:
				map = "t200_bodyno_";
				break;
			}

			// For any other colour, map stays null and the current texture is kept, but the
			// material is still reassigned.
			if(map != null)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE
					(map + body_num.ToString(), BodyNoMat,
						FilterMode.Bilinear, TextureWrapMode.Clamp);
			}

			BodyNo.material = BodyNoMat;
		}

		if(SideCenterLogo != null)
		{
			// Colour 6 alone shows both logos; every other colour hides them.
			SideCenterLogo.gameObject.SetActive(body_color == 6);
		}

		if(BigLogo != null)
		{
			BigLogo.gameObject.SetActive(body_color == 6);
		}
	}
}
