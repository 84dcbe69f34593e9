/*
 * Starts and stops a set of particle systems through their emission modules. Create must run
 * first, because it fills EM from MainParticle. Stop only disables emission, so particles already
 * alive finish out.
 */
using UnityEngine;

public class BodyFireParticleEntity : MonoBehaviour
{

    public ParticleSystem[] MainParticle;
    public ParticleSystem.EmissionModule[] EM;

	public void Create()
	{
        EM = new ParticleSystem.EmissionModule[MainParticle.Length];
		for(int i = 0; i < MainParticle.Length; i++)
		{
			// The cached EmissionModule copies still control their particle systems.
			EM[i] = MainParticle[i].emission;
		}
	}

	public void Play()
	{
		for(int i = 0; i < MainParticle.Length; i++)
		{
			if(!MainParticle[i].isPlaying)
			{
				MainParticle[i].Play();
			}
		}

		for(int i=0;i<EM.Length;i++)
		{
			EM[i].enabled=true;
		}
	}
	
	public void Stop()
	{
		for(int i=0;i<EM.Length;i++)
		{
			EM[i].enabled=false;
		}
	}
}
