/*
 * Sets up one car of a six-car Yuri train built from two halves: cars 0 to 2 face forward and cars
 * 3 to 5 are turned around. Init places the car, links connectors to the previous car and picks
 * side windows and a logo by position. TrainOrgCreateComp sets the number texture and light
 * colors, with car 5 as the tail. ChangeColor picks one of three color objects and restores the
 * cached number materials.
 */
using UnityEngine;

public class YuriBody : TrainBodyData {

	[Header("YoriNody")]
	public GameObject	Col1;
	public GameObject	Col2;
	public GameObject	Col3;

	public GameObject	SideWnd1;
	public GameObject	SideWnd2;
	public GameObject	SideLogo;

	public MeshRenderer		BodyNo;
	/// <summary>
	/// Taken from BodyNo in TrainOrgCreateComp. Only element 0 gets the number texture.
	/// </summary>
	Material[]				BodyNoMat;

    public override void InitTrainBodyData(TrainOrg p) {
        base.InitTrainBodyData(p);
        Init();
    }

	void Init() {
		// Unlike the other body classes, no pantograph offset is applied here.
		if( BodyOffset != null ) {
			BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
			mBody.FJ.transform.localPosition += new Vector3( 0, 0, FJOffset );
			mBody.BJ.transform.localPosition += new Vector3( 0, 0, BJOffset );
		}

		switch( mBody.m_OrgNo ) {
		default:
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= FrontR_Hose;
			}
			break;
		case 0:	// 先頭車
			break;
		case 3:	// 奇数先頭車
			 // Car 3 is turned 180 degrees. The previous car's back connectors are linked to this
			 // car's back ones, with the hoses crossed.
			 transform.localRotation	= Quaternion.Euler( 0.0f, 180.0f, 0.0f );
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= BackL_Hose;
			}
			break;
		case 4:
		case 5:
			// Cars 4 and 5 are also turned around, and the previous car before them is turned as
			// well. So the previous car's front connectors are linked to this car's back ones,
			// left to left.
			transform.localRotation	= Quaternion.Euler( 0.0f, 180.0f, 0.0f );
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo	= BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo	= BackRen;
				mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo= BackL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo= BackR_Hose;
			}
			break;
		}

		// SideWnd1 appears on cars 1 and 4. SideWnd2 and the side logo appear on cars 2 and 3.
		// Cars 0 and 5 show none of them.
		if( SideWnd1 != null )	SideWnd1.SetActive( ( mBody.m_OrgNo == 1 ) || ( mBody.m_OrgNo == 4 ) );
		if( SideWnd2 != null )	SideWnd2.SetActive( ( mBody.m_OrgNo == 2 ) || ( mBody.m_OrgNo == 3 ) );
		if( SideLogo != null )	SideLogo.SetActive( ( mBody.m_OrgNo == 2 ) || ( mBody.m_OrgNo == 3 ) );

	}

	public override void TrainOrgCreateComp() {
		base.TrainOrgCreateComp();
		int no		= mBody.m_OrgNo;
		// With IsTrainRect the number counts from the other end; in a 6-car list, car 5 gets
		// "yu_no0".
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ) {
			no		= mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}
		if( BodyNo != null ) {
			BodyNoMat	= BodyNo.materials;
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("yu_no" + no.ToString(), BodyNoMat[0], FilterMode.Trilinear, TextureWrapMode.Clamp);
		}
        switch ( mBody.m_OrgNo ) {
        case 0:
			// Material 0 is the headlight, lit slightly above white in red and green. Material 1
			// is the tail lamp, set to a dim red.
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color( 1.3f, 1.3f, 1.0f, 1.0f ) );
			OutLightMat[1].SetColor( Define.Shader_Color, new Color( 0.2f, 0.0f, 0.0f ) );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color( 0.05f, 0.0f, 0.0f ));
			SetShowTailLight(false);
            break;
        case 5:
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color( 0.05f, 0.05f, 0.05f ) );
			OutLightMat[1].SetColor( Define.Shader_Color, Color.red );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.red );
			// On the tail car 5 the headlight is nearly dark and switched off, and the tail lamp
			// is full red.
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
		//テクスチャ貼り替え
		if( BodyNo != null )	BodyNo.materials	= BodyNoMat;
		// Color 0 shows Col1, color 1 shows Col2, and colors 2 and 3 show Col3. Any other value
		// hides all three objects.
		if( Col1 != null )	Col1.SetActive( body_color == 0 );
		if( Col2 != null )	Col2.SetActive( body_color == 1 );
		if( Col3 != null )	Col3.SetActive( ( body_color == 2 ) || ( body_color == 3 ) );

		base.ChangeColor( body_color );
	}
}
