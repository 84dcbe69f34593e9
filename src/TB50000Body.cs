/*
 * Sets up one car of a ten-car train on top of TrainBodyData, where car 0 leads and car 9 is the
 * turned-around last car. Init applies the configured offsets and links the previous car's gangway
 * and hose parts. TrainOrgCreateComp caches the number and logo materials, saves the side number's
 * default colours and sets the end cars' outer lights. ChangeColor first shows or hides parts by
 * car position and colour, then SetTex loads the number texture and tints the numbers and logo
 * black for colour 0, or back to the saved colours otherwise.
 */
using UnityEngine;

public class TB50000Body : TrainBodyData
{
	[Header("TB50000Body")]
	
	public MeshRenderer		BodyNo;
	Material 	BodyNoMat;
	/// <summary>
	/// Side number colour saved in TrainOrgCreateComp before any tint; SetTex reuses it to restore
	/// all three materials for colours other than 0.
	/// </summary>
	Color SideNoColor;
	Color SideNoEmiColor;

	//Topとラストのみの表示用
	public MeshRenderer		BodyNo2;

	public MeshRenderer		BodyNo_Side;
	Material 	BodyNoSideMat;
	public MeshRenderer		SideLogo;
	Material 	SideLogoMat;

	public MeshRenderer		SideTodo;
	public MeshRenderer		SideSilver;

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
			// Offsets are added with +=, so Init must run once per car.
			BodyOffset.localPosition += new Vector3(0,0,fBodyOffset);	//台車への隙間

