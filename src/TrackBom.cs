/*
 * Holds the spark particle systems that UVBody places and plays.
 */
using UnityEngine;

public class TrackBom : MonoBehaviour {
	public ParticleSystem	FlashParticle;
	public ParticleSystem	LeftBom;
	public ParticleSystem	RightBom;
}
