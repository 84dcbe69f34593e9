/*
 * Sets up one car of a formation by position. Init shifts the body, coupler and pantograph nodes
 * and links the previous car's rear connectors to this car. TrainOrgCreateComp gives the first
 * number material a per-car texture, sets light colours for the front, rear and middle positions,
 * and records them as the light baseline. ChangeColor reapplies those materials, and UpdateProc
 * scrolls the LED texture while the interpolator started by KaisoToDuel runs.
 */
using UnityEngine;

public class H7011Body : TrainBodyData 
{
	[Header("7011Body")]
	public MeshRenderer BodyNo;
	Material[] BodyNoMat;

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//LED更新
	Vector2 led_uv = Vector2.zero;
	cInter LedUV = new cInter();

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
		// Position 7 is the turned-around car whose back connectors meet the previous car, with
		// left and right hoses crossed. Middle positions link the previous car's back connectors
		// to their own front ones.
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
		// With IsTrainRect true the index is mirrored: in an 8-body list, position 2 uses n = 5.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) n = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;	//回送反転
		// The texture name is the prefix plus n; for example, n = 5 gives h7011_no5, applied to
		// the first material only.
		SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("h7011_no" + n.ToString(), BodyNoMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);

		//ライトはそのまま
		switch (mBody.m_OrgNo)
		{
			// The light switch uses the raw position, so mirroring changes the number texture but
			// not which car shows head or tail lights.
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
			// Records emission after the per-position colours are set; LightEmission must be at
			// least as long as OutLightMat.
			LightEmission[i]= OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
	}

	//車体に色を付ける
	public override void ChangeColor( int body_color )
	{
		// Restores the number materials before the base colour change runs.
		SetTex(body_color);

		base.ChangeColor( body_color );
	}

	void SetTex(int body_color)
	{
		if (BodyNo != null)
		{
			BodyNo.materials = BodyNoMat;
		}
		// Only the end positions 0 and 7 pass the colour on to UpdateColor; other cars get just
		// the material reapply.
		switch(mBody.m_OrgNo)
		{
			case 0:
			case 7:
				UpdateColor(body_color);
				break;
		}
	}
	void UpdateColor(int body_color)
	{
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
			// Renderer.materials returns per-renderer instances, so the offset touches only this
			// car's materials.
			MeshTexList[i].Target.materials[MeshTexList[i].MatIndex].SetTextureOffset(Define.Shader_MainTex, led_uv);
		}
	}
}
