/*
 * Sets up one car of a TQ9001 train the same way as the other body classes: Init positions the car
 * and links its connectors to the previous car, then TrainOrgCreateComp applies number textures
 * and light colors. Car 0 is the lead and car 7 the turned-around tail. ChangeColor only restores
 * the cached number materials before the base color change.
 */
using UnityEngine;

public class TQ9001Body : TrainBodyData {
	[Header("TQ9001Body")]
	public MeshRenderer		BodyNo;
	/// <summary>
	/// Filled in TrainOrgCreateComp. Element 0 holds the "b" number texture on every car, and
	/// element 1 holds the front number on cars 0 and 7.
	/// </summary>
	Material[]				BodyNoMat;

    public override void InitTrainBodyData(TrainOrg p) {
        base.InitTrainBodyData(p);
        Init();
    }

	void Init() {
		if( BodyOffset != null ) {
			BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
			mBody.FJ.transform.localPosition += new Vector3( 0, 0, FJOffset );
			mBody.BJ.transform.localPosition += new Vector3( 0, 0, BJOffset );
			mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );
		}

		switch( mBody.m_OrgNo ) {
		default:
			// Only PrevTrainBody is checked for null. The previous car's back connectors are aimed
			// at this car's front ones.
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= FrontR_Hose;
			}
			break;
		case 0:	// 先頭車
			break;
		case 7: // 後尾車
			// The tail car is turned 180 degrees, so its back hoses are crossed left to right when
			// linked to the previous car.
			transform.localRotation	= Quaternion.Euler( 0.0f, 180.0f, 0.0f );
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= BackL_Hose;
			}
			break;
		}

	}
	
	public override void TrainOrgCreateComp() {
		base.TrainOrgCreateComp();
		BodyNoMat	= BodyNo.materials;

		int no		= mBody.m_OrgNo;
		// With IsTrainRect the number is counted from the other end; in an 8-car list, car 7 shows
		// 0.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) {
			no		= mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}
		// Every car gets the "b" number texture. Only the end cars also get the front number
		// texture in the switch.
		SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq9001_no" + no.ToString() + "b",	BodyNoMat[0], FilterMode.Trilinear, TextureWrapMode.Clamp);
        switch ( mBody.m_OrgNo ) {
        case 0:
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq9001_no" + no.ToString(),			BodyNoMat[1], FilterMode.Trilinear, TextureWrapMode.Clamp);
			SetShowTailLight(false);
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
			// On the lead car the tail lamp is a dimmer red than on TQ8500, at 0.2 instead of 0.5.
			OutLightMat[2].SetColor( Define.Shader_Color, new Color( 0.2f, 0.0f, 0.0f ) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color( 0.1f, 0.0f, 0.0f ) );
            break;
        case 7:
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq9001_no" + no.ToString(),			BodyNoMat[1], FilterMode.Trilinear, TextureWrapMode.Clamp);
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[2].SetColor( Define.Shader_Color, Color.red );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.red );
			// The tail car's headlights are dimmed to grey and switched off while its tail lamp
			// glows red.
			SetActiveLight( false );
			SetShowTailLight(true);
            break;
        default:
			SetShowTailLight(false);
            break;
        }
		//発光色を格納
		for( int i=0; i<OutLightMat.Length; i++ ) {
			LightEmission[i]	= OutLightMat[i].GetColor( Define.Shader_EmissionColor );
		}
	}

	public override void ChangeColor( int body_color ) {
		SetTex( body_color );
		base.ChangeColor( body_color );
	}

	void SetTex( int body_color ) {
		// Puts the cached material array back on BodyNo; BodyNoMat is only set once
		// TrainOrgCreateComp has run.
		if( BodyNo != null ) {
			BodyNo.materials	= BodyNoMat;
		}
	}
}
