/*
 * Configures one car of a formation from its position number m_OrgNo. Init shifts the body,
 * coupler and pantograph nodes and turns positions 2 and 4 around. TrainOrgCreateComp then sets
 * light colours, draw flags and shared underfloor tracks for that position, and records the
 * resulting emission colours as the light baseline. Each UpdateProc tick advances two
 * interpolators, one scrolling the LED texture offset and one swinging the front door about Y, and
 * writes their values only while they are still running. BlindAtk keeps tail lights on only for
 * the turned-around positions.
 */
using UnityEngine;

public class H4050Body : TrainBodyData 
{
	public MeshRenderer BodyNo;
	Material[] BodyNoMat;

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//LED更新
	Vector2 led_uv = Vector2.zero;
	/// <summary>
	/// Drives the V offset written to every MeshTexList material; it only starts moving after
	/// KaisoToDuel sets it.
	/// </summary>
	cInter LedUV = new cInter();
	/// <summary>
	/// Holds the front door's Y angle in degrees; FrontDoor aims it at -85 to open or 0 to close.
	/// </summary>
	cInter DoorRotY = new cInter();

	//確認用
	[Button("_FrontDoorOpen","前面ドア開く")]
	public int _frontdooropen;
	[Button("_FrontDoorClose","前面ドア閉じる")]
	public int _frontdoorclose;
	/// <summary>
	/// Inspector button handler that runs FrontDoor with a one-second eSub move, so the door can be
	/// checked by hand.
	/// </summary>
	void _FrontDoorOpen()
	{
		FrontDoor(true, 1f, cInter.eInter.eSub);
	}
	void _FrontDoorClose()
	{
		FrontDoor(false, 1f, cInter.eInter.eSub);
	}

