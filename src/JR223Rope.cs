/*
 * Sways a set of rope transforms by rewriting their local X and Z Euler angles on each update.
 * Create must run first. It gives each rope a random base angle and two looping two-segment
 * cListInter timelines, one per axis, that go from 0 to a random negative amount and back. It also
 * hooks callbacks that re-roll a per-rope swing scale. UpdateRope advances those timelines and
 * adds base angle plus timeline value times scale times a squared factor taken from mSpeed.
 */
using System;
using UnityEngine;

public class JR223Rope : MonoBehaviour
{
    public Transform[] Rope;

    public cListInter[] RopeX;
    public cListInter[] RopeZ;
    float[] basex;
    float[] basez;
    float[] scalex;
    float[] scalez;
    Vector3 rot;
    /// <summary>
    /// Squared value of mSpeed, recomputed in every UpdateRope and applied to every rope's swing;
    /// an mSpeed value of 0.5 gives 0.25.
    /// </summary>
    float per;
    cInter mSpeed = new cInter();

    /// <summary>
    /// Callbacks are hooked only for ropes 0 to 3, so Rope needs at least four entries, and any
    /// rope past index 3 keeps a scale of 1.
    /// </summary>
    public void Create()
    {
        RopeX = new cListInter[Rope.Length];
        RopeZ = new cListInter[Rope.Length];
        basex = new float[Rope.Length];
        basez = new float[Rope.Length];
        scalex = new float[Rope.Length];
        scalez = new float[Rope.Length];

        for (int i = 0; i < Rope.Length; i++)
        {
            RopeX[i] = new cListInter();
            RopeX[i].Create(2);
            RopeZ[i] = new cListInter();
            RopeZ[i].Create(2);

            basex[i] = UnityEngine.Random.Range(10f, 15f);
            // a lands in [-15, -5]. At full swing, with per and scale at 1, the angle reaches
            // basex + a, which is the random 0 to 5 roll. Example: basex 12 and a roll of 2 give a
            // = -10, so X swings between 12 and 2 degrees.
            float a = UnityEngine.Random.Range(0f, 5f) - basex[i];
            RopeX[i].Set(0, cInter.eInter.eAddSub, 0, a, UnityEngine.Random.Range(0.3f, 1f));
            RopeX[i].Set(1, cInter.eInter.eAddSub, a, 0, UnityEngine.Random.Range(0.3f, 1f));
            RopeX[i].SetLoop(true);
            basez[i] = UnityEngine.Random.Range(7, 8f);
            a = UnityEngine.Random.Range(0f, 3f) - basez[i];
            RopeZ[i].Set(0, cInter.eInter.eAddSub, 0, a, UnityEngine.Random.Range(0.3f, 1f));
            RopeZ[i].Set(1, cInter.eInter.eAddSub, a, 0, UnityEngine.Random.Range(0.3f, 1f));
            RopeZ[i].SetLoop(true);
            scalex[i] = 1f;
            scalez[i] = 1f;
        }
        RopeX[0].NextAction = XCB0;
        RopeZ[0].NextAction = ZCB0;
        RopeX[1].NextAction = XCB1;
        RopeZ[1].NextAction = ZCB1;
        RopeX[2].NextAction = XCB2;
        RopeZ[2].NextAction = ZCB2;
        RopeX[3].NextAction = XCB3;
        RopeZ[3].NextAction = ZCB3;
    }

    /// <summary>
    /// Re-rolls rope 0's X scale into [0.3, 1] when its timeline reports IsFirst; each callback
    /// below does the same for its own rope and axis.
    /// </summary>
    void XCB0()
    {
        if (RopeX[0].IsFirst() == true)
        {
            scalex[0] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }
    void ZCB0()
    {
        if (RopeZ[0].IsFirst() == true)
        {
            scalez[0] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }
    void XCB1()
    {
        if (RopeX[1].IsFirst() == true)
        {
            scalex[1] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }
    void ZCB1()
    {
        if (RopeZ[1].IsFirst() == true)
        {
            scalez[1] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }
    void XCB2()
    {
        if (RopeX[2].IsFirst() == true)
        {
            scalex[2] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }
    void ZCB2()
    {
        if (RopeZ[2].IsFirst() == true)
        {
            scalez[2] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }
    void XCB3()
    {
        if (RopeX[3].IsFirst() == true)
        {
            scalex[3] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }
    void ZCB3()
    {
        if (RopeZ[3].IsFirst() == true)
        {
            scalez[3] = UnityEngine.Random.Range(0.3f, 1f);
        }
    }

    public void UpdateRope(float speed, float t)
    {
        mSpeed.MathChangeEnd(cInter.eInter.eSub, speed, 2f);
        mSpeed.UpDate(t);
        per = mSpeed.Get() * mSpeed.Get();
        for (int i = 0; i < Rope.Length; i++)
        {
            // Timelines advance by t scaled by speed, so a speed of 0 freezes the sway.
            RopeX[i].UpDate(t * speed);
            RopeZ[i].UpDate(t * speed);
            // Current angles are read first so that Y is kept; only X and Z are replaced.
            rot = Rope[i].localEulerAngles;
            rot.x = basex[i] + RopeX[i].Get() * per * scalex[i];
            rot.z = basez[i] + RopeZ[i].Get() * per * scalez[i];
            Rope[i].localEulerAngles = rot;
        }
    }
}
