/*
 * Plays each assigned particle system when Play is called.
 */
using UnityEngine;

public class BodyHitEffect : MonoBehaviour
{
	public ParticleSystem[] particles;

	public void Play()
	{
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
	}
}
