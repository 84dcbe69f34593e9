/*
 * One bonus star. Three two-segment interpolation tracks drive the star sprite's scale, its alpha
 * and the overlay's alpha, and a particle plays once per run. Create builds the tracks and must
 * come first. Init restarts the tracks and calls SetEnd before drawing, StarStart only restarts
 * them, and StarUpdate advances them with the caller's time step.
 */
using UnityEngine;

public class TimeStar : MonoBehaviour
{
    public UI2DSprite BG;
    public UI2DSprite Sp;
    public UI2DSprite Over;
    public ParticleSystem mParticle;
    public cListInter Scale = new cListInter();
    public cListInter Alpha = new cListInter();
    public cListInter OverAlpha = new cListInter();
    bool IsParticle;

    Vector3 v;

    public void Create()
    {
        Scale.Create(2);
        Scale.Set(0, cInter.eInter.eAdd, 1.0f, 0.45f, 0.3f);
        Scale.Set(1, cInter.eInter.eSub, 0.45f, 0.5f, 0.2f);
        Scale.SetEnd();

        Alpha.Create(2);
        Alpha.Set(0, cInter.eInter.eAdd, 0.0f, 1.0f, 0.3f);
        Alpha.Set(1, cInter.eInter.eSub, 1.0f, 1.0f, 0.2f);
        Alpha.SetEnd();

        OverAlpha.Create(2);
        OverAlpha.Set(0, cInter.eInter.eAdd, 0.0f, 1.0f, 0.3f);
        OverAlpha.Set(1, cInter.eInter.eSub, 1.0f, 0.5f, 0.2f);
        OverAlpha.SetEnd();
    }

    public void Init()
    {
        Scale.ReStart();
        Alpha.ReStart();
        OverAlpha.ReStart();
        Scale.SetEnd();
        Alpha.SetEnd();
        OverAlpha.SetEnd();
        UpdateSprite();
}

    public void StarStart()
    {
        IsParticle = false;
        Scale.ReStart();
        Alpha.ReStart();
        OverAlpha.ReStart();
        UpdateSprite();
        mParticle.Stop();
    }

    void UpdateSprite()
    {
        // x and y take the same scale value, and z stays at 1.
        v.x = v.y = Scale.Get();
        v.z = 1.0f;
        Sp.transform.localScale = v;
        Sp.alpha = Alpha.Get();
        Over.alpha = OverAlpha.Get();
    }

    public void StarUpdate(float t)
    {
        // Runs while any track is unfinished, so all three keep advancing together until the last
        // one ends.
        if (!Scale.IsEnd() || !Alpha.IsEnd() || !OverAlpha.IsEnd())
        {
            Scale.UpDate(t);
            Alpha.UpDate(t);
            OverAlpha.UpDate(t);
            UpdateSprite();
            // Only StarStart clears IsParticle, so the particle plays at most once per start, on
            // the first advanced frame whose alpha is not negative.
            if (!IsParticle)
            {
                if (Alpha.Get() >= 0.0f)
                {
                    mParticle.Play();
                    IsParticle = true;
                }
            }
        }
    }
}
