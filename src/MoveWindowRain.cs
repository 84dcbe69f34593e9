/*
 * Animates rain-on-window materials using six cInter values: alpha, UV scroll speed on two axes,
 * mask scroll speed on two axes, and distortion. The Set methods activate the object and give a
 * cInter a new target. UpdateProc, called from outside with a time step, advances each cInter that
 * has not stopped. It then writes the results into material MatIndex[i] of each RainWndMesh entry.
 * OnEnable sizes BaseColor and calls SetMask, which binds the light camera's colour texture to the
 * mesh and particle materials. Once alpha stops at zero or below, the object deactivates itself.
 */
using UnityEngine;

public class MoveWindowRain : MonoBehaviour
{
    cInter MoveX = new cInter();
    cInter MoveY = new cInter();
    cInter MaskX = new cInter();
    cInter MaskY = new cInter();
    cInter Dist = new cInter();
    cInter Alpha = new cInter();
    Vector2 UV;
    Vector2 MaskUV;
    /// <summary>
    /// One colour per RainWndMesh entry, captured from the material in SetMask; UpdateAlpha
    /// replaces only its alpha before writing it back, so RGB stays as captured.
    /// </summary>
    public Color[] BaseColor;
    public MeshRenderer[] RainWndMesh;
    /// <summary>
    /// Parallel to RainWndMesh: MatIndex[i] picks the material slot of RainWndMesh[i] that every
    /// write uses, so it needs at least as many entries.
    /// </summary>
    public int[] MatIndex;
    [Header("青色パーティクル")]
    public ParticleSystem[] BlueParticle;
    private Material[] p_mat;

    /// <summary>
    /// アルファ値の設定
    /// </summary>
    /// <param name="a"></param>
    /// <param name="t"></param>
    public void SetAlpha(float a, float t)
    {
        // Activating first lets OnEnable run SetMask on an inactive object, so BaseColor holds the
        // material's colours before UpdateAlpha writes them.
        gameObject.SetActive(true);
        Alpha.Set(cInter.eInter.eSub, a, t);
        UpdateAlpha();
    }
        
    /// <summary>
    /// UVスクロール速度の設定
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="mask_x"></param>
    /// <param name="mask_y"></param>
    /// <param name="t"></param>
    public void SetUVSpeed(float x, float y,float mask_x,float mask_y, float t)
    {
        gameObject.SetActive(true);
        MoveX.Set(cInter.eInter.eSub,x, t);
        MoveY.Set(cInter.eInter.eSub, y, t);
        MaskX.Set(cInter.eInter.eSub, mask_x, t);
        MaskY.Set(cInter.eInter.eSub, mask_y, t);
        // With t = 0 the offsets do not move; the call only re-applies the current UV and MaskUV
        // to the materials.
        UpdateUV(0.0f);
    }
        
    /// <summary>
    /// 歪み量の設定
    /// </summary>
    /// <param name="to"></param>
    /// <param name="t"></param>
    public void SetDistortion(float to, float t)
    {
        gameObject.SetActive(true);
        // Distortion reaches the materials only through UpdateDist, which UpdateProc calls while
        // Dist has not stopped.
        Dist.Set(cInter.eInter.eSub, to, t);
    }

    public void Init()
    {
        BaseColor = new Color[RainWndMesh.Length];
    }


    /// <summary>
    /// 表示時の初期化
    /// </summary>
    private void OnEnable()
    {
        // Reallocates only when the array is missing or too short, so a longer array from Init or
        // the inspector is kept.
        if (BaseColor == null || RainWndMesh.Length > BaseColor.Length) {
            BaseColor = new Color[RainWndMesh.Length];
        }
        SetMask();
    }

    public void SetMask()
    {
        for (int i = 0; i < RainWndMesh.Length; i++) {
            RainWndMesh[i].materials[MatIndex[i]].SetTexture("_BlueMaskTex", cGameMgr.Instance.LightCam.m_LightCamColorTex);
            BaseColor[i] = RainWndMesh[i].materials[MatIndex[i]].GetColor(Define.Shader_Color);
        }
        for(int i=0;i< BlueParticle.Length;i++) {
            BlueParticle[i].GetComponent<ParticleSystemRenderer>().material.SetTexture("_BlueMaskTex", cGameMgr.Instance.LightCam.m_LightCamColorTex);
        }
    }

    /// <summary>
    /// アルファ値の設定
    /// </summary>
    private void UpdateAlpha()
    {
        for (int i = 0; i < RainWndMesh.Length; i++) {
            BaseColor[i].a = Alpha.Get();
            RainWndMesh[i].materials[MatIndex[i]].SetColor(Define.Shader_Color, BaseColor[i]);
        }
    }

    public void UpdateProc(float t)
    {
        // Alpha is advanced before the fade-out check below, so that check sees this step's value.
        if (Alpha.IsStop() == false) {
            Alpha.UpDate(t);
            UpdateAlpha();
        }
        // After a fade such as SetAlpha(0, t) finishes, the object is hidden and the scroll and
        // distortion updates are skipped for this call.
        if (Alpha.IsStop() && Alpha.Get() <= 0.0f) {
            gameObject.SetActive(false);
            return;
        }
        if (MoveX.IsStop() == false) {
            MoveX.UpDate(t);
        }
        if (MoveY.IsStop() == false) {
            MoveY.UpDate(t);
        }
        if (MaskX.IsStop() == false) {
            MaskX.UpDate(t);
        }
        if (MaskY.IsStop() == false) {
            MaskY.UpDate(t);
        }
        if (Dist.IsStop() == false) {
            Dist.UpDate(t);
            UpdateDist();
        }
        // Runs on every call, even when all speeds have stopped, because the offsets keep adding
        // speed times t.
        UpdateUV(t);
    }

    /// <summary>
    /// 歪み量の反映
    /// </summary>
    private void UpdateDist()
    {
        for(int i=0;i < RainWndMesh.Length;i++) {
            RainWndMesh[i].materials[MatIndex[i]].SetFloat("_BumpAmt", Dist.Get());
        }
    }

    /// <summary>
    /// UVオフセットの更新
    /// </summary>
    private void UpdateUV(float t)
    {
        // Example: MoveX at 0.5 with t = 0.02 adds 0.01 to UV.x per call; the offsets keep growing
        // and are never wrapped.
        UV.x += MoveX.Get() * t;
        UV.y += MoveY.Get() * t;
        MaskUV.x += MaskX.Get() * t;
        MaskUV.y += MaskY.Get() * t;
        for (int i = 0; i < RainWndMesh.Length; i++) {
            RainWndMesh[i].materials[MatIndex[i]].SetTextureOffset("_MainTex", UV);
            RainWndMesh[i].materials[MatIndex[i]].SetTextureOffset("_BumpMap", UV);
            RainWndMesh[i].materials[MatIndex[i]].SetTextureOffset("_MaskTex", MaskUV);
        }
    }
}
