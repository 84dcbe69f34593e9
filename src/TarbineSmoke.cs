/*
 * Controls the locomotive's smoke, vertical and fire particle systems. EngineStart uses the game
 * manager's SmokeIndex to choose which systems play, EngineStop halts the smoke and vertical ones,
 * and TarbineStart also starts the fire. UpdateSmoke, called per frame with a time step and the
 * body speed, eases a tilt angle toward a speed-based target, applies it to the direction
 * transforms and scales the fire. Init must run before UpdateSmoke because it creates
 * SmokeDirInter.
 */
using System.Collections.Generic;
using UnityEngine;

public class TarbineSmoke : MonoBehaviour
{
    public List<ParticleSystem> SmokeParticle;

    public List<ParticleSystem> VerticalParticle;

    public List<ParticleSystem> FireParticle;

    public List<Transform> ParticleDir;
    Vector3 particle_rot = Vector3.zero;
    public cInter SmokeDirInter;
    float speed_dir;

    float fire_scale = 1f;
    ParticleSystem.MainModule fire_pm;

    public void Init()
    {
        SmokeDirInter = new cInter();
        SmokeDirInter.Set(0f);
    }
    public void EngineStart()
    {
        // Vertical particles play only when SmokeIndex is 2 or more.
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex >= 2)
        {
            for (int i = 0; i < VerticalParticle.Count; ++i)
            {
                VerticalParticle[i].Play();
            }
        }
        for (int i = 0; i < SmokeParticle.Count; ++i)
        {
            // SmokeIndex 0 plays only entries 2 and 3, SmokeIndex 1 plays entry 2 onward, and any
            // other value plays them all.
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex == 0)
            {
                if (i < 2 || i >= 4) continue;
            }
            else if (SingletonMonoBehaviour<cGameMgr>.Instance.SmokeIndex == 1)
            {
                if (i < 2) continue;
            }
            SmokeParticle[i].Play();
            ParticleSystem.MainModule pm = SmokeParticle[i].main;
            // playOnAwake is set so these systems start again if their object is reactivated;
            // EngineStop clears it.
            pm.playOnAwake = true;
        }
    }

    public void EngineStop()
    {
        for (int i = 0; i < VerticalParticle.Count; ++i)
        {
            VerticalParticle[i].Stop();
        }
        for (int i = 0; i < SmokeParticle.Count; ++i)
        {
            SmokeParticle[i].Stop();
            ParticleSystem.MainModule pm =SmokeParticle[i].main;
            pm.playOnAwake = false;
        }

    }

    public void TarbineStart()
    {
        EngineStart();
        ParticleSystem.MainModule pm;
        for (int i = 0; i < FireParticle.Count; ++i)
        {
            FireParticle[i].Play();
            pm = FireParticle[i].main;
            pm.playOnAwake = true;
        }
    }

    /// <summary>
    /// 煙の更新
    /// </summary>
    /// <param name="t">Delta</param>
    /// <param name="body_speed">気車速度</param>
    public void UpdateSmoke(float t, float body_speed)
    {
        // Tilt is 60 degrees per unit of speed, reversed and clamped to ±45; speed 0.5 gives -30,
        // and speed 1 gives -60, which is clamped to -45.
        speed_dir = -(body_speed * 60f);

        if (speed_dir < -45f)
            speed_dir = -45f;
        else if (speed_dir > 45f)
            speed_dir = 45f;
        // Fire size follows speed but stays between 0.5 and 1.
        fire_scale = body_speed;
        if(fire_scale < 0.5f)
        {
            fire_scale = 0.5f;
        }else if(fire_scale>1f)
        {
            fire_scale = 1f;
        }
        SmokeDirInter.MathChangeEnd(cInter.eInter.eSub, speed_dir, 0.1f);

        // Rotation and fire size are written only while the interpolator is moving; once it stops,
        // a new fire_scale is not applied.
        if (!SmokeDirInter.IsStop())
        {
            SmokeDirInter.UpDate(t);
            particle_rot.x = SmokeDirInter.Get();
            for (int i = 0; i < ParticleDir.Count; ++i)
            {
                ParticleDir[i].localRotation = Quaternion.Euler(particle_rot);
            }
            for(int i = 0; i < FireParticle.Count; ++i)
            {
                fire_pm = FireParticle[i].main;
                fire_pm.startSizeMultiplier = fire_scale;
            }
        }
    }
}
