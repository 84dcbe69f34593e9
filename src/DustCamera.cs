/*
 * Builds a lens-dirt bloom over the main camera's colour texture. CreateRenderTx makes a half-size
 * target that DustCam renders its dust into, plus a full-size copy of the main image. Before this
 * camera renders, the main image is copied into that copy. After it renders, the copy is
 * thresholded, repeatedly halved and passed back and forth through the Gaussian pass. It is then
 * composed with the dust texture back into the main camera's colour texture. Until CreateRenderTx
 * has run, both render callbacks return early.
 */
using UnityEngine;


/// <summary>
/// Also runs in the editor, so Awake and OnEnable build shader ids and the material there too.
/// </summary>
[ExecuteInEditMode]
public class DustCamera : MonoBehaviour
{

    int ScreenX = 1280;
    int ScreenY = 720;
    public ParticleSystem[] mParticleList;
    public RenderTexture m_DustTex;
    public Camera DustCam;
    public LensDirtiness mLensDistance;
    public Shader Shader_Dirtiness;
    public Material Material_Dirtiness;

    public bool ShowScreenControls;
    public RenderTexture LensDistanceTex;

    //はこりの表示に使うメインカメラ
    public MainCamera mMainCam;



    int Shader_Gain;
    int Shader_Threshold;
    int Shader_BloomIntensity;
    int Shader_Offset;
    int Shader_Bloom;
    int Shader_Dirtiness_;
    int Shader_BloomColor;
    int Shader_DirtinessTexture;

    public RenderTexture source;

    public RenderTexture RTT_BloomThreshold;
    public RenderTexture RTT_Bloom_1;
    public RenderTexture RTT_Bloom_2;

    public bool SceneTintsBloom = true;

    public int Iterations = 4;
    public int Downsampling = 4;

    public float gain = 1.0f;
    public float threshold = 1.0f;
    public float BloomSize = 5.0f;
    public float Dirtiness = 1.0f;
    public float BloomIntensity = 1.0f;
    public Color BloomColor = Color.white;


    Vector4 offset_x = Vector4.zero;
    Vector4 offset_y = Vector4.zero;

    int RTT_Width;
    int RTT_Height;
    float OffsetY;

    // Use this for initialization
    void Awake()
    {
        CreateShaderParam();
    }

    public void CreateRenderTx()
    {
        // Rebuilt only when missing or when the screen size has changed; e.g. a 1920x1080 screen
        // gives a 960x540 dust texture, while the lens copy below stays 1920x1080.
        if (m_DustTex == null || m_DustTex.width != Screen.width / 2 || m_DustTex.height != Screen.height / 2)
        {
            m_DustTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width/2, Screen.height/2, 0, RenderTextureFormat.ARGB32);
            m_DustTex.Create();
        }
        DustCam.SetTargetBuffers(m_DustTex.colorBuffer, m_DustTex.depthBuffer);