			mBody.FJ.transform.localPosition += new Vector3(0,0,FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0,0,BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);
		}

		switch(mBody.m_OrgNo)			//車体No
		{
		case 0://Top
			//パン
			mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,1f);
			break;
		case 9://Last
			//回転
			transform.localRotation = Quaternion.Euler(0,180,0);
			mBody.PantaTree.transform.localPosition = new Vector3(0,-3.2f,1.9f);

			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				// Car 8 faces forward, so its back meets this reversed car's back, with left and
				// right hoses crossed.
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
		break;
		default:
			//1両前のホロ
			if(mBody.PrevTrainBody != null)
			{
				// Both cars face forward, so the previous car's back joins this car's front, with
				// the sides kept.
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
			BodyNoMat = BodyNo.material;
		}

		if(null != BodyNo_Side)
		{
			BodyNoSideMat = BodyNo_Side.material;
		}

		if(null != SideLogo)
		{
			SideLogoMat = SideLogo.material;
		}

		//デフォルト色だけ取っておく
		if(null != BodyNoSideMat)
		{
			// Read before SetTex changes the material, so these stay the untinted defaults.
			SideNoColor = BodyNoSideMat.GetColor(Define.Shader_Color);
			SideNoEmiColor = BodyNoSideMat.GetColor(Define.Shader_EmissionColor);
		}

		switch(mBody.m_OrgNo)			//車体No
		{
		case 0://Top
			// Front car: slot 2 lit with doubled white emission and slot 3 dark red with no
			// emission.
			SetShowTailLight(false);

			OutLightMat[2].SetColor(Define.Shader_Color, Color.white);
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, Color.white*2);

			OutLightMat[3].SetColor(Define.Shader_Color, new Color( 0.2f , 0f , 0f));
			OutLightMat[3].SetColor(Define.Shader_EmissionColor, new Color( 0f , 0f , 0f));
		break;
		case 9:
			// Last car: slot 2 dimmed, slot 3 full red, lights off and the tail light shown.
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
			// Runs after the per-car colours above, so the end cars store the colours just set.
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
		// Only car 9 hides its tail light while flg is true.
		case 9:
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
		// The end cars also switch the second number plate; the visibility changes run before
		// SetTex and the base colour change.
		switch(mBody.m_OrgNo)			//車体No
		{
		case 0://Top
		case 9://Last
			ChangeColor_Top_Last(body_color);
		break;
		default:
			ChangeColor_Other(body_color);
		break;
		}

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
			// With reversed numbering, ten bodies give car 0 the texture "t50000_no9".
			body_num = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}

		//車体
		if(null != BodyNoMat && null != BodyNo)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE
				("t50000_no" + body_num.ToString(), BodyNoMat,
					FilterMode.Bilinear, TextureWrapMode.Clamp);

			//表示と非表示の文字の色が反転
			if(body_color == 0)
			{
				// For colour 0 the number is tinted black; any other colour restores the saved
				// side colours.
				BodyNoMat.SetColor(Define.Shader_Color, new Color(0,0,0));
				BodyNoMat.SetColor(Define.Shader_EmissionColor, new Color(0,0,0));
			}
			else
			{
				BodyNoMat.SetColor(Define.Shader_Color, SideNoColor);
				BodyNoMat.SetColor(Define.Shader_EmissionColor, SideNoEmiColor);
			}

			BodyNo.material = BodyNoMat;
		}

		if(null != BodyNo2)
		{
			// Reuses the BodyNo material instance, so BodyNo2 shows the same number and colour.
			BodyNo2.material = BodyNoMat;
		}

		if(BodyNoSideMat != null && null != BodyNo_Side)
		{
			// Loads the same texture name as the front number, so both plates show one index.
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE
				("t50000_no" + body_num.ToString(), BodyNoSideMat,
					FilterMode.Bilinear, TextureWrapMode.Clamp);

			if(body_color == 0)
			{
				BodyNoSideMat.SetColor(Define.Shader_Color, new Color(0,0,0));
				BodyNoSideMat.SetColor(Define.Shader_EmissionColor, new Color(0,0,0));
			}
			else
			{
				BodyNoSideMat.SetColor(Define.Shader_Color, SideNoColor);
				BodyNoSideMat.SetColor(Define.Shader_EmissionColor, SideNoEmiColor);
			}

			BodyNo_Side.material = BodyNoSideMat;
		}

		//ロゴ
		if(SideLogoMat != null && SideLogo)
		{
			// The logo follows the same rule as the numbers: black for colour 0, saved colours
			// otherwise.
			if(body_color == 0)
			{
				SideLogoMat.SetColor(Define.Shader_Color, new Color(0,0,0));
				SideLogoMat.SetColor(Define.Shader_EmissionColor, new Color(0,0,0));
			}
			else
			{
				SideLogoMat.SetColor(Define.Shader_Color, SideNoColor);
				SideLogoMat.SetColor(Define.Shader_EmissionColor, SideNoEmiColor);
			}

			SideLogo.material = SideLogoMat;
		}

		return;
	}

	/// <summary>
	/// TopとLastの色合わせ表示
	/// </summary>
	void ChangeColor_Top_Last(int body_color)
	{
		// These calls require BodyNo, BodyNo2, SideLogo, SideTodo and SideSilver to be assigned on
		// the end cars. For example, colour 2 shows BodyNo2, SideTodo and SideSilver and hides
		// BodyNo, while colour 1 hides SideLogo.
		BodyNo.gameObject.SetActive(body_color!=2);
		SideLogo.gameObject.SetActive(body_color!=1);

		BodyNo2.gameObject.SetActive(body_color==2);
		SideTodo.gameObject.SetActive(body_color==2);
		SideSilver.gameObject.SetActive(body_color==2);
	}

	/// <summary>
	/// TopとLast以外の色合わせ表示
	/// </summary>
	void ChangeColor_Other(int body_color)
	{
		// Middle cars have no second number plate, so only the logo, SideTodo and SideSilver are
		// switched, with the same colour rules.
		SideLogo.gameObject.SetActive(body_color!=1);

		SideTodo.gameObject.SetActive(body_color==2);
		SideSilver.gameObject.SetActive(body_color==2);
	}
}
