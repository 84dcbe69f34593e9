using System.Collections.Generic;
using UnityEngine;

/*
パンタグラフ
車両のPantaTreeに置かれるモデル。PantaPosごとに火花(Panta)を作り、TrackIndexの台車の車輪を見させる
*/
public class PantaData : MonoBehaviour
{
	public List<GameObject>	ChangeLayerList = new List<GameObject>();	// レイヤー切り替えの追加分
	public Transform[]		PantaPos = new Transform[0];				// パンタグラフの位置
	public int[]			TrackIndex = new int[0];					// 各パンタが見る台車の番号
	public Panta[]			mPanta = new Panta[0];						// 火花

	/// <summary>
	/// Makes one spark per PantaPos from the game's spark template. TrackIndex is padded with 0
	/// (the front track) so every spark has an entry. Without the template no spark is made.
	/// </summary>
	public void CreatePanta()
	{
		Remove();
		if( TrackIndex.Length < PantaPos.Length )
		{
			int[] list = new int[PantaPos.Length];
			TrackIndex.CopyTo( list, 0 );
			TrackIndex = list;
		}
		Panta prefab = SingletonMonoBehaviour<cGameMgr>.Instance.PantaSparkParticle;
		if( prefab == null )
		{
			return;
		}
		List<Panta> list_panta = new List<Panta>();
		for( int i = 0; i < PantaPos.Length; i++ )
		{
			Panta p = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<Panta>( prefab );
			if( p == null )
			{
				continue;
			}
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform( ( PantaPos[i] != null ) ? PantaPos[i] : transform, p.transform );
			p.gameObject.SetActive( true );
			p.HideSpark();
			list_panta.Add( p );
		}
		mPanta = list_panta.ToArray();
	}

	/// <summary>
	/// speed is the car's movement this frame (unscaled).
	/// </summary>
	public void UpdatePanta( float speed )
	{
		for( int i = 0; i < mPanta.Length; i++ )
		{
			if( mPanta[i] != null )
			{
				mPanta[i].UpdateSpark( speed );
			}
		}
	}

	public void HideSperk()
	{
		for( int i = 0; i < mPanta.Length; i++ )
		{
			if( mPanta[i] != null )
			{
				mPanta[i].HideSpark();
			}
		}
	}

	public void Remove()
	{
		for( int i = 0; i < mPanta.Length; i++ )
		{
			if( mPanta[i] != null )
			{
				DestroyImmediate( mPanta[i].gameObject );
			}
		}
		mPanta = new Panta[0];
	}
}
