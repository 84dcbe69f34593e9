using UnityEngine;

/*
オーラ
Prefab/TrainAura を車両ごとにBodyPosの下へ複製する（cGameMgr.GetTrainAura）。
スクリプトのSET_AURAで濃さを変える
*/
public class TrainAura : MonoBehaviour
{
	public Renderer[]		AuraMesh = new Renderer[0];			// オーラのメッシュ
	public ParticleSystem[]	AuraParticle = new ParticleSystem[0];	// オーラの粒子
	public Color			BaseColor = Color.white;

	cInter	Alpha = new cInter();
	Color	col;

	/// <summary>
	/// Shows the clone fully transparent; SetAlpha then fades it in.
	/// </summary>
	public void Init()
	{
		gameObject.SetActive( true );
		// Starts at 0, so the meshes are clear and the particles stopped until SetAlpha.
		Alpha.Set( 0f );
		UpdateAlpha();
	}

	public void SetAlpha( float alpha, float t )
	{
		// Moves from the current alpha to the new one over t.
		Alpha.Set( cInter.eInter.eSub, alpha, t );
		UpdateAlpha();
	}

	public void AuraUpdate( float t )
	{
		// Once Alpha stops, the materials are no longer rewritten each frame.
		if( !Alpha.IsStop() )
		{
			Alpha.UpDate( t );
			UpdateAlpha();
		}
	}

	// 濃さの反映。0の間は粒子を止める
	void UpdateAlpha()
	{
		col = BaseColor;
		// BaseColor.a 0.8 with Alpha 0.5 gives 0.4.
		col.a = BaseColor.a * Alpha.Get();
		for( int i = 0; i < AuraMesh.Length; i++ )
		{
			if( AuraMesh[i] != null )
			{
				// Renderer.material gives each renderer its own material copy, so each clone fades
				// on its own.
				AuraMesh[i].material.SetColor( Define.Shader_TintColor, col );
			}
		}
		for( int i = 0; i < AuraParticle.Length; i++ )
		{
			if( AuraParticle[i] == null )
			{
				continue;
			}
			if( Alpha.Get() > 0f && !AuraParticle[i].isPlaying )
			{
				AuraParticle[i].Play();
			}
			else if( Alpha.Get() <= 0f && AuraParticle[i].isPlaying )
			{
				AuraParticle[i].Stop();
			}
		}
	}

	/// <summary>
	/// Stops everything before the clone is destroyed.
	/// </summary>
	public void Remove()
	{
		// Leaves the object active. Only the colour and particles are cleared.
		Alpha.Set( 0f );
		UpdateAlpha();
	}
}
