using UnityEngine;

/// <summary>
/// Rides on a track (TrainTrack.mLengthChecker, cloned from Prefab/LengthChecker) that must keep
/// a set length behind the point it follows. The track measures and writes SubLength (measured
/// length minus the length to keep: positive lags behind, negative is too close; past
/// ±ClashLength the crash camera pulls back). During a lane change the followed point slides from
/// the old place to the new one; TargetPer is that slide (0 old, 1 new).
/// </summary>
public class LengthChecker : MonoBehaviour
{
	public float	SubLength;
	public cInter	TargetPer = new cInter();

	/// <summary>
	/// Puts the followed point back on the old place at once.
	/// </summary>
	public void InitTargetPer()
	{
		TargetPer.Set( 0f );
	}

	/// <summary>
	/// Starts the slide to the new place, over t with the given easing.
	/// </summary>
	public void MoveStart( cInter.eInter type, float t )
	{
		TargetPer.Set( type, 0f, 1f, t );
	}

	void Update()
	{
		if( !TargetPer.IsStop() )
		{
			TargetPer.UpDate( Time.deltaTime );
		}
	}
}
