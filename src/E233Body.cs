/*
 * Sets up one E233 car according to its position in the train, with car 9 turned around. Init
 * shifts the joints and links the previous car's coupling parts. TrainOrgCreateComp caches the
 * number materials, textures the first one, sets light colours for cars 0 and 9 and records the
 * emission in LightEmission. ChangeColor puts the number materials back and switches the two
 * marking objects by body colour before the base colour change.
 */
using UnityEngine;

public class E233Body : TrainBodyData
{
	[Header("E233Body")]
	public MeshRenderer	BodyNo;
	/// <summary>
	/// Read from BodyNo in TrainOrgCreateComp and put back on the renderer by SetTex.
	/// </summary>
	Material[]			BodyNoMat;
	public GameObject	JRObj;			//Trueを取ると JR表記オフ
	public GameObject	RinkaiObj;		//Trueを渡すと 東京臨海表記オン

	//------------------------------------------------------------------------------
	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData(p);
		Init();
	}
	//------------------------------------------------------------------------------
	void Init()
	{
		if( BodyOffset != null )
		{
			BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
			mBody.FJ.transform.localPosition		+= new Vector3( 0, 0, FJOffset );
			mBody.BJ.transform.localPosition		+= new Vector3( 0, 0, BJOffset );
			mBody.PantaTree.transform.localPosition	+= new Vector3( 0, 0, PantaOffset );
		}
		
		switch( mBody.m_OrgNo )
		{
			case 0:
				break;
			case 9:
				transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				mBody.PantaTree.transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				// The previous car's back couplings target this car's back ones, with the left and
				// right hoses crossed.
				if( mBody.PrevTrainBody != null )
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= BackRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= BackR_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= BackL_Hose;
				}
				break;
			default:
				// Linking here also needs the previous car to have a BackHolo. Without one, all
				// four assignments are skipped.
				if( mBody.PrevTrainBody != null && mBody.PrevTrainBody.mTrainBodyData.BackHolo != null )
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo		= FrontHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo		= FrontRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo	= FrontL_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo	= FrontR_Hose;
				}
				break;
		}
	}
	//------------------------------------------------------------------------------

	//------------------------------------------------------------------------------
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();
		
		// BodyNo is read without a null check here, so it must be assigned. The number texture
		// goes onto the first of its materials.
		BodyNoMat = BodyNo.materials;
		
		int	n = mBody.m_OrgNo;
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ){
			// With 10 cars and m_OrgNo 2, n = 10 - 1 - 2 = 7, giving texture e233_7.
			n = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;	// [RECT] 車体番号左右反転
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE( "e233_"+ n.ToString(), BodyNoMat[0], FilterMode.Point, TextureWrapMode.Clamp );
		
		// Car 0 makes slot 4 bright white and slot 0 dark red with its tail light hidden. Car 9
		// dims slot 4, makes slot 0 red, turns the lights off and shows its tail light.
		switch( mBody.m_OrgNo )
		{
			case 0:
				SetShowTailLight( false );
				
				OutLightMat[4].SetColor( Define.Shader_EmissionColor, Color.white*3 );
				OutLightMat[0].SetColor( Define.Shader_Color, new Color(0.5f,0f,0) );
				OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color(0.1f,0,0) );
				break;
			case 9:
				OutLightMat[4].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );

				OutLightMat[0].SetColor( Define.Shader_Color, Color.red );
				OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.red );
				
				SetActiveLight( false );
				SetShowTailLight( true );
				break;
			default:
				SetShowTailLight( false );
				break;
		}
		
		// This records the emission after the overrides, so they must run first.
		for( int i=0; i<OutLightMat.Length; i++ )
		{
			LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
	}
	//------------------------------------------------------------------------------

	//------------------------------------------------------------------------------
	public override void ChangeColor( int body_color )
	{
		SetTex( body_color );
		
		base.ChangeColor( body_color );
	}
	void SetTex( int body_color )
	{
		if( BodyNo != null ){
			BodyNo.materials = BodyNoMat;
		}
		
		UpdateColor( body_color );
	}
	//------------------------------------------------------------------------------
	void UpdateColor( int body_color )
	{
		if( JRObj != null ){
			// For body_color 9 the JR object hides and RinkaiObj shows; any other colour does the
			// reverse. RinkaiObj has no null check and must be assigned.
			JRObj.SetActive( body_color != 9 );
		}
		
		RinkaiObj.SetActive( body_color == 9 );
	}
}
