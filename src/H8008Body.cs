/*
 * Sets up one car of a formation by position. Init shifts the body, coupler and pantograph nodes
 * and links the previous car's rear connectors to this car. TrainOrgCreateComp textures the number
 * material per car, sets light colours and records them as the light baseline. ChangeColor
 * reapplies that material array to up to three renderers and picks which logo, front line and
 * front number variant show for the colour index. UpdateProc scrolls the LED texture while the
 * interpolator started by KaisoToDuel runs.
 */
using UnityEngine;

public class H8008Body : TrainBodyData 
{
	[Header("H8200Body")]
	public MeshRenderer BodyNo;
	Material[] BodyNoMat;

	public MeshRenderer FrontNoA;
	public MeshRenderer FrontNoB;
	public GameObject SideLogo;
	public GameObject FrontLine;

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//LED更新
	Vector2 led_uv = Vector2.zero;
	cInter LedUV = new cInter();

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//初期化
	public override void InitTrainBodyData(TrainOrg p)
	{
		base.InitTrainBodyData(p);
		Init();
	}
	void Init()
	{
		if (BodyOffset != null)
		{
			BodyOffset.localPosition += new Vector3(0f, 0f, fBodyOffset);
			mBody.FJ.transform.localPosition += new Vector3(0f, 0f, FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0f, 0f, BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0f, 0f, PantaOffset);
		}
		// Position 7 faces back-to-back with the previous car, so its back connectors are linked
		// with hoses crossed. Middle positions link the previous car's back connectors to their
		// own front ones.
		switch (mBody.m_OrgNo)
		{
			case 0:
				break;
			case 7:
				//後尾車回転
				transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
				//コンセントの切り替え
				if (mBody.PrevTrainBody != null)
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;	//反転
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;	//反転
				}
				break;
			default:
				// Only BackHolo is checked, so the previous car's other three back connectors must
				// exist whenever it does.
				if (mBody.PrevTrainBody != null && mBody.PrevTrainBody.mTrainBodyData.BackHolo != null)
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = FrontHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = FrontRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = FrontL_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = FrontR_Hose;
				}
				break;
		}
	}
	public override void TrainOrgCreateComp()
	{
		//編成用のコンポーネント
		base.TrainOrgCreateComp();

		//ヘッドマーク
		BodyNoMat = BodyNo.materials;
		int n = mBody.m_OrgNo;
		// With IsTrainRect true the index is mirrored: in an 8-body list, position 1 uses n = 6.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) n = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;	//回送反転
		// Only the first material receives the texture named from the prefix plus n, so every
		// renderer later given BodyNoMat shows the same number.
		SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("h8008_no" + n.ToString(), BodyNoMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);

		//ライトはそのまま
		switch (mBody.m_OrgNo)
		{
			// Light colours depend on the raw position, not the mirrored n.
			case 0:
				SetShowTailLight(false);

				//ライト点灯テクスチャ指定
				OutLightMat[0].SetColor(Define.Shader_EmissionColor, Color.white);		//白いガラス
				OutLightMat[1].SetColor(Define.Shader_EmissionColor, Color.white * 3f);	//白い照明
				OutLightMat[2].SetColor(Define.Shader_Color, new Color(0.5f, 0f, 0f));	//赤いガラス
				OutLightMat[2].SetColor(Define.Shader_EmissionColor, new Color(0.1f, 0f, 0f));	//赤いガラス
				OutLightMat[3].SetColor(Define.Shader_EmissionColor, Color.white);		//白いガラス
				break;
			case 7:	//後尾車
				//ライト点灯テクスチャ指定
				OutLightMat[0].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//白いガラス
				OutLightMat[1].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//白い照明
				OutLightMat[2].SetColor(Define.Shader_Color, Color.red);	//赤いガラス
				OutLightMat[2].SetColor(Define.Shader_EmissionColor, Color.red);	//赤いガラス
				OutLightMat[3].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//赤いガラス
				//他と光り方を変えてみる。2015/6/8
				SetActiveLight(false);
				//テールライト
				SetShowTailLight(true);
				break;
			default:
				//テールライト
				SetShowTailLight(false);
				break;
		}

		//ライト初期値
		for (int i = 0; i < OutLightMat.Length; i++)
		{
			// Runs after the SetColor calls, so the baseline holds the per-position colours;
			// LightEmission must be at least as long as OutLightMat.
			LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
	}

	//車体に色を付ける
	public override void ChangeColor(int body_color)
	{
		// Reapplies materials and visibility before the base colour change runs.
		SetTex(body_color);

		base.ChangeColor(body_color);
	}

	void SetTex(int body_color)
	{
		//ヘッドマーク
		if (BodyNo != null)
		{
			// The same cached array goes to all three renderers, so they share these material
			// instances.
			BodyNo.materials = BodyNoMat;
		}
		if (FrontNoA != null)
		{
			FrontNoA.materials = BodyNoMat;
		}
		if (FrontNoB != null)
		{
			FrontNoB.materials = BodyNoMat;
		}

		//デフォルト
		if (FrontNoA != null) { FrontNoA.gameObject.SetActive(true); }
		if (FrontNoB != null) { FrontNoB.gameObject.SetActive(false); }
		if (SideLogo != null) { SideLogo.SetActive(true); }
		if (FrontLine != null) { FrontLine.SetActive(false); }

		// Example: colour 5 leaves FrontNoA shown, FrontNoB hidden, SideLogo hidden and FrontLine
		// hidden; colour 12 keeps the defaults.
		if (body_color >= 2 && body_color <= 9)
		{
			if (SideLogo != null) { SideLogo.SetActive(false); }
		}
		else
		if (body_color == 10)
		{
			if (SideLogo != null) { SideLogo.SetActive(false); }
			if (FrontLine != null) { FrontLine.SetActive(true); }
		}
		else
		if (body_color == 11)
		{
			if (FrontNoA != null) { FrontNoA.gameObject.SetActive(false); }
			if (FrontNoB != null) { FrontNoB.gameObject.SetActive(true); }
		}
	}

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//更新処理
	public override void UpdateProc(float t)
	{
		base.UpdateProc(t);

		//LED Texture更新
		if (!LedUV.IsStop())
		{
			LedUV.UpDate(t);
			UpdateLEDUV();
		}
	}

	public override void ChangeForTex(int no)
	{
		base.ChangeForTex(no);
	}

	//回送⇔営業
	public override void KaisoToDuel()
	{
		// Starts the LED interpolator in flat mode with 0f, 0.5f and 3f; UpdateProc then scrolls
		// the texture each frame until it stops.
		LedUV.Set(cInter.eInter.eFlat, 0f, 0.5f, 3f);
	}
	//LEDのスクロール
	void UpdateLEDUV()
	{
		led_uv.y = LedUV.Get();
		for (int i = 0; i < MeshTexList.Length; i++)
		{
			// Renderer.materials returns per-renderer instances, so only this car's LED materials
			// move.
			MeshTexList[i].Target.materials[MeshTexList[i].MatIndex].SetTextureOffset(Define.Shader_MainTex, led_uv);
		}
	}
}
