/*
 * Sets up the front and rear cars of this train model, which are told apart by mBody.m_OrgNo 0 and
 * 1. InitTrainBodyData runs the base setup and then Init. Init chooses which car shows Wing and,
 * for car 1, turns the body around and links the previous car's rear parts to this car.
 * TrainOrgCreateComp later loads the car-number textures, sets the OutLightMat emission colors by
 * car and copies them into LightEmission. ChangeColor reapplies the number materials that
 * TrainOrgCreateComp captured.
 */
using UnityEngine;

public class H8200Body : TrainBodyData
{
	[Header("H8200Body")]
	public MeshRenderer BodyNo;

	public MeshRenderer Wing;
	/// <summary>
	/// Captured from BodyNo in TrainOrgCreateComp and reassigned by SetTex on every color change.
	/// </summary>
	Material []BodyNoMat;

	public override void InitTrainBodyData(TrainOrg p)
	{
		base.InitTrainBodyData(p);
		Init();
	}

	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();

		if( BodyNo != null )
		{
			BodyNoMat = BodyNo.materials;
			int no = mBody.m_OrgNo;
			// When IsTrainRect is true the numbering runs from the other end: with two bodies, car
			// 0 gets no 1 and loads "h8200_1" and "h8200n_1".
			if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() )
			{
				no = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
			}
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexEB( "h8200_"+no.ToString(), "h8200n_"+no.ToString(), BodyNoMat[0], FilterMode.Bilinear, TextureWrapMode.Clamp );
		}

		// Car 0 gets triple white on indexes 4 and 6 to 8 and dim grey on 5. Car 1 reverses this,
		// with index 5 red and the others dim grey.
		if( mBody.m_OrgNo == 0 )
		{
			SetShowTailLight( false );

			OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[3].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[4].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
			OutLightMat[5].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[6].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
			OutLightMat[7].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
			OutLightMat[8].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
		}
		else
		if( mBody.m_OrgNo == 1 )
		{
			SetActiveLight( false );
			SetShowTailLight( true );

			OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[3].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[4].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[5].SetColor( Define.Shader_EmissionColor, Color.red );
			OutLightMat[6].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[7].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[8].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
		}

		// Snapshot of the colors just set, index for index, so LightEmission must be at least as
		// long as OutLightMat.
		for( int i = 0; i < OutLightMat.Length; ++i )
		{
			LightEmission[i] = OutLightMat[i].GetColor( Define.Shader_EmissionColor );
		}
	}


	void Init()
	{
		int no = mBody.m_OrgNo;

		switch( no )
		{
		case 1:
			Wing.gameObject.SetActive( false );
			transform.localRotation = Quaternion.Euler( 0f, 180f, 0f );

			if( mBody.PrevTrainBody != null )
			{
				// This car is turned 180 degrees, so its Back parts face the previous car, and its
				// right hose sits across from the previous car's left, hence the crossed pairing.
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
			break;
		}

		// This overrides the switch above: Wing stays on car 1 when IsTrainRect is true and on car
		// 0 otherwise.
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() )
		{
			Wing.gameObject.SetActive( mBody.m_OrgNo == 1 );
		}
		else
		{
			Wing.gameObject.SetActive( mBody.m_OrgNo == 0 );
		}
	}

	public override void BlindAtk( bool flg )
	{
		base.BlindAtk( flg );
	}

	public override void ChangeColor( int body_color )
	{
		SetTex( body_color );
		base.ChangeColor( body_color );
	}

	void SetTex( int body_color )
	{
		if( BodyNo != null )
		{
			BodyNo.materials = BodyNoMat;
		}
	}
}