        if (LensDistanceTex == null || LensDistanceTex.width != Screen.width || LensDistanceTex.height != Screen.height)
        {
            //フレアとレンズは元サイズにしちゃってます
            LensDistanceTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
            LensDistanceTex.Create();
        }
    }

    void OnEnable()
    {
        Shader_Dirtiness = Shader.Find("Hidden/LensDirtiness");

        if (!Shader_Dirtiness) Debug.Log("#ERROR# Hidden/LensDirtiness Shader not found");

        // HideAndDontSave keeps the runtime material out of the scene and its saved data.
        Material_Dirtiness = new Material(Shader_Dirtiness);
        Material_Dirtiness.hideFlags = HideFlags.HideAndDontSave;

        SetKeyword();
    }

    void SetKeyword()
    {
        if (!Material_Dirtiness) return;

        if (SceneTintsBloom)
        {
            Material_Dirtiness.EnableKeyword("_SCENE_TINTS_BLOOM");
        }
        else
        {
            Material_Dirtiness.DisableKeyword("_SCENE_TINTS_BLOOM");
        }
    }
    

    /// <summary>
    /// Unity calls OnPreRender and OnPostRender for the camera this component sits on, so the copy
    /// here is always taken before OnPostRender reads it.
    /// </summary>
    void OnPreRender()
    {
        if (LensDistanceTex == null || m_DustTex == null)
        {
            return;
        }
        Graphics.Blit(mMainCam.m_colorTex, LensDistanceTex);
    }


    enum Pass
    {
        Threshold = 0,
        Kawase = 1,
        Compose = 2,
        Gaussian = 3
    }

    void CreateShaderParam()
    {
        Shader_Gain = Shader.PropertyToID("_Gain");
        Shader_Threshold = Shader.PropertyToID("_Threshold");
        Shader_BloomIntensity = Shader.PropertyToID("_BloomIntensity");
        Shader_Offset = Shader.PropertyToID("_Offset");
        Shader_Bloom = Shader.PropertyToID("_Bloom");
        Shader_Dirtiness_ = Shader.PropertyToID("_Dirtiness");
        Shader_BloomColor = Shader.PropertyToID("_BloomColor");
        Shader_DirtinessTexture = Shader.PropertyToID("_DirtinessTexture");
    }


    public void OnPostRender()
    {
        if (LensDistanceTex == null || m_DustTex == null)
        {
            return;
        }
        source = LensDistanceTex;

        ScreenX = source.width;
        ScreenY = source.height;

        RTT_Width = ScreenX;
        RTT_Height = ScreenY;

        Material_Dirtiness.SetFloat(Shader_Gain, gain);
        Material_Dirtiness.SetFloat(Shader_Threshold, threshold);
        Material_Dirtiness.SetFloat(Shader_BloomIntensity, BloomIntensity);

        // A temporary at full source size, released inside the loop or at the end.
        RTT_BloomThreshold = RenderTexture.GetTemporary(ScreenX, ScreenY, 0, source.format);
        Graphics.Blit(source, RTT_BloomThreshold, Material_Dirtiness, (int)Pass.Threshold);

        Material_Dirtiness.SetVector(Shader_Offset, new Vector4(1.0f / ScreenX, 1.0f / ScreenY, 0.0f, 0.0f));

        // Each level halves the size with integer division; e.g. 1920x1080 with Downsampling 4
        // gives 960x540, 480x270, 240x135 and 120x67. With Downsampling 0 the loop is skipped and
        // _Bloom is not set this frame.
        for (int i = 1; i <= Downsampling; ++i)
        {
            //リサイズ
            RTT_Width = RTT_Width / 2;
            RTT_Height = RTT_Height / 2;

            RTT_Bloom_1 = RenderTexture.GetTemporary(RTT_Width, RTT_Height, 0, source.format);
            Graphics.Blit(RTT_BloomThreshold, RTT_Bloom_1, Material_Dirtiness, (int)Pass.Kawase);

            RenderTexture.ReleaseTemporary(RTT_BloomThreshold);

            RTT_BloomThreshold = RTT_Bloom_1;

            for (int j = 1; j <= Iterations; ++j)
            {
                // j / Iterations is integer division, so with BloomSize 5 and Iterations 4 the
                // offset is 5 pixels of the full screen for j = 1 to 3 and 6 for j = 4. The
                // divisor is the full ScreenX or ScreenY, not the level's size.
                offset_x.x = (BloomSize + j / Iterations) / ScreenX;
                offset_y.y = (BloomSize + j / Iterations) / ScreenY;

                RTT_Bloom_2 = RenderTexture.GetTemporary(RTT_Width, RTT_Height, 0, source.format);
                // offset_y has only y set and offset_x only x, so each iteration runs pass 3
                // (Gaussian) once along y and once along x. Every old temporary is released right
                // after use, so only the latest survives.
                Material_Dirtiness.SetVector(Shader_Offset, offset_y);
                Graphics.Blit(RTT_Bloom_1, RTT_Bloom_2, Material_Dirtiness, 3);

                RenderTexture.ReleaseTemporary(RTT_Bloom_1);

                RTT_Bloom_1 = RTT_Bloom_2;

                RTT_Bloom_2 = RenderTexture.GetTemporary(RTT_Width, RTT_Height, 0, source.format);

                Material_Dirtiness.SetVector(Shader_Offset, offset_x);
                Graphics.Blit(RTT_Bloom_1, RTT_Bloom_2, Material_Dirtiness, 3);

                RenderTexture.ReleaseTemporary(RTT_Bloom_1);


                RTT_Bloom_1 = RTT_Bloom_2;

            }
            RTT_BloomThreshold = RTT_Bloom_1;


            Material_Dirtiness.SetTexture(Shader_Bloom, RTT_Bloom_1);
        }

        Material_Dirtiness.SetFloat(Shader_Dirtiness_, Dirtiness);
        Material_Dirtiness.SetColor(Shader_BloomColor, BloomColor);
        Material_Dirtiness.SetTexture(Shader_DirtinessTexture, m_DustTex);
        // The composite overwrites the main camera's colour texture; the last bloom level is
        // released only after this Blit has read it.
        Graphics.Blit(source, mMainCam.m_colorTex, Material_Dirtiness, (int)Pass.Compose);
        RenderTexture.ReleaseTemporary(RTT_BloomThreshold);
    }
}
