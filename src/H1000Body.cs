/*
 * Sets up one H1000 car, with car 7 as the turned-around end car. Init shifts the joints and links
 * couplings. TrainOrgCreateComp applies a pair of number textures, sets the end cars' light
 * colours and records their emission. ChangeColor shows the Mask renderer only for body colour 0,
 * and on car 7 it then moves two flash objects to the mask trail position and scale before the
 * base colour change. BlindAtk toggles car 7's tail light.
 */
using UnityEngine;

public class H1000Body : TrainBodyData
{
	[Header("H1000Body")]
	public MeshRenderer	Mask;

	public MeshRenderer	BodyNo;
	Material[]			BodyNoMat;
	
	/// <summary>
	/// Local position given to car 7's flash objects 3 and 4 while the mask is shown. Object 3 gets
	/// it mirrored in X.
	/// </summary>
	public Vector3		MaskTrailPos;
	public Vector3		MaskTrailScale;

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
			case 7:
				// Only the body turns here; the pantograph tree keeps its rotation.
				transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				// The previous car's back couplings target this car's back ones, with the left and
				// right hoses crossed.
				if( mBody.PrevTrainBody != null )
				{
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo		= BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo		= BackRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo	= BackR_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo	= BackL_Hose;
				}
				break;
			default:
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
		
		// Without BodyNo, the material cache and number texture are both skipped, and SetTex then
		// does nothing.
		if( BodyNo != null ){
			BodyNoMat = BodyNo.materials;
			
			int	n = mBody.m_OrgNo;
			if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ){
				n = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;	// [RECT] 車体番号左右反転
			}
			// Two texture names are passed for one number. For n = 3 they are hq1000_no3 and
			// hq1000n_3, both applied to the first material.
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexEB( "hq1000_no"+ n.ToString(), "hq1000n_"+ n.ToString(), BodyNoMat[0], FilterMode.Point, TextureWrapMode.Clamp );
		}
		
		switch( mBody.m_OrgNo )
		{
			// Car 0: slot 0 dark red with faint emission, slot 1 bright white, tail light hidden.
			// Car 7: slot 0 red, slot 1 dim, lights off, tail light shown.
			case 0:
				OutLightMat[0].SetColor( Define.Shader_Color, new Color(0.5f,0,0) );
				OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color(0.1f,0,0) );
				OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white*3 );

				SetShowTailLight( false );
				break;
			case 7:
				OutLightMat[0].SetColor( Define.Shader_Color, Color.red );
				OutLightMat[0].SetColor( Define.Shader_EmissionColor, Color.red );
				OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
				
				SetActiveLight( false );
				SetShowTailLight( true );
				break;
			default:
				SetShowTailLight( false );
				break;
		}
		
		for( int i=0; i<OutLightMat.Length; i++ )
		{
			LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
	}
	//------------------------------------------------------------------------------

	//------------------------------------------------------------------------------
	public override void BlindAtk( bool flg )
	{
		base.BlindAtk( flg );
		
		switch( mBody.m_OrgNo )
		{
			case 7:
				SetShowTailLight( !flg );
				// With body colour index 0, car 7's front light is hidden as well.
				if( mTrainOrg.BodyColorIndex == 0 )
				{
					SetShowFlontLight( false );
				}
				break;
		}
	}
	//------------------------------------------------------------------------------

	//------------------------------------------------------------------------------
	public override void ChangeColor( int body_color )
	{
		SetTex( body_color );
		
		// Colour 0 shows the mask. Every car hides its tail light first, and car 7 then shows it
		// again.
		if( body_color == 0 )
		{
			Mask.gameObject.SetActive( true );
			
			SetShowTailLight( false );
			if( mBody.m_OrgNo == 7 )
			{
				SetShowFlontLight( false );
				SetShowTailLight( true );
				
				Vector3 trailPos = MaskTrailPos;
				// With MaskTrailPos (0.4, 1, -5), object 3 goes to (-0.4, 1, -5) and object 4 to
				// the unmirrored value.
				trailPos.x = -trailPos.x;
				
				// マスクの挙動
				mFlashObject[3].transform.localPosition = trailPos;
				// Every FlashList entry gets the same local position as its flash object.
				for( int j=0; j<mFlashObject[3].FlashList.Length; j++ )
				{
					mFlashObject[3].FlashList[j].transform.localPosition	= trailPos;
				}
				mFlashObject[3].transform.localScale	= MaskTrailScale;
				
				trailPos = MaskTrailPos;
				
				mFlashObject[4].transform.localPosition	= trailPos;
				for( int j=0; j<mFlashObject[4].FlashList.Length; j++ )
				{
					mFlashObject[4].FlashList[j].transform.localPosition	= trailPos;
				}
				mFlashObject[4].transform.localScale	= MaskTrailScale;
				
				SetTailLightLocal( false );
			}
		}
		else
		{
			// Other colours hide the mask, and car 7 shows its tail light again.
			Mask.gameObject.SetActive( false );
			
			if( mBody.m_OrgNo == 7 )
			{
				SetShowTailLight( true );
			}
		}
		
		base.ChangeColor( body_color );
	}
	//------------------------------------------------------------------------------

	//------------------------------------------------------------------------------
	void SetTex( int body_color )
	{
		if( BodyNo != null ){
			BodyNo.materials = BodyNoMat;
		}
	}
}
