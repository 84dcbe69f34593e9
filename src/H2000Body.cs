/*
 * Sets up one H2000 car; cars 3 and 7 are turned around. Init gives cars 0 and 4 a track offset,
 * rotates cars 3 and 7, and shifts the joints of all other cars, then links the previous car's
 * couplings. TrainOrgCreateComp applies a pair of number textures, picks which of the front, back
 * and brake boxes show, sets light colours for cars 0, 3, 4 and 7 and records their emission.
 * ChangeColor restores the number materials, and BlindAtk toggles car 7's tail light.
 */
using UnityEngine;

public class H2000Body : TrainBodyData
{
	[Header("H2000Body")]
	public GameObject	FrontBox;
	public GameObject	BackBox;
	/// <summary>
	/// Every branch of TrainOrgCreateComp switches this box off.
	/// </summary>
	public GameObject	BreakeBox;

	public MeshRenderer	BodyNo;
	Material[]			BodyNoMat;

	/// <summary>
	/// Optional. When assigned, it is hidden on cars 3 and 4.
	/// </summary>
	public GameObject	KanbanTree;

	//------------------------------------------------------------------------------
	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData(p);
		Init();
	}
	
	//------------------------------------------------------------------------------
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();
		
		// BodyNoがnullの時は処理しない-----------------------------------------
		if( BodyNo != null ){
			BodyNoMat = BodyNo.materials;
			
			int	n = mBody.m_OrgNo;
			if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ){
				n = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;	// [RECT] 車体番号左右反転
			}
			// For n = 2 the names are h2000_2 and h2000n_2, both applied to the first material.
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexEB( "h2000_"+ n.ToString(), "h2000n_"+ n.ToString(), BodyNoMat[0], FilterMode.Point, TextureWrapMode.Clamp );
		}
		
		if( mBody.m_OrgNo == 0 )		// 先頭車の前方ライト-------------------------
		{
			// Car 0 shows only the front box, hides its tail light and sets emission white times
			// 5, 3 and 5 on slots 0 to 2.
			FrontBox.SetActive( true );
			BackBox.SetActive( false );
			BreakeBox.SetActive( false );
			
			SetShowTailLight( false );
			
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, UnityEngine.Color.white*5 );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, UnityEngine.Color.white*3 );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, UnityEngine.Color.white*5 );
		}
		else if( mBody.m_OrgNo == 3 )
		{
			// Car 3 shows the back box and turns off every light, dimming all three slots.
			if( KanbanTree != null ){
				KanbanTree.SetActive( false );
			}
			FrontBox.SetActive( false );
			BackBox.SetActive( true );
			BreakeBox.SetActive( false );
			
			SetActiveLight( false );
			SetShowTailLight( false );
			SetShowFlontLight( false );
			
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
		}
		else if( mBody.m_OrgNo == 4 )
		{
			// Car 4 matches car 3 but shows the front box instead of the back one.
			if( KanbanTree != null ){
				KanbanTree.SetActive( false );
			}
			FrontBox.SetActive( true );
			BackBox.SetActive( false );
			BreakeBox.SetActive( false );
			SetActiveLight( false );
			SetShowTailLight( false );
			SetShowFlontLight( false );
			
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
		}
		else if( mBody.m_OrgNo == 7 )	// 最後尾車-----------------------------------
		{
			FrontBox.SetActive( false );
			BackBox.SetActive( true );
			BreakeBox.SetActive( false );
			SetActiveLight( false );
			// Car 7 is the only car here that shows its tail light, and its slot 2 is red.
			SetShowTailLight( true );
			
			OutLightMat[0].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, UnityEngine.Color.red );
		}

		
		// Cars other than 0, 3, 4 and 7 skip all box and light changes and only have their
		// emission recorded here.
		for( int i=0; i<OutLightMat.Length; i++ )
		{
			LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
	}

	//------------------------------------------------------------------------------
	void Init()
	{
		// Only cars 0 and 4 get the track offset, and only cars 3 and 7 are rotated. The joint
		// offsets apply just to the remaining cars.
		switch( mBody.m_OrgNo )
		{
			case 0:
			case 4:
				// Sets 0.1 on track 1 of this car.
				mBody.pTrack(1).TrackOffset = 0.1f;
				break;
			case 3:
			case 7:
				transform.localRotation = Quaternion.Euler( 0, 180, 0 );
				
				if( mBody.PrevTrainBody != null )
				{
					// The previous car's back couplings target this car's back ones, with the left
					// and right hoses crossed.
					mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo		= BackHolo;
					mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo		= BackRen;
					mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo	= BackR_Hose;
					mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo	= BackL_Hose;
				}
				break;
			default:
				if( BodyOffset != null )
				{
					// Unlike in the other car classes, these offsets apply only to cars outside 0,
					// 3, 4 and 7.
					BodyOffset.localPosition	+= new Vector3( 0, 0, fBodyOffset );
					mBody.FJ.transform.localPosition		+= new Vector3( 0, 0, FJOffset );
					mBody.BJ.transform.localPosition		+= new Vector3( 0, 0, BJOffset );
					mBody.PantaTree.transform.localPosition	+= new Vector3( 0, 0, PantaOffset );
				}
				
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
	public override void BlindAtk( bool flg )
	{
		// 最後尾車の時だけテールライトを点ける
		base.BlindAtk( flg );
		
		switch( mBody.m_OrgNo )
		{
			case 7:
				// When flg is true car 7's tail light hides; when false it shows.
				SetShowTailLight( !flg );
				break;
		}
	}
	//------------------------------------------------------------------------------
	public override void ChangeColor( int body_color )
	{
		SetTex( body_color );
		
		
		base.ChangeColor( body_color );
	}
	//------------------------------------------------------------------------------
	void SetTex( int body_color )
	{
		if( BodyNo != null ){
			// Does nothing when BodyNo is unassigned, because TrainOrgCreateComp then cached no
			// materials.
			BodyNo.materials = BodyNoMat;
		}
	}
}
