/*
 * Configures one car body of this formation from its position number m_OrgNo. InitTrainBodyData
 * shifts the offset transforms, turns car 7 around and links the previous car's Holo, Ren and Hose
 * parts to this car. TrainOrgCreateComp sets lamp emission for car 0, car 7 and the others, then
 * records those colors in LightEmission. ChangeColor swaps the number and X7 textures and toggles
 * two part sets. KaisoToDuel starts LedUV, which UpdateProc advances each frame and copies into
 * the main texture offset of every MeshTexList entry.
 */
using UnityEngine;

public class KQ21XXBody : TrainBodyData
{
#pragma warning disable 0414,0219
	[Header("KQ21XXBody")]
	public MeshRenderer BodyNo;
	Material BodyNoMat;
	public GameObject Parts2100;
	public GameObject Parts1000;
	/// <summary>
	/// Only y is ever written, by UpdateLEDUV; x stays 0, so the LED textures scroll vertically
	/// only.
	/// </summary>
	Vector2 led_uv = Vector2.zero; 

	public MeshRenderer X7Mesh;
	public int X7MatIndex = 0;
	Material X7Mat;
	Material[] x7mat;
	/// <summary>
	/// Drives led_uv.y once KaisoToDuel sets it; UpdateProc skips all LED work while IsStop reports
	/// true.
	/// </summary>
	cInter LedUV = new cInter();
#pragma warning restore 0414,0219
	public override void InitTrainBodyData(TrainOrg p)
	{
		base.InitTrainBodyData(p);
		Init();
	}

	void Init()
	{
		if (BodyOffset != null)
		{
			// The offsets are added rather than assigned, so each Init call shifts these
			// transforms again.
			BodyOffset.localPosition += new Vector3(0,0,fBodyOffset);
			mBody.FJ.transform.localPosition += new Vector3(0,0,FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0,0,BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);
		}

		int num = mBody.m_OrgNo;
		// Car 0 keeps its default orientation and does no linking here.
		if( num == 0 )
		{
			return;
		}

		// Cars other than 0 and 7 face forward, so the previous car's Back parts target this car's
		// Front parts with left and right unchanged.
		if (num != 7) {
			if (mBody.PrevTrainBody != null) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = this.FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = this.FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo   = this.FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo    = this.FrontR_Hose;
			}
			return;
		}

		//先頭
		transform.localRotation = Quaternion.Euler(0, 180, 0);
		// The pantograph tree is turned on its own, in addition to this body's transform.
		mBody.PantaTree.transform.localRotation = Quaternion.Euler(0, 180, 0);
		{
			if(mBody.PrevTrainBody != null)
			{
				// Car 7 is turned 180°, so its back end meets the previous car and its sides trade
				// places; Back parts therefore link to Back parts and each hose links to the
				// opposite-side hose.
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = this.BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = this.BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo   = this.BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo    = this.BackL_Hose;
				return;
			}
		}
	}
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();
		if( mBody.pTrack(1) != null && mBody.pTrack(1).mTrackMdlData != null)	{
			mBody.pTrack(1).mTrackMdlData.SetRot( true );
		}

		int num = mBody.m_OrgNo;
		switch( num)
		{
		case 0: //先頭
			// Car 0 makes slots 0, 1 and the optional slot 5 glow bright white and keeps slot 2
			// dim grey; car 7 reverses this, with slot 2 red and its tail light shown.
			SetShowTailLight(false);
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.white * 2f );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white * 2f );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			if( OutLightMat.Length > 5 ) OutLightMat[5].SetColor( Define.Shader_EmissionColor, Color.white * 2f );
			break;

		case 7: //先頭

			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f)  );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f)  );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.red );
			if( OutLightMat.Length > 5 ) OutLightMat[5].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f)  );

			SetActiveLight(false);
			SetShowTailLight(true);
			break;
		default:
			SetShowTailLight(false);
			break;

		}
		//ライトの初期値を保存
		for( int i=0; i<OutLightMat.Length;i++)
		{
			// Copies the emission just set into LightEmission by index, so LightEmission needs at
			// least OutLightMat.Length entries; other cars store whatever emission their materials
			// already had.
			LightEmission[i] = OutLightMat[i].GetColor( Define.Shader_EmissionColor );
		}
	}


	public override void BlindAtk (bool flg)
	{
		base.BlindAtk (flg);
		int num = mBody.m_OrgNo;
		if(num == 7)
		{
			// Car 7 shows its tail light only while flg is false.
			SetShowTailLight(!flg);
		}
	}

	public override void ChangeColor(int body_color)
	{
		base.ChangeColor (body_color);
		//マテリアル差し替え
		SetTex(body_color);
	}

	//------------------------
	//色変更
	//------------------------
	void SetTex(int body_color)
	{
		int Index = mBody.m_OrgNo;
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() )
		{
			// Reverses the position when IsTrainRect is true. With 8 bodies, m_OrgNo 0 becomes 8 -
			// 1 - 0 = 7, which also decides which car gets the X7 texture below.
			Index = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}

		//正面の数字
		if(BodyNo != null)
		{
			BodyNoMat = BodyNo.material;
			// The texture name is the prefix plus Index; for example, Index 3 on a KQ21XX
			// formation gives kqxx_no3, and any other formation uses kq99_no.
			if (mBody.mOrgInfo.Org == Define.eOrg.KQ21XX) {
				SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE ("kqxx_no" + Index.ToString (), BodyNoMat);  //コピー
			} else {
				SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE ("kq99_no" + Index.ToString (), BodyNoMat);  //コピー
			}
			BodyNo.material = BodyNoMat;
		}
		//７両編成の最後尾の車両
		if( Index == 7)
		{
			// Unity's materials getter returns an array, so the edited element takes effect only
			// once the array is assigned back below.
			x7mat = X7Mesh.materials;
			Texture tt;
			if (mBody.mOrgInfo.Org == Define.eOrg.KQ21XX) {
				tt = SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE ("k7", x7mat [X7MatIndex]);
			} else {
				tt = SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE ("k2", x7mat [X7MatIndex]);
			}
			// Repeat wrap makes UVs outside 0 to 1 tile instead of clamping to the texture edge.
			tt.wrapMode = TextureWrapMode.Repeat;
			X7Mesh.materials = x7mat;
		}

		/*
		color変更
		0.ノーマル
		1.KOHEDA
		2.COUNTER
		3.DUEL
		4.DRM車
		*/
		Parts1000.SetActive( body_color == 4 );
		// Exactly one part set shows: Parts1000 for body_color 4 only, and Parts2100, when
		// assigned, for every other value.
		if( Parts2100 != null ) Parts2100.SetActive( body_color != 4 );
	}

	public override void UpdateProc( float t )
	{
		base.UpdateProc( t );
		if( LedUV.IsStop() == false )
		{
			LedUV.UpDate(t);
			UpdateLEDUV();			
		}
	}

	public override void ChangeForTex(int no)
	{
		base.ChangeForTex (no);
	}

	public override void KaisoToDuel()
	{
		// Starts LedUV with eFlat from -0.5 toward 0, with 2 as the last argument.
		LedUV.Set( cInter.eInter.eFlat,-0.5f, 0,2);		
	}

	void UpdateLEDUV()
	{
		led_uv.y = LedUV.Get();
		for( int i=0; i < MeshTexList.Length; i++ )
		{
			// Each entry names a renderer and one material slot; the offset goes onto that slot of
			// the renderer's own materials.
			MeshTexList[i].Target.materials[ MeshTexList[i].MatIndex ].SetTextureOffset( Define.Shader_MainTex, led_uv );
		}
	}
}
