/*
 * Sets up one car of a TQ8500 train. Init runs from InitTrainBodyData: it shifts the body and
 * coupling points and links connector targets between this car and the previous one.
 * TrainOrgCreateComp later applies number textures and head or tail light colors according to the
 * car's position. Car 0 is the lead and car 9 is the turned-around tail. Only those two cars get
 * the front number texture and the livery objects switched by ChangeColor, which reuses the
 * material array cached in TrainOrgCreateComp and so expects that method to have run first.
 */
using UnityEngine;

public class TQ8500Body : TrainBodyData {
	[Header("TQ8500Body")]
	public MeshRenderer		BodyNo;
	/// <summary>
	/// Filled from BodyNo in TrainOrgCreateComp. Element 0 takes the "b" number texture, and
	/// element 1 takes the front number texture on the end cars.
	/// </summary>
	Material[]				BodyNoMat;
	public MeshRenderer		FrontRedLine;
	Material				FrontRedMat;

	public GameObject	IzuObj;
	public GameObject	ChichibuObj;
	public GameObject	JakaltaObj;

    public override void InitTrainBodyData(TrainOrg p) {
        base.InitTrainBodyData(p);
        Init();
    }

	void Init() {
		// All four offsets are along local Z and are added to the current position, so running
		// Init a second time would apply them twice.
		if( BodyOffset != null ) {
			BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
			mBody.FJ.transform.localPosition += new Vector3( 0, 0, FJOffset );
			mBody.BJ.transform.localPosition += new Vector3( 0, 0, BJOffset );
			mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );
		}

		switch( mBody.m_OrgNo ) {
		default:
			// On middle cars, the previous car's back connectors are aimed at this car's front
			// ones, so the link between the two cars spans the gap.
			if( mBody.PrevTrainBody != null && mBody.PrevTrainBody.mTrainBodyData.BackHolo != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= FrontR_Hose;
			}
			break;
		case 0:	// 先頭車
			break;
		case 9: // 後尾車
			// The tail car faces the other way. Because it is turned 180 degrees, its back hoses
			// are crossed left to right when the previous car is linked to them.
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

    
        // With IsTrainRect the printed number counts from the other end: in a 10-car list, car 0
        // shows 9 and car 9 shows 0. The switch below still uses m_OrgNo, so the lights follow
        // position, not the printed number.
        int no		= mBody.m_OrgNo;

		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect()) {
			no		= mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}
    
        switch ( mBody.m_OrgNo ) {
        case 0:
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq8500_no" + no.ToString(),			BodyNoMat[1], FilterMode.Trilinear, TextureWrapMode.Clamp);
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq8500_no" + no.ToString() + "b",	BodyNoMat[0], FilterMode.Trilinear, TextureWrapMode.Clamp);
			SetShowTailLight(false);
			// Headlight materials 0 and 1 glow white, the second three times brighter. Material 2,
			// the tail lamp, is set to a dim red.
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.white );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
			OutLightMat[2].SetColor( Define.Shader_Color, new Color( 0.5f, 0.0f, 0.0f ) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color( 0.1f, 0.0f, 0.0f ) );
            break;
        case 9:
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq8500_no" + no.ToString(),			BodyNoMat[1], FilterMode.Trilinear, TextureWrapMode.Clamp);
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq8500_no" + no.ToString() + "b",	BodyNoMat[0], FilterMode.Trilinear, TextureWrapMode.Clamp);
			// On the tail car the headlights are dimmed to grey and switched off, and the tail
			// lamp is full red.
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[2].SetColor( Define.Shader_Color, Color.red );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.red );
			SetActiveLight( false );
			SetShowTailLight(true);
            break;
        default:
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("tq8500_no" + no.ToString() + "b",	BodyNoMat[0], FilterMode.Trilinear, TextureWrapMode.Clamp);
			SetShowTailLight(false);
            break;
        }
		//発光色を格納
		for( int i=0; i<OutLightMat.Length; i++ ) {
			LightEmission[i]	= OutLightMat[i].GetColor( Define.Shader_EmissionColor );
		}
	}

	public override void ChangeColor( int body_color ) {
		// The number materials and livery objects are set before the base color change runs.
		SetTex( body_color );
		base.ChangeColor( body_color );
	}

	void SetTex( int body_color ) {
		if( BodyNo != null )	BodyNo.materials	= BodyNoMat;
		int no		= mBody.m_OrgNo;
		// Only the end cars 0 and 9 carry the livery objects. Middle cars just get their number
		// materials back.
		switch( no ) {
		case 0:
		case 9:
			UpdateColor( body_color );
			break;
		}
	}

	void UpdateColor( int body_color ) {
		// Colors 0 to 5 show only the red front line, 6 adds IzuObj, and 7 and 8 drop the line and
		// show ChichibuObj or JakaltaObj alone. Any other value leaves the objects as they were.
		switch( body_color ) {
		default:
			break;
		case 0:case 1:	case 2:	case 3:	
		case 4:	case 5:
			FrontRedLine.gameObject.SetActive( true );
			IzuObj.SetActive( false );
			ChichibuObj.SetActive( false );
			JakaltaObj.SetActive( false );
			break;
		case 6:
			FrontRedLine.gameObject.SetActive( true );
			IzuObj.SetActive( true );
			ChichibuObj.SetActive( false );
			JakaltaObj.SetActive( false );
			break;
		case 7:
			FrontRedLine.gameObject.SetActive( false );
			IzuObj.SetActive( false );
			ChichibuObj.SetActive( true );
			JakaltaObj.SetActive( false );
			break;
		case 8:
			FrontRedLine.gameObject.SetActive( false );
			IzuObj.SetActive( false );
			ChichibuObj.SetActive( false );
			JakaltaObj.SetActive( true );
			break;
		}
	}
}
