/*
 * Wraps the rail camera's render around a shared frame texture. Before rendering, the incoming
 * frame in colortex is copied into a screen-sized texture that RailCam draws into. After
 * rendering, that result is written back over colortex through m_postRenderMat. When NoDrawRain is
 * set, the write-back happens before rendering instead, and the post-render step does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RainWindowCam : MonoBehaviour
{
    public MainCamera mMainCamera;
    public Camera RailCam;
    public RenderTexture m_colorTex;                 //メインのカメラの映像を記録する
    public RenderTexture colortex;                   //線路を移すレンダーテクスチャ
    public RenderTexture depthtex;                  //深度を渡す
    public Material m_postRenderMat;

    public bool NoDrawRain;      //雨の無効化

    public void Create(RenderTexture last_tex, RenderTexture depth)
    {
        colortex = last_tex;        //前に使われる映像
        depthtex = depth;

        if ((m_colorTex == null) ||
            (m_colorTex.width != Screen.width) || (m_colorTex.height != Screen.height))
        {
            //ターゲットの再指定
            SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_colorTex);
            m_colorTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
            m_colorTex.Create();
        }

        // RailCam draws its color into m_colorTex but uses the depth buffer passed in, so it is
        // depth-tested against the caller's depth.
        RailCam.SetTargetBuffers(m_colorTex.colorBuffer,depth.depthBuffer);
    }

    void OnPreRender()
    {
        if ((m_colorTex == null) ||(colortex == null))
        {
            return;
        }

        //フォグの効いていない元データを送る
       Graphics.Blit(colortex, m_colorTex );

        if (NoDrawRain)
        {
            Graphics.Blit(m_colorTex, colortex, m_postRenderMat);
            return;
        }
     }
    void OnPostRender()
    {
        //フォグのかかった映像で書き換え
        //線路の映像に今作った物をエフェクトを掛けて上書き
        if ((m_colorTex == null) || (colortex == null)||(NoDrawRain ))
        {
            return;
        }

        //雨の映像を付加する
        Graphics.Blit(m_colorTex, colortex, m_postRenderMat);
    }
}
