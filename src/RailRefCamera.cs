/*
 * Renders the rail reflection camera into its own screen-sized color texture while reusing the
 * main camera's depth buffer. It hands that texture to the light camera as its mask. Fog density
 * is switched to the long-distance value before culling and put back to the normal value after
 * rendering.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RailRefCamera : ClassBase
{
    public Camera RailRefCam;
    public RenderTexture m_MainCamColorTex;
    RenderTexture m_MainCamDepthTex;
    public RenderTexture m_ColorTex;

    public RefLightCamera RLCam;        //光演出用のカメラ


    public void Create(RenderTexture main_cam_color, RenderTexture main_cam_depth)
    {
        m_MainCamColorTex = main_cam_color;
        m_MainCamDepthTex = main_cam_depth;

        // The texture must exist before its buffer is bound and before it reaches RLCam, because
        // RLCam's Create binds MaskTex into its material.
        CreateRenderTx();
        RailRefCam.SetTargetBuffers(m_ColorTex.colorBuffer, m_MainCamDepthTex.depthBuffer);

        RLCam.MaskTex = m_ColorTex;
        RLCam.Create(main_cam_color, main_cam_depth);
    }

    //ターゲットになるレンダータイムを作成
    void CreateRenderTx()
    {
        // The texture is reallocated only when it is missing or the screen size has changed, so
        // repeated Create calls at the same resolution reuse it.
        if((m_ColorTex == null)||
            (m_ColorTex.width != Screen.width)||(m_ColorTex.height != Screen.height))
        {
            //ターゲットの再指定
            SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_ColorTex);
            m_ColorTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width, Screen.height , 0, RenderTextureFormat.ARGB32);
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
        //レンダーテクスチャの切り替え
        Graphics.SetRenderTarget(m_ColorTex);
        // Clearing to transparent leaves alpha 0 wherever this camera draws nothing.
        GL.Clear(true, true, Color.clear);
    }

    void OnPostRender()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFog)
        {
            RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
        }
    }
}