	//前部扉
	public Transform FrontDoorRot;
	Vector3 door_rot;

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//初期化
	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData( p );
		Init();
	}
	void Init()
	{
		// Positions 3 and 4 overwrite the joint offsets with +1 and -1 before they are applied
		// below, whatever the inspector held.
		if (mBody.m_OrgNo == 3 || mBody.m_OrgNo == 4)
		{
			FJOffset = 1f;
			BJOffset = -1f;
		}

		// The offsets are added to the current positions, and only when BodyOffset is assigned.
		if (BodyOffset != null)
		{
			BodyOffset.localPosition += new Vector3(0f, 0f, fBodyOffset);
			mBody.FJ.transform.localPosition += new Vector3(0f, 0f, FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0f, 0f, BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0f, 0f, PantaOffset);
		}
		//後尾車回転
		if (mBody.m_OrgNo == 2 || mBody.m_OrgNo == 4)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			//ｺﾝｾﾝﾄの切り替え
			if(mBody.m_OrgNo == 4 && mBody.PrevTrainBody != null)
			{
				// This car is turned 180 degrees, so its back connectors face the previous car;
				// left and right hoses are crossed to match the mirrored sides.
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;	//反転
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;	//反転
			}
		}
	}
	public override void TrainOrgCreateComp()
	{
		//編成用のコンポーネント
		base.TrainOrgCreateComp();

		// Positions outside 0 to 4 get only the base components plus the baseline recording at the
		// end.
		if (mBody.m_OrgNo == 0)
		{
			//テールライト
			SetShowTailLight(false);

			//ライト点灯テクスチャ指定
			OutLightMat[0].SetColor(Define.Shader_EmissionColor, Color.white * 3f);			//白いガラス
			OutLightMat[1].SetColor(Define.Shader_EmissionColor, Color.white * 3f);			//白いガラス
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, Color.white * 3f);			//白いガラス
		}
		else if (mBody.m_OrgNo == 1)
		{
			//テールライト
			SetShowTailLight(false);
			SetShowFlontLight(false);

			//ライト点灯テクスチャ指定
			OutLightMat[0].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//白いガラス
			mBody.SetDraw(false); //自分の描画OFF
			//前の車両の床下を表示
			mBody.pTrack(0).SetDraw(true);
			mBody.pTrack(0).SetTrackDraw(1);
		}
		else if (mBody.m_OrgNo == 2)
		{
			//テールライト
			SetShowTailLight(true);
			//ライト点灯テクスチャ指定
			OutLightMat[0].SetColor(Define.Shader_EmissionColor, Color.red);			//白いガラス
			mBody.SetDraw(false); //自分の描画OFF
		}
		else if (mBody.m_OrgNo == 3)
		{
			//床下共用化
			if (BodyNo != null)
			{
				// Caches this renderer's material array; only its first material receives the
				// h6014 texture.
				BodyNoMat = BodyNo.materials;
			}

			if (BodyNoMat != null && BodyNoMat.Length > 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("h6014", BodyNoMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);
			}

			//ライト点灯テクスチャ指定
			OutLightMat[0].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//白いガラス
			OutLightMat[1].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//白いガラス
			OutLightMat[2].SetColor(Define.Shader_Color, new Color(0.2f, 0.0f, 0.0f));	//赤いガラス
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.0f, 0.0f));	//赤いガラス
			//他と光り方を変えてみる。2015/6/8
			SetActiveLight(false);
			//テールライト
			SetShowTailLight(false);
			SetShowFlontLight(false);
			// Position 3 copies the first track of BodyList[1] and reparents its track collider
			// onto it, so BodyList must hold at least two bodies here.
			mBody.pTrack(0).SetCopyTrack(mTrainOrg.BodyList[1].pTrack(0));
			mBody.TrackCol.ChangeParentTrack(mTrainOrg.BodyList[1].pTrack(0));

			//自分の描画
			mBody.SetDraw(true);
			mBody.pTrack(0).SetDraw(false);	//自分の床下を表示
			mBody.pTrack(1).SetTrackDraw(1);  //前の車両の床下を表示
		}
		else if (mBody.m_OrgNo == 4)
		{
			if (BodyNo != null)
			{
				BodyNoMat = BodyNo.materials;
			}

			if (BodyNoMat != null && BodyNoMat.Length > 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("h6114", BodyNoMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp);
			}

			//ライト点灯テクスチャ指定
			OutLightMat[0].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//白いガラス
			OutLightMat[1].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//白いガラス
			OutLightMat[2].SetColor(Define.Shader_Color, Color.red);	//赤いガラス
			OutLightMat[2].SetColor(Define.Shader_EmissionColor, Color.red);	//赤いガラス
			OutLightMat[3].SetColor(Define.Shader_Color, new Color(0.2f, 0.2f, 0.2f));	//赤いガラス
			OutLightMat[3].SetColor(Define.Shader_EmissionColor, new Color(0.2f, 0.2f, 0.2f));	//赤いガラス
			//他と光り方を変えてみる。2015/6/8
			SetActiveLight(false);
			//テールライト
			SetShowTailLight(true);

			//自分の描画
			mBody.SetDraw(true);
		}

		//ライト初期値
		for (int i = 0; i < OutLightMat.Length; i++)
		{
			// Runs after the per-position SetColor calls, so LightEmission stores the colours just
			// set; LightEmission must be at least as long as OutLightMat.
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
		if (BodyNo != null && BodyNoMat != null)
		{
			// This reapplies the cached number plate materials. Positions that never cached them
			// are skipped.
			BodyNo.materials = BodyNoMat;
		}
	}

	public override void BlindAtk(bool flg)
	{
		base.BlindAtk(flg);
		// Position 0 keeps its tail light as it is. Elsewhere, flg true turns tail lights off, and
		// flg false turns them on only at positions 2 and 4; for example, position 3 with flg
		// false gets false.
		if (mBody.m_OrgNo != 0)
		{
			//テールライト
			SetShowTailLight(!flg && (mBody.m_OrgNo == 2 || mBody.m_OrgNo == 4));
		}
	}

	//＠＠＠＠＠＠＠＠＠＠＠＠＠＠
	//更新処理
	public override void UpdateProc( float t )
	{
		base.UpdateProc(t);
		
		//LED Texture更新
		if (!LedUV.IsStop())
		{
			// Advancing and applying only while running leaves the last offset in place once the
			// interpolator stops.
			LedUV.UpDate(t);
			UpdateLEDUV();
		}

		//前面扉
		if (!DoorRotY.IsStop())
		{
			DoorRotY.UpDate(t);
			UpdateFrontDoor();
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
			// Renderer.materials returns this renderer's own material instances, so the offset
			// changes these materials rather than the shared asset.
			MeshTexList[i].Target.materials[MeshTexList[i].MatIndex].SetTextureOffset(Define.Shader_MainTex, led_uv);
		}
	}

	//前部扉
	public override void FrontDoor(bool flg, float t, cInter.eInter inter)
	{
		// Only Y is ever written afterwards, so X and Z stay zero.
		door_rot = Vector3.zero;
		if (flg)
		{
			DoorRotY.Set(inter, -85, t);
		}
		else
		{
			DoorRotY.Set(inter, 0, t);
		}
		// Applies the interpolator's current value at once instead of waiting for the next
		// UpdateProc.
		UpdateFrontDoor();
	}
	void UpdateFrontDoor()
	{
		door_rot.y = DoorRotY.Get();
		// Without FrontDoorRot the interpolator still runs, but nothing is rotated.
		if (FrontDoorRot != null)
		{
			FrontDoorRot.localRotation = Quaternion.Euler(door_rot);
		}
	}
}
