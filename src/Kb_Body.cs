/*
 * Configures a car body by its position m_OrgNo, with explicit handling for positions 0 to 3. Init
 * shifts the offset transforms and toggles the interior lights and the door, guard and Holo trees.
 * It also turns positions 1 and 3 around and points the previous car's coupling parts at this car.
 * TrainOrgCreateComp sets lamp colors per position and stores the resulting emission in
 * LightEmission. ChangeColor picks a plain or silver number texture before the base color change,
 * and KaisoToDuel starts LedUV, which UpdateProc steps each frame into the MeshTexList texture
 * offsets.
 */
using UnityEngine;

public class Kb_Body : TrainBodyData
{
#pragma warning disable 0414,0219
	[Header("Kb_Body")]
	public MeshRenderer BodyNo;
	/// <summary>
	/// Filled from BodyNo.materials in SetTex; only element 0 receives the number texture.
	/// </summary>
	Material[] BodyNoMat;
	public GameObject InLightFront;
	public GameObject InLightBack;
	public GameObject FrontDoorTree;
	public GameObject FrontGurd;  //前
	public GameObject FrontHoloTree; //前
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
			BodyOffset.localPosition += new Vector3(0,0,fBodyOffset);
			mBody.FJ.transform.localPosition += new Vector3(0,0,FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0,0,BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);
		}

		// Positions 0 and 3 show the front door tree and the front interior light, while 1 and 2
		// show the guard and Holo trees and the back light. Any other m_OrgNo leaves every object
		// as it was.
		switch (mBody.m_OrgNo)
		{
			case 0: //先頭
				InLightFront.SetActive(true);
				InLightBack.SetActive(false);

				FrontDoorTree.SetActive(true);
				FrontGurd.SetActive(false);
				FrontHoloTree.SetActive(false);
				break;

			case 1:
				transform.localRotation = Quaternion.Euler(0, 180, 0);

				InLightFront.SetActive(false);
				InLightBack.SetActive(true);

				FrontDoorTree.SetActive(false);
				FrontGurd.SetActive(true);
				FrontHoloTree.SetActive(true);

				if (mBody.PrevTrainBody != null)
				{
					// This body is turned 180°, so its back end meets the previous car with its
					// sides swapped; the previous car's Back parts take this car's Back parts with
					// the left and right hoses crossed.
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = this.BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = this.BackRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo   = this.BackR_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo    = this.BackL_Hose;
				}
				break;
			case 2:

				InLightFront.SetActive(false);
				InLightBack.SetActive(true);

				FrontDoorTree.SetActive(false);
				FrontGurd.SetActive(true);
				FrontHoloTree.SetActive(true);

				if(mBody.PrevTrainBody != null)
				{
					// Body 1 is turned, so its Front end faces this body. This body's Front parts
					// therefore go into the previous car's Front fields, with left and right hoses
					// crossed because the two ends face each other.
					mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo   = this.FrontHolo;
					mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo    = this.FrontRen;
					mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo = this.FrontR_Hose;
					mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo = this.FrontL_Hose;
				}
				break;
			case 3: //先頭
				InLightFront.SetActive(true);
				InLightBack.SetActive(false);

				FrontDoorTree.SetActive(true);
				FrontGurd.SetActive(false);
				FrontHoloTree.SetActive(false);

				// Position 3 shows the same objects as position 0 but is turned 180°, so it links
				// to the previous car the way body 1 does.
				transform.localRotation = Quaternion.Euler(0, 180, 0);
				if(mBody.PrevTrainBody != null)
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = this.BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = this.BackRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo   = this.BackR_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo    = this.BackL_Hose;
				}
				break;

		}
	}
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();
		switch (mBody.m_OrgNo)
		{
			case 0: //先頭
				SetShowTailLight(false);
				// Position 0 makes slot 2 bright and slot 3 white. Positions 1 and 2 dim both
				// slots to grey and hide all three light groups. Position 3 makes slot 3 red and
				// shows the tail light.
				OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
				OutLightMat[3].SetColor( Define.Shader_Color, Color.white );
				OutLightMat[3].SetColor( Define.Shader_EmissionColor, Color.white );
				break;

			case 1:
			case 2:
				OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
				OutLightMat[3].SetColor( Define.Shader_Color, new Color(0.2f,0.2f,0.2f)  );
				OutLightMat[3].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f)  );

				SetActiveLight(false);
				SetShowTailLight(false);
				SetShowFlontLight(false);
				break;

			case 3: //先頭
				OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
				OutLightMat[3].SetColor( Define.Shader_Color, Color.red );
				OutLightMat[3].SetColor( Define.Shader_EmissionColor, Color.red );

				SetActiveLight(false);
				SetShowTailLight(true);
				break;


		}

		//ライトの初期値を保存
		for( int i=0; i<OutLightMat.Length;i++)
		{
			// Saves the emission just set, index for index; LightEmission must be at least as long
			// as OutLightMat.
			LightEmission[i] = OutLightMat[i].GetColor( Define.Shader_EmissionColor );
		}
	}

	/// <summary>
	/// State for the LED scroll: led_uv.y follows LedUV, and x stays 0.
	/// </summary>
	Vector2 led_uv = Vector2.zero; 
	cInter LedUV = new cInter();
	public override void ChangeColor(int body_color)
	{
		//マテリアル差し替え
		SetTex(body_color);
		// Here the texture swap runs before the base color change, the reverse of KQ21XXBody.
		base.ChangeColor (body_color);
	}

	//テクスチャ差し替え
	void SetTex(int body_color)
	{
		if (BodyNo != null)
		{
			BodyNoMat = BodyNo.materials;
			int Index = mBody.m_OrgNo;
			if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() )
			{
				// Reverses the position; with 4 bodies, m_OrgNo 1 becomes 4 - 1 - 1 = 2.
				Index = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
			}


			// A body_color below 2, including negatives, uses kb_no; 2 and above use kb_no_silver,
			// so body_color 3 at Index 2 gives kb_no_silver2.
			if( body_color < 2 )
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE ("kb_no" + Index.ToString (), BodyNoMat [0] );  //コピー
			}
			else
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE ("kb_no_silver" + Index.ToString (), BodyNoMat [0] );  //コピー
			}
			// Assigning the edited array back is what applies the new element 0.
			BodyNo.materials = BodyNoMat;
		}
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
		// Same scroll as KQ21XXBody, but with 3 as the last Set argument.
		LedUV.Set( cInter.eInter.eFlat,-0.5f, 0,3);		
	}

	void UpdateLEDUV()
	{
		led_uv.y = LedUV.Get();
		for( int i=0; i < MeshTexList.Length; i++ )
		{
			MeshTexList[i].Target.materials[ MeshTexList[i].MatIndex ].SetTextureOffset( Define.Shader_MainTex, led_uv );
		}
	}

}
