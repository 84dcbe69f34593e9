using UnityEngine;

/*
パンタグラフの火花
Prefab/PantaSparkParticle をPantaDataがパンタグラフごとに複製する。
見ている車輪が次のレールに乗った時、速ければ火花を出す
*/
public class Panta : MonoBehaviour
{
	public TrainWheel[]			ChkWheel;							// 見る車輪（台車の前輪とその後ろ）
	public ParticleSystem[]		Spark = new ParticleSystem[0];		// 火花
	public float				SparkSpeed = 1f;					// 火花が出る速さ（1フレームの移動量）

	RailLine[]	old_rail = new RailLine[0];

	/// <summary>
	/// Sparks when a watched wheel moves onto a line of another rail at speed or faster. The
	/// first rail each wheel is seen on only sets the start.
	/// </summary>
	public void UpdateSpark( float speed )
	{
		if( ChkWheel == null )
		{
			return;
		}
		if( old_rail.Length != ChkWheel.Length )
		{
			old_rail = new RailLine[ChkWheel.Length];
		}
		for( int i = 0; i < ChkWheel.Length; i++ )
		{
			if( ChkWheel[i] == null )
			{
				continue;
			}
			RailLine now = ChkWheel[i].NowRail;
			if( now == old_rail[i] )
			{
				continue;
			}
			if( old_rail[i] != null && now != null && old_rail[i].Parent != now.Parent && speed >= SparkSpeed )
			{
				PlaySpark();
			}
			old_rail[i] = now;
		}
	}

	public void PlaySpark()
	{
		for( int i = 0; i < Spark.Length; i++ )
		{
			if( Spark[i] != null )
			{
				Spark[i].Play();
			}
		}
	}

	/// <summary>
	/// Stops the sparks and forgets the rails, as after the train is put on another rail.
	/// </summary>
	public void HideSpark()
	{
		for( int i = 0; i < Spark.Length; i++ )
		{
			if( Spark[i] != null )
			{
				Spark[i].Stop();
			}
		}
		old_rail = new RailLine[0];
	}
}
