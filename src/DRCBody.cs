/*
 * Sets up one DRC car according to its position in the train, m_OrgNo. InitTrainBodyData runs the
 * base setup and then Init. Init shifts the joints, turns cars 2 to 5 around and points the
 * previous car's coupling parts at this car's. TrainOrgCreateComp caches the number and logo
 * materials, sets each car's light colours and then records the resulting emission in
 * LightEmission. ChangeColor retextures the car number before the base colour change, and BlindAtk
 * toggles the tail light of car 5.
 */
using UnityEngine;

public class DRCBody : TrainBodyData
{
	[Header("DRCBody")]
	public MeshRenderer	BodyNo;
	 /// <summary>
	 /// Filled from BodyNo in TrainOrgCreateComp. It stays null when BodyNo is unassigned, and
	 /// SetTex then skips the number texture.
	 /// </summary>
	 Material			BodyNoMat;

	public MeshRenderer	Logo;
	Material			LogoMat;


	//------------------------------------------------------------------------------
	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData(p);
		// Init reads mBody's joints, PantaTree and PrevTrainBody, so it runs only after the base
		// setup.
		Init();
	}
	//------------------------------------------------------------------------------
	void Init()
	{
		// Each part moves along local Z by its own offset. Without BodyOffset, none of the four
		// parts move.
		if( BodyOffset != null )
		{
			BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
			mBody.FJ.transform.localPosition	+= new Vector3( 0, 0, FJOffset );
			mBody.BJ.transform.localPosition	+= new Vector3( 0, 0, BJOffset );
			mBody.PantaTree.transform.localPosition	+= new Vector3( 0, 0, PantaOffset );
		}
		
		// Cars 2 to 5 face backwards, car 0 links to nothing, and every other number takes the
		// forward-facing default.
		switch( mBody.m_OrgNo )
		{
			case 2:
				transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				mBody.PantaTree.transform.localRotation = Quaternion.Euler( 0, 180, 0 );

				// This adds to the shift above. With BodyOffset set and a PantaOffset of 0.5, the
				// pantograph tree ends 1.0 further along Z.
				mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );

				// The previous car's back couplings target this car's back ones, with the left and
				// right hoses paired crosswise.
				if( mBody.PrevTrainBody != null )
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo	= BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo	= BackRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo= BackR_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo= BackL_Hose;
				}
				break;
			case 3:
				transform.localRotation = Quaternion.Euler( 0, 180, 0 );

				mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );

				if( mBody.PrevTrainBody != null )
				{
					// Cars 3 to 5 repoint the previous car's front couplings, not its back ones,
					// at this car's back parts, pairing left with left.
					mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo		= BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo		= BackRen;
					mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo	= BackL_Hose;
					mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo	= BackR_Hose;
				}
				break;
			case 4:
				transform.localRotation = Quaternion.Euler( 0, 180, 0 );

				mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );

				if( mBody.PrevTrainBody != null )
				{
					mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo		= BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo		= BackRen;
					mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo	= BackL_Hose;
					mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo	= BackR_Hose;
				}
				break;
			case 5:
				transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				mBody.PantaTree.transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				mBody.PantaTree.transform.localPosition += new Vector3( 0, 0, PantaOffset );

				if( mBody.PrevTrainBody != null )
				{
					mBody.PrevTrainBody.mTrainBodyData.FrontHolo.TargetHolo		= BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.FrontRen.TargetHolo		= BackRen;
					mBody.PrevTrainBody.mTrainBodyData.FrontL_Hose.TargetHolo	= BackL_Hose;
					mBody.PrevTrainBody.mTrainBodyData.FrontR_Hose.TargetHolo	= BackR_Hose;
				}
				break;
			case 0:
				break;
			default:
				// The previous car's back couplings take this car's front ones. The null check
				// skips any car without a predecessor.
				if( mBody.PrevTrainBody != null )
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
		
		if( BodyNo != null ){
			// Renderer.material returns a material for this renderer alone, so SetTex's texture
			// change affects only this car.
			BodyNoMat = BodyNo.material;
		}
		if( Logo != null ){
			LogoMat = Logo.material;
		}
		
		// Car 0 gets bright white emission on slots 0 to 3, a dark slot 4 with no emission and a
		// hidden tail light. Car 5 gets dim grey slots 0 to 3, a red slot 4, lights off and its
		// tail light shown. Both cases need at least five entries in OutLightMat.
		switch( mBody.m_OrgNo )
		{
			case 0:
				SetShowTailLight( false );
				
				OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.white*2 );
				OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white*2 );
				OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.white*2 );
				OutLightMat[3].SetColor( Define.Shader_EmissionColor, Color.white*2 );
				OutLightMat[4].SetColor( Define.Shader_Color, new Color(0.1f,0,0) );
				OutLightMat[4].SetColor( Define.Shader_EmissionColor, new Color(0,0,0) );
				break;
			case 5:
				OutLightMat[0].SetColor( Define.Shader_Color, new Color(0.1f,0.1f,0.1f) );
				OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color(0.1f,0.1f,0.1f) );
				OutLightMat[1].SetColor( Define.Shader_Color, new Color(0.1f,0.1f,0.1f) );
				OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color(0.1f,0.1f,0.1f) );
				OutLightMat[2].SetColor( Define.Shader_Color, new Color(0.1f,0.1f,0.1f) );
				OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color(0.1f,0.1f,0.1f) );
				OutLightMat[3].SetColor( Define.Shader_Color, new Color(0.1f,0.1f,0.1f) );
				OutLightMat[3].SetColor( Define.Shader_EmissionColor, new Color(0.1f,0.1f,0.1f) );

				OutLightMat[4].SetColor( Define.Shader_Color, Color.red );
				OutLightMat[4].SetColor( Define.Shader_EmissionColor, Color.red );
				
				SetActiveLight( false );
				SetShowTailLight( true );
				break;
			default:
				SetShowTailLight( false );
				break;
		}
		
		// This copies each slot's final emission after the overrides above, so those must stay
		// before the loop. LightEmission must be at least as long as OutLightMat.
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
		int	n = mBody.m_OrgNo;
		// Mirrored numbering: with 6 cars and m_OrgNo 1, n = 6 - 1 - 1 = 4, giving the texture
		// drc_no_4.
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ){
			n = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;	// [RECT] 車体番号左右反転
		}
		
		if( BodyNoMat != null && BodyNo != null ){
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE( "drc_no_"+ n.ToString(), BodyNoMat, FilterMode.Point, TextureWrapMode.Clamp );
			BodyNo.material	= BodyNoMat;
		}
	}
	//------------------------------------------------------------------------------

	//------------------------------------------------------------------------------
	public override void BlindAtk( bool flg )
	{
		base.BlindAtk( flg );
		
		// Only car 5 reacts. Its tail light hides while flg is true and shows again when flg is
		// false.
		switch( mBody.m_OrgNo )
		{
			case 5:
				SetShowTailLight( !flg );
				break;
		}
	}
}
