/*
 * Sets up one car of a formation by position. Init shifts the body, coupler and pantograph nodes
 * and links the previous car's rear connectors to this car. TrainOrgCreateComp picks a per-car
 * number texture, shows one of two case objects, sets light colours and records them as the light
 * baseline. ChangeColor reapplies the number materials and shows the logo only for low colour
 * indices. Each UpdateProc tick scrolls the LED texture while the interpolator started by
 * KaisoToDuel runs.
 */
using UnityEngine;

public class H7001Body : TrainBodyData 
{
	[Header("7001Body")]
	public MeshRenderer BodyNo;
	Material[] BodyNoMat;

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//LED更新
	Vector2 led_uv = Vector2.zero;
	cInter LedUV = new cInter();
	
	//ケース
	public GameObject Ren1;
	public GameObject Ren2;
	public GameObject HqLogo;

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//初期化
	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData( p );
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
		// Position 0 links nothing, and 7 is turned around and linked back-to-back with hoses
		// crossed. Every other position links the previous car's back connectors to its own front
		// ones.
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
		// When IsTrainRect is true the number index is mirrored: with 8 bodies, position 0 uses n
		// = 7 and position 7 uses n = 0.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) n = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;	//回送反転
		// Only the first material receives the texture, named from the prefix plus n; for example,
		// n = 3 gives h7001_no3.
		SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("h7001_no" + n.ToString(), BodyNoMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);

		//ヘッドケース
		if (Ren1 != null) { Ren1.SetActive(n != 0); }
		// Exactly one case object shows, chosen by n rather than by position, so mirroring moves
		// Ren2 to the other end.
		if (Ren2 != null) { Ren2.SetActive(n == 0); }

		//ライトはそのまま
		switch (mBody.m_OrgNo)
		{
			// Light colours follow the raw position, not the mirrored n.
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
			// Runs after the SetColor calls above, so the baseline holds the per-position colours;
			// LightEmission must be at least as long as OutLightMat.
			LightEmission[i]= OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
	}

	//車体に色を付ける
	public override void ChangeColor( int body_color )
	{
		// Puts the cached number materials back before the base colour change runs.
		SetTex(body_color);

		base.ChangeColor( body_color );
	}

	void SetTex(int body_color)
	{
		if (BodyNo != null)
		{
			BodyNo.materials = BodyNoMat;
		}
		// The logo shows for colour indices up to 2 and hides above; for example, 2 shows it and 3
		// hides it.
		if (HqLogo != null) { HqLogo.SetActive(body_color <= 2); }
	}

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//更新処理
	public override void UpdateProc( float t )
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
		// Starts the LED interpolator in flat mode with 0f, 0.5f and 3f; UpdateLEDUV copies its
		// value into the texture V offset each frame until it stops.
		LedUV.Set(cInter.eInter.eFlat, 0f, 0.5f, 3f);
	}
	//LEDのスクロール
	void UpdateLEDUV()
	{
		led_uv.y = LedUV.Get();
		for (int i = 0; i < MeshTexList.Length; i++)
		{
			// Renderer.materials hands back this renderer's own material instances, so only these
			// are offset.
			MeshTexList[i].Target.materials[MeshTexList[i].MatIndex].SetTextureOffset(Define.Shader_MainTex, led_uv);
		}
	}
}
