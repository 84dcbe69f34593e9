/*
 * Drives a meter gauge: a needle Transform is rotated to a value and the material's emission
 * colour is tinted. Both are eased over 0.3 seconds by cInter tweens. Init must run first because
 * it takes the material array and seeds the tweens. After that, the owner calls UpdateMeter(t)
 * every frame to advance and apply whichever tweens are still running.
 */
using UnityEngine;

public class DekiMeter : MonoBehaviour
{
    public MeshRenderer Renderer;
    public Material[] Mat;
    public Transform RotT;


    cInter Rot = new cInter();
    Color col = Color.white;

    cInter MeterBG_R = new cInter();
    cInter MeterBG_G = new cInter();
    cInter MeterBG_B = new cInter();

    // Use this for initialization
    public void Init()
    {
        // Renderer.materials returns per-renderer copies; assigning them back makes Mat the array
        // actually drawn, which Remove later hands to cGameMgr.
        Mat = Renderer.materials;
        Renderer.materials = Mat;
        col.r = 0.2f;
        col.g = 0.2f;
        col.b = 0.2f;
        Mat[0].SetColor(Define.Shader_Color, col);
        Rot.Set(0.0f);
        UpdateMeter();

        MeterBG_R.Set(0.0f);
        MeterBG_G.Set(0.3f);
        MeterBG_B.Set(0.0f);
        UpdateColor();
    }

    public void Remove()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance != null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(Mat);
        }
    }

    public void SetMeter(float per)
    {
        if (per < 0.0f)
        {
            per = 0.0f;
        }
        // Input is clamped to 0 to 220, e.g. 300 becomes 220, turning the needle to -220 degrees
        // on z.
        if (per > 220.0f)
        {
            per = 220.0f;
        }
        Rot.MathChangeEnd(cInter.eInter.eSub, per, 0.3f, false);
    }





    //毎フレーム
    public void UpdateMeter(float t)
    {
        if (Rot.IsStop() == false)
        {
            Rot.UpDate(t);
            UpdateMeter();
        }
        // The colour is rewritten only while at least one channel tween is still moving.
        if (MeterBG_R.IsStop() == false || MeterBG_G.IsStop() == false || MeterBG_B.IsStop() == false)
        {
            MeterBG_R.UpDate(t);
            MeterBG_G.UpDate(t);
            MeterBG_B.UpDate(t);
            UpdateColor();
        }
    }

    void UpdateMeter()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(RotT, 0, 0, -Rot.Get());
    }


    public void SetMeterColor(float r, float g, float b)
    {
        MeterBG_R.MathChangeEnd(cInter.eInter.eSub, r, 0.3f, false);
        MeterBG_G.MathChangeEnd(cInter.eInter.eSub, g, 0.3f, false);
        MeterBG_B.MathChangeEnd(cInter.eInter.eSub, b, 0.3f, false);
        // Applies the current, not yet moved, values at once; the change shows through later
        // UpdateMeter calls.
        UpdateColor();
    }

    void UpdateColor()
    {
        col.r = MeterBG_R.Get();
        col.g = MeterBG_G.Get();
        col.b = MeterBG_B.Get();
        Mat[0].SetColor(Define.Shader_EmissionColor, col);
    }
}
