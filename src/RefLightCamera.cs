/*
 * Overlays the light effect onto the main camera image. Create allocates a screen-sized texture,
 * renders this camera into it and binds it and MaskTex into the mask material. Each frame, the
 * main camera color is copied in before rendering, and afterwards the result is blitted back onto
 * the main color through the mask material. Fog density is raised before culling and restored
 * after rendering.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RefLightCamera : ClassBase
{
    public RenderTexture MaskTex;
    public RenderTexture m_ColorTex;
    public RenderTexture m_MainCamColorTex;
    Shader Shader_Mask;
    public Material Material_Mask;
    public Material defaultmat;
    /// <summary>
    /// Set at the end of Create. The render callbacks return early until then, which matters
    /// because they also run in the editor.
    /// </summary>
    bool IsInit;



    //初期化処理
    public void Create(RenderTexture main_cam_color, RenderTexture main_cam_depth)
    {
        // MaskTex must be assigned before this call, since it is bound into the material here.
        m_MainCamColorTex = main_cam_color;

        CreateRenderTx();
        GetComponent<Camera>().SetTargetBuffers(m_ColorTex.colorBuffer, m_ColorTex.depthBuffer);

        Material_Mask.hideFlags = HideFlags.None;
        Material_Mask.SetTexture(Define.Shader_MainTex, m_ColorTex);
        Material_Mask.SetTexture(Define.Shader_MaskTex, MaskTex);

        IsInit = true;
    }

    //ターゲットになるレンダータイムを作成
    void CreateRenderTx()
    {
        if ((m_ColorTex == null) ||
            (m_ColorTex.width != Screen.width) || (m_ColorTex.height != Screen.height))
        {
            //ターゲットの再指定
            SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_ColorTex);
            m_ColorTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
            m_ColorTex.Create();
        }
    }

    private void OnPreCull()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFog)
        {
            RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.LongFogDensity;
        }
    }

    void OnPreRender()
    {
        if (IsInit == false)
        {
            return;
        }

        //レンダーテクスチャの切り替え
        Graphics.SetRenderTarget(m_ColorTex);

        //レンダーの転送
        Graphics.Blit(m_MainCamColorTex, m_ColorTex);
    }


    void OnPostRender()
    {
        if (IsInit == false)
        {
            return;
        }

        //大本のメインカメラに適用される
        if ((Material_Mask != null) && (m_ColorTex != null)&&(m_MainCamColorTex  != null))
        {
            Graphics.Blit(m_ColorTex, m_MainCamColorTex, Material_Mask);
        }

        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFog)
        {
            //フォグの戻し処理
            RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
        }
    }
}
