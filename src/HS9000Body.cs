/*
 * Sets up each car of a multi-car train model and treats mBody.m_OrgNo 0 and 5 as the two end
 * cars. Init shifts the body, couplers and pantograph tree along local z, turns car 5 around, and
 * points the previous car's rear parts at this car. TrainOrgCreateComp loads number textures onto
 * up to three renderers, sets the end-car light colors and snapshots emission into LightEmission.
 * KaisoToDuel starts the LedUV interpolator. UpdateProc then advances it each frame to scroll the
 * y texture offset of every MeshTexList material.
 */
using UnityEngine;


//
//-----HS9000Body-----
//
public class HS9000Body : TrainBodyData
{
	[Header("HS9000Body")]
	public MeshRenderer		BodyNo;
	Material []				BodyNoMat;

	public MeshRenderer		BodyNoBtm;
	Material []				BodyNoBtmMat;

	public MeshRenderer		BodyNoSide;
	Material []				BodyNoSideMat;

	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData( p );
		Init();
	}

	void Init()
	{
		// Offsets are applied only when BodyOffset is assigned, and FJ and BJ each move by their
		// own amount.
		if( BodyOffset != null )
		{
			BodyOffset.localPosition += new Vector3( 0f, 0f, fBodyOffset );
			
			mBody.FJ.transform.localPosition += new Vector3( 0f, 0f, FJOffset );
			mBody.BJ.transform.localPosition += new Vector3( 0f, 0f, BJOffset );
		}

		int no = mBody.m_OrgNo;

		switch( no )
		{
		case 0:
			mBody.PantaTree.transform.localPosition += new Vector3( 0f, 0f, PantaOffset );
			break;

		case 5:
			// Car 5 uses a fixed z shift instead of PantaOffset and is turned 180 degrees. Its
			// Back parts therefore face the previous car, with the left and right hoses crossed.
			mBody.PantaTree.transform.localPosition += new Vector3( 0f, 0f, 1.67f );
			transform.localRotation = Quaternion.Euler( 0f, 180f, 0f );

			if( mBody.PrevTrainBody != null )
			{
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
			break;

		default:
			mBody.PantaTree.transform.localPosition += new Vector3( 0f, 0f, PantaOffset );

			if( mBody.PrevTrainBody != null )
			{
				// For forward-facing cars, the previous car's Back parts aim at this car's Front
				// parts. Only BackHolo is null-checked, so the other three must be set whenever it
				// is.
				if( mBody.PrevTrainBody.mTrainBodyData.BackHolo != null )
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = FrontHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = FrontRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = FrontL_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = FrontR_Hose;
				}
			}
			break;
		}
	}

	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();

		int no = mBody.m_OrgNo;
		// Example: with six bodies and IsTrainRect true, car 0 uses no 5 and loads "hs_no5".
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() )
		{
			no = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}

		if( BodyNo != null )
		{
			BodyNoMat = BodyNo.materials;
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE( "hs_no"+no.ToString(), BodyNoMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp );
		}
		if( BodyNoBtm != null )
		{
			// BodyNoBtm shares BodyNo's texture name, and only BodyNoSide has its own.
			BodyNoBtmMat = BodyNoBtm.materials;
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE( "hs_no"+no.ToString(), BodyNoBtmMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp );
		}
		if( BodyNoSide != null )
		{
			BodyNoSideMat = BodyNoSide.materials;
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE( "hs_no_side"+no.ToString(), BodyNoSideMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp );
		}

		switch( mBody.m_OrgNo )
		{
		case 0:
			SetShowTailLight( false );
			// The second call replaces the first, so index 2 ends at triple white.
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
			OutLightMat[4].SetColor( Define.Shader_Color, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[4].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			break;

		case 5:
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[4].SetColor( Define.Shader_Color, Color.red );
			OutLightMat[4].SetColor( Define.Shader_EmissionColor, Color.red );
			SetActiveLight( false );
			SetShowTailLight( true );
			break;

		default:
			SetShowTailLight( false );
			break;
		}

		// Copies the final emission of every light material so LightEmission matches what was just
		// set.
		for( int i = 0; i < OutLightMat.Length; ++i )
		{
			LightEmission[i] = OutLightMat[i].GetColor( Define.Shader_EmissionColor );
		}
	}

	public override void ChangeColor( int body_color )
	{
		SetTex( body_color );
		base.ChangeColor( body_color );
	}

	Vector2 led_uv = Vector2.zero;
	cInter LedUV = new cInter();

	void SetTex( int body_color )
	{
		if( BodyNo != null )
		{
			BodyNo.materials = BodyNoMat;
		}
		if( BodyNoBtm != null )
		{
			BodyNoBtm.materials = BodyNoBtmMat;
		}
		if( BodyNoSide != null )
		{
			BodyNoSide.materials = BodyNoSideMat;
		}

		// Only the end cars swap between the two number renderers.
		int no = mBody.m_OrgNo;
		if( no == 0 || no == 5 )
		{
			UpdateColor( body_color );
		}
	}

	void UpdateColor( int body_color )
	{
		if( BodyNo != null )
		{
			// A body_color of 0 or 1 shows BodyNo and hides BodyNoBtm, and 2 or above does the
			// reverse.
			BodyNo.gameObject.SetActive( body_color < 2 );
		}
		if( BodyNoBtm != null )
		{
			BodyNoBtm.gameObject.SetActive( body_color >= 2 );
		}
	}

	public override void UpdateProc( float t )
	{
		base.UpdateProc( t );

		// 回送
		if( !LedUV.IsStop() )
		{
			LedUV.UpDate( t );
			UpdateLEDUV();
		}
	}

	public override void ChangeForTex( int no )
	{
		base.ChangeForTex( no );
	}

	public override void KaisoToDuel()
	{
		LedUV.Set( cInter.eInter.eFlat, -0.5f, 0f, 3f );
	}

	void UpdateLEDUV()
	{
		led_uv.y = LedUV.Get();
		for( int i = 0; i < MeshTexList.Length; ++i )
		{
			MeshTexList[i].Target.materials[ MeshTexList[i].MatIndex ].SetTextureOffset( Define.Shader_MainTex, led_uv );
		}
	}
}
