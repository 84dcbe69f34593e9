/*
 * Holds the TrackFire that TrackMdlData.Create reads after instantiating this prefab.
 */
using UnityEngine;

public class TrackFirePrefab : MonoBehaviour {

	public TrackFire mTrackFire;
	
}
