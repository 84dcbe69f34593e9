/*
 * Configures a car body by its position m_OrgNo, treating positions 0 and 1 as the cars marked as
 * leading. Init shifts the offset transforms, turns position 1 around and links the previous car's
 * coupling parts to this car. TrainOrgCreateComp caches the number materials, applies the miz_no
 * texture, and sets and saves lamp emission. ChangeColor only reassigns the array cached by
 * TrainOrgCreateComp, so that call must have run first.
 */
using UnityEngine;

public class MIZ1000Body : TrainBodyData
{
#pragma warning disable 0414,0219
	[Header("MIZ1000Body")]
	public MeshRenderer BodyNo;
	Material[] BodyNoMat;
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
		int num = mBody.m_OrgNo;
		if( num == 0 )
		{
			return;
		}
		
		// Positions 2 and up face forward and link the previous car's Back parts to this car's
		// Front parts unchanged.
		if (num != 1) {
			if(mBody.PrevTrainBody != null)
			{
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = this.FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = this.FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo   = this.FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo    = this.FrontR_Hose;
			}
			return;
		}
		
		//先頭
		transform.localRotation = Quaternion.Euler(0, 180, 0);
		// Position 1 is turned 180°, so Back parts link to Back parts with the left and right
		// hoses crossed.
		if(mBody.PrevTrainBody != null)
		{
			mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo  = this.BackHolo;
			mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo   = this.BackRen;
			mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo   = this.BackR_Hose;
			mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo    = this.BackL_Hose;
			return;
		}
	}
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();
		
		// SetTex later reassigns this cached array without fetching it again.
		BodyNoMat = BodyNo.materials;
		int Index = mBody.m_OrgNo;
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() )
		{
			// With 2 bodies, m_OrgNo 0 becomes 2 - 1 - 0 = 1 when IsTrainRect is true.
			Index = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}

		SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE ("miz_no" + Index.ToString (), BodyNoMat[0] );  //コピー
		
		switch( mBody.m_OrgNo)
		{
		case 0: //先頭
			SetShowTailLight(false);
			// Position 0 makes slot 1 bright white and keeps slot 2 faint red; position 1 dims
			// slot 1, makes slot 2 fully red and shows the tail light. Other positions keep their
			// material colors.
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, Color.white * 3f );
			OutLightMat[2].SetColor( Define.Shader_Color, new Color(0.2f,0.0f,0.0f) );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, new Color(0.1f,0.0f,0.0f) );
			break;
			
		case 1: //先頭
			OutLightMat[1].SetColor( Define.Shader_EmissionColor, new Color(0.2f,0.2f,0.2f) );
			OutLightMat[2].SetColor( Define.Shader_Color, Color.red );
			OutLightMat[2].SetColor( Define.Shader_EmissionColor, Color.red );
			
			SetActiveLight(false);
			SetShowTailLight(true);
			break;
		}
		//ライトの初期値を保存
		for( int i=0; i<OutLightMat.Length;i++)
		{
			// Saves the emission set above into LightEmission by index.
			LightEmission[i] = OutLightMat[i].GetColor( Define.Shader_EmissionColor );
		}
	}
	
	public override void ChangeColor(int body_color)
	{
		//マテリアル差し替え
		SetTex(body_color);
		base.ChangeColor (body_color);
	}
	
	//テクスチャ差し替え
	void SetTex(int body_color)
	{
		if (BodyNo != null)
		{
			// body_color is unused, so every color choice keeps the number texture set in
			// TrainOrgCreateComp.
			BodyNo.materials = BodyNoMat;
		}
	}
	
}
