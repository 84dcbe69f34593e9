/*
 * Sets up one car of a UV train whose set is built from two units: cars 0 to 3 and 4 to 7, with
 * cars 4 and 7 turned around. Init places the car and its connectors by position.
 * TrainOrgCreateComp sets light colors and creates one spark effect per track, kept in mBom for
 * TrackBom to play and for Remove to destroy. ChangeColor shows livery lines and a logo by color
 * number. KaisoToDuel starts the LedUV interpolation, which UpdateProc advances each frame to
 * scroll the LED texture of every MeshTexList entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class UVBody : TrainBodyData {
    public GameObject	OrangeLine;			//オレンジライン
	public GameObject	IseshimaLine;		//伊勢志摩ライン
	public GameObject Logo;					//さよならヘッドマーク
	public MeshRenderer		BodyNo;
	/// <summary>
	/// This is a single instanced material taken from BodyNo in TrainOrgCreateComp. SetTex only
	/// updates it when it is non-null.
	/// </summary>
	Material				BodyNoMat;

	/// <summary>
	/// Holds one spark effect per entry of mBody.m_Track, filled in TrainOrgCreateComp and emptied
	/// in Remove.
	/// </summary>
	public List<TrackBom>	mBom	= new List<TrackBom>();

	string 		no_name;
	/// <summary>
	/// Only the y component changes; x stays 0, so the texture scrolls vertically.
	/// </summary>
	Vector2		led_uv	= Vector2.zero;
	cInter		LedUV	= new cInter();

    public override void InitTrainBodyData(TrainOrg p) {
        base.InitTrainBodyData(p);
        Init();
    }

	void Init() {
		if( BodyOffset != null ) {
			// Car 0 uses a fixed -0.5 back-joint offset instead of BJOffset.
			if( mBody.m_OrgNo == 0 ) {
				BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
				mBody.FJ.transform.localPosition += new Vector3( 0, 0, FJOffset );
				mBody.BJ.transform.localPosition += new Vector3( 0, 0, -0.5f );
				mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );
			} else if( mBody.m_OrgNo == 4 ) {
				mBody.FJ.transform.localPosition += new Vector3( 0, 0, FJOffset );
				mBody.BJ.transform.localPosition += new Vector3( 0, 0, BJOffset );
				BodyOffset.localPosition = BodyOffset.localPosition + new Vector3( 0, 0, 2.2f );
				mBody.PantaTree.transform.localPosition = mBody.PantaTree.transform.localPosition + new Vector3( 0, 0, -2.2f );
			} else if( mBody.m_OrgNo == 7 ) {
				mBody.FJ.transform.localPosition += new Vector3( 0, 0, 0.8f );
				mBody.BJ.transform.localPosition += new Vector3( 0, 0, 1.0f );
				BodyOffset.localPosition		+= new Vector3( 0, 0, 2.0f );
				mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, -2.0f );
			} else {
				BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
				mBody.FJ.transform.localPosition += new Vector3( 0, 0, FJOffset );
				mBody.BJ.transform.localPosition += new Vector3( 0, 0, BJOffset );
				mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );
			}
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

        case 4:	// 奇数先頭車
        case 7: // 後尾車
            // Cars 4 and 7 are turned 180 degrees, and their pantograph tree is turned with them.
            // Their back hoses are crossed when the previous car is linked to them.
            transform.localRotation	= Quaternion.Euler( 0.0f, 180.0f, 0.0f );
			mBody.PantaTree.transform.localRotation = Quaternion.Euler( 0.0f, 180.0f, 0.0f );
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= BackL_Hose;
			}
			break;
        case 5:
            // Car 5 writes to the previous car's front connectors, not its back ones, because car
            // 4 before it is turned around. The hoses are crossed as well.
            if (mBody.PrevTrainBody != null) {
                mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo = FrontHolo;
                mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo = FrontRen;
                mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo = FrontL_Hose;
                mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo = FrontR_Hose;
            }
            break;
        case 6: // 偶数先頭車
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= FrontR_Hose;
			}
			break;
		}
	}

	public override void TrainOrgCreateComp() {
		base.TrainOrgCreateComp();
		if( BodyNo != null ) {
			BodyNoMat	= BodyNo.material;
		}

		// The track is checked for null twice before SetRot is called on track 1's model data.
		if( mBody.pTrack(1) != null && mBody.pTrack(1).mTrackMdlData != null ) {
			mBody.pTrack(1).mTrackMdlData.SetRot( true );
		}

        switch ( mBody.m_OrgNo ) {
        case 0:
			SetShowTailLight(false);
			// Only light materials 1 and 2 are changed here; material 0 keeps its existing colors.
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white * 1.2f );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color( 1f, 0.8f, 0.5f ) );
            break;
        case 7:
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color( 0.2f, 0.2f, 0.2f ) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.red );
			// The tail car 7 dims its headlight to grey, switches it off and lights the tail lamp
			// red.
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
		//車両端部で火花を飛ばすためにBOMエフェクトを作成
		if( SingletonMonoBehaviour<cGameMgr>.Instance.mTrackBomPrefab != null ) {
				for( int i=0; i<mBody.m_Track.Length; i++ ) {
					TrackBom tb		= SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<TrackBom>( SingletonMonoBehaviour<cGameMgr>.Instance.mTrackBomPrefab );
					tb.gameObject.SetActive( true );
					// Each effect is placed on that track's model tree so the sparks sit at the
					// car's track positions.
					SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform( mBody.m_Track[i].MdlTree.transform, tb.transform );
					mBom.Add( tb );
				}
		}
	}

	public override void BlindAtk( bool flg ) {
		base.BlindAtk( flg );
		// Only the tail car reacts: while flg is true its tail light is hidden, and when flg is
		// false it is shown again.
		int no		= mBody.m_OrgNo;
		switch( no ) {
			case 7:
				SetShowTailLight(!flg);
				break;
		}
	}

	public override void ChangeColor( int body_color ) {
		// Unlike the other body classes, the base color change runs first and the textures and
		// lines are set afterwards.
		base.ChangeColor( body_color );
		SetTex( body_color );
	}

	void SetTex( int body_color ) {
		int no		= mBody.m_OrgNo;

		// With IsTrainRect the number counts from the other end; in an 8-car list, car 0 gets
		// "uv_no_7".
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ) {
			no		= mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}

		if( BodyNoMat != null && BodyNo != null ) {
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE("uv_no_" + no.ToString(), BodyNoMat, FilterMode.Trilinear, TextureWrapMode.Clamp );
			BodyNo.material = BodyNoMat;
		}

		if( OrangeLine != null ) {
			// Colors 0 and 1 show the orange line, and 3 to 5 show the Iseshima line. Color 2 or
			// any value of 6 and above shows neither line.
			if( body_color < 2 ) {
				OrangeLine.SetActive( true );
			} else {
				OrangeLine.SetActive( false );
			}
		}
		if( IseshimaLine != null ) {
			if( ( body_color == 3 ) || ( body_color == 4 ) || ( body_color == 5 ) ) {
				IseshimaLine.SetActive( true );
			} else {
				IseshimaLine.SetActive( false );
			}
		}
        if (Logo != null) {
            // The farewell logo appears only with color 0.
            Logo.SetActive(body_color == 0);
        }
	}

    public override void UpdateProc(float t) {
		base.UpdateProc(t);
		// Nothing moves until KaisoToDuel has set LedUV. After that, UpdateLEDUV runs each update
		// until IsStop reports true.
		if( !LedUV.IsStop() ) {
			LedUV.UpDate(t);
            UpdateLEDUV();
        }
    }

	public override void ChangeForTex(int no) {
		base.ChangeForTex(no);
	}

	public override void KaisoToDuel() {
		// Starts LedUV with the flat curve from -0.5 to 0.0 and the argument 2.0, and UpdateProc
		// then advances it.
		LedUV.Set(cInter.eInter.eFlat,-0.5f,0.0f,2.0f);
	}

	void UpdateLEDUV() {
		led_uv.y = LedUV.Get();
		for( int i=0; i<MeshTexList.Length; i++ ) {
			// Writes the same offset into the main texture of the chosen material slot of every
			// MeshTexList target.
			MeshTexList[i].Target.materials[MeshTexList[i].MatIndex].SetTextureOffset(Define.Shader_MainTex, led_uv);
		}
	}
	public override void TrackBom( int mode ) {
		base.TrackBom( mode );
		// Each effect is activated first. Mode 0 plays the flash, mode 1 plays both side bursts,
		// and any other mode only activates the effects.
		for( int i=0; i<mBom.Count; i++ ) {
			mBom[i].gameObject.SetActive( true );
			if( mode == 0 ) {
				mBom[i].FlashParticle.Play();
			} else if( mode == 1 ) {
				mBom[i].LeftBom.Play();
				mBom[i].RightBom.Play();
			}
		}
	}

	public override void Remove() {
		base.Remove();
		// Destroys the effect objects at once and clears the list, so a later TrackBom call loops
		// over nothing.
		for(int i=0;i<mBom.Count; i++) {
			DestroyImmediate( mBom[i].gameObject );
			mBom[i]		= null;
		}
		mBom.Clear();
	
	}
}
