/*
 * Controls a set of particle systems together. Awake caches each system's emission module,
 * PlayParticle plays them with emission on, and StopParticle only turns emission off, so particles
 * already emitted live out their lifetime.
 */
using UnityEngine;

public class TQ5000Flagment : MonoBehaviour
{
    public ParticleSystem[] ParticleList;
    ParticleSystem.EmissionModule[] em;

    void Awake()
    {
        if (ParticleList != null)
        {
            // Entries stay default for null systems, and the loops below skip the same indices, so
            // em must be built here before either method runs.
            em = new ParticleSystem.EmissionModule[ParticleList.Length];
            for (int i = 0; i < ParticleList.Length; ++i)
            {
                if (ParticleList[i] != null)
                {
                    em[i] = ParticleList[i].emission;
                }
            }
        }
    }

    public void PlayParticle()
    {
        if (ParticleList != null)
        {
            for (int i = 0; i < ParticleList.Length; ++i)
            {
                if (ParticleList[i] != null)
                {
                    ParticleList[i].Play();
                    // Emission goes through the module cached in Awake.
                    em[i].enabled = true;
                }
            }
        }
    }

    public void StopParticle()
    {
        if (ParticleList != null)
        {
            for (int i = 0; i < ParticleList.Length; ++i)
            {
                if (ParticleList[i] != null)
                {
                    em[i].enabled = false;
                }
            }
        }
    }
}
