/*
 * Renders a scene through its own camera into a RenderTexture shown on a UI RawImage, and animates
 * that camera's position, look-at point and image tint over time. Move and set calls load start
 * and end points into transforms and restart a cInter progress value. Each Update advances the
 * progress with unscaled time, blends the live NowCamPos and NowTargetPos, then places RenderCam
 * and aims it at the target. The tint goes to NoMaskTx, or to UseMaskTx once SetMaskFlg has
 * supplied a mask texture. After CreateRenderTx the camera stays disabled until a move, set,
 * CamStart or SetActiveFlg call enables it.
 */
using UnityEngine;
using UnityEngine.UI;


public class SceneCamera : MonoBehaviour
{
    //カメラのパーツ
    [Header("カメラ座標")]
    public Transform CamPos1;
    public Transform CamPos2;
    [Header("ターゲット座標")]
    public Transform Target1;
    public Transform Target2;
    [Header("現在の座標")]
    public Transform NowCamPos;
    public Transform NowTargetPos;
    [Header("描画キャンバス")]
    public Canvas mCanbus;
    public Camera RenderCam;
    public RenderTexture RenderTx;

    /// <summary>
    /// Set when the alpha or RGB tint advanced this frame, so that SetImageColor runs once;
    /// UpdateSceneImage then clears it.
    /// </summary>
    bool IsUpdateScene;

    //マスク汎用
    public RawImage NoMaskTx;
    public RawImage UseMaskTx;
    public RawImage MaskImg;
    public Mask MaskScript;

    [Header("デバッグパラメーター")]
    public bool IsDebugView = false;
    public bool TransFormUpdate = false;
    [Range(0f, 1f)]
    public float DebugPosPer;
    [Range(0f, 1f)]
    public float DebugTargetPer;

    public cInter.eInter DebugCamInter = new cInter.eInter();
    public cInter.eInter DebugTargetInter = new cInter.eInter();


    cInter TargetPer = new cInter();
    cInter CamPer = new cInter();
    cInter MaskAlpha = new cInter();
    public cInter3D SceneRGB = new cInter3D();
    public cInter SceneAlpha = new cInter();


    /// <summary>
    /// Scratch vectors shared by UpdateCamPos and UpdateTarget; each call overwrites them, so they
    /// carry nothing between frames.
    /// </summary>
    Vector3 Sub;
    Vector3 MathSub;


    // Use this for initialization
    void Awake()
    {
        // Starts in the unmasked layout; RenderTx is routed to UseMaskTx only after SetMaskFlg
        // receives a texture.
        NoMaskTx.gameObject.SetActive(true);
        MaskImg.gameObject.SetActive(false);

        CreateRenderTx();

        // The tint starts white and fully transparent and the mask starts opaque; SetImageColor
        // pushes these values to the image at once.
        SceneRGB.Set(new Vector3(1f, 1f, 1f));
        SceneAlpha.Set(0f);
        MaskAlpha.Set(1f);

        SetImageColor();

    }

    /// <summary>
    /// Creates the texture only once; a RenderTx assigned in the inspector or by an earlier call is
    /// kept as it is.
    /// </summary>
    public void CreateRenderTx()
    {
        //レンダーテクスチャ生成
        if(RenderTx != null)
        {
            return;
        }
        // Screen-sized with a 24-bit depth buffer; the camera is then disabled so nothing renders
        // until a caller enables it.
        RenderTx = new RenderTexture(Screen.width, Screen.height, 24);
        RenderCam.targetTexture = RenderTx;
        RenderCam.enabled = false;
        NoMaskTx.texture = RenderTx;
        RectTransform NoMaskRect = NoMaskTx.GetComponent<RectTransform>();
        NoMaskTx.texture.width = (int)NoMaskRect.rect.width;
        NoMaskTx.texture.height = (int)NoMaskRect.rect.height;

    }


    /// 色変堯png
    public void SetImageColor()
    {
        // UseMaskTx has a texture only while a mask is set, so its texture acts as the mask flag;
        // NoMaskTx is then made fully transparent so the scene is not drawn twice.
        if(UseMaskTx.texture != null)
        {
            //マスクあり
            UseMaskTx.color = new Color(SceneRGB.Get_X(), SceneRGB.Get_Y(), SceneRGB.Get_Z(), SceneAlpha.Get());
            NoMaskTx.color = new Color(0,0,0,0);
        }
        else
        {
            //マスクなし
            NoMaskTx.color = new Color(SceneRGB.Get_X(), SceneRGB.Get_Y(), SceneRGB.Get_Z(), SceneAlpha.Get());
        }
    }

    ///png透過設定
    public void SetMaskAlpha(cInter.eInter inter, float to, float t)
    {
        // The single Get after Set shows the first mask alpha immediately; UpdateSceneImage
        // applies the later frames.
        MaskAlpha.Set(inter, to, t);
        MaskImg.color = new Color(1f, 1f, 1f, MaskAlpha.Get());
    }



    /// <summary>
    /// Does not recolor: the tint moves to the newly visible image only on the next SetImageColor
    /// call, from SceneMgrTxColor or a running tint fade.
    /// </summary>
    public void SetMaskFlg(Texture ma)
    {
        ///マスクフラグを設定
        MaskImg.texture = ma;

        if (MaskImg.texture != null)
        {
            //マスク使用
            NoMaskTx.gameObject.SetActive(false);
            MaskImg.gameObject.SetActive(true);

            //マスク使用時はレンダーテクスチャにする
            UseMaskTx.texture = RenderTx;
        }
        else
        {
            //マスクなし
            NoMaskTx.gameObject.SetActive(true);
            NoMaskTx.texture = RenderTx;
            UseMaskTx.texture = null;
            MaskImg.gameObject.SetActive(false);
        }
    }



    //スカイボックス設定
    public void SetSkyBox(Skybox sky_box)
    {
        // Requires a Skybox component on RenderCam; only the material is copied across.
        RenderCam.GetComponent<Skybox>().material = sky_box.material;
    }

    ///カメラフラグ設定
    public void SetActiveFlg(bool flg)
    {
        RenderCam.enabled = flg;
    }

    //カメラ一揃い初期
    public void CamStart(Vector3 campos, Vector3 target)
    {
        // Both ends of each path start at the same point. MoveCam and MoveTarget then reload the
        // start from the live positions with zero duration, and UpDateCam places the camera now
        // instead of waiting for Update.
        CamPos1.position = campos;
        Target1.position = target;
        CamPos2.position = campos;
        Target2.position = target;
        CamPer.Set(0f);
        TargetPer.Set(0f);
        MoveCam(cInter.eInter.eFlat, 0f, campos);
        MoveTarget(cInter.eInter.eFlat, 0f, target);
        UpDateCam();
        RenderCam.enabled = true;
    }
    public void SetCam(cInter.eInter inter, float time, Transform cam1, Transform cam2)
    {
        //カメラ移動　
        RenderCam.enabled = true;
        CamPos1.position = cam1.position;
        CamPos2.position = cam2.position;
        // Progress restarts at 0 toward 1 over time, whatever the previous move had reached;
        // UpdateCamPos gives this frame's position immediately.
        CamPer.Set(inter, 0f, 1f, time);
        UpdateCamPos();
    }

    ///カメラ移動
    public void MoveCam(cInter.eInter inter, float time, Vector3 to_pos)
    {
        //カメラ移動　終点のみ
        RenderCam.enabled = true;
        // The start is the current blended position, so a move issued part-way continues from
        // where the camera is rather than jumping.
        CamPos1.position = NowCamPos.position;
        CamPos2.position = to_pos;
        CamPer.Set(inter, 0f, 1f, time);
        UpdateCamPos();
    }

    public void SetTarget(cInter.eInter inter, float time, Transform target1, Transform target2)
    {
        RenderCam.enabled = true;
        //ターゲット移動
        Target1.position = target1.position;
        Target2.position = target2.position;
        TargetPer.Set(inter, 0f, 1f, time);
        UpdateTarget();

    }


    public void MoveTarget(cInter.eInter inter, float time, Vector3 to_target)
    {
        RenderCam.enabled = true;
        // Starts from the live look-at point, for the same reason as MoveCam.
        Target1.position = NowTargetPos.position;
        Target2.position = to_target;
        TargetPer.Set(inter, 0f, 1f, time);
        UpdateTarget();
    }




    void UpdateCamPos()
    {
        // While the camera is disabled the live position is frozen and the progress is not
        // advanced.
        if(RenderCam.enabled == false)
        {
            return;
        }
        if(IsDebugView == false)
        {
            // A finished move snaps exactly onto the end point and skips the blend.
            if(CamPer.IsStop() == true)
            {
                NowCamPos.position = CamPos2.position;
                return;
            }
        }
        CamPer.UpDate(Time.unscaledDeltaTime);
        Sub = CamPos2.position - CamPos1.position;

        if(IsDebugView == true)
        {
            // Debug view ignores IsStop and feeds the inspector slider through GetPer instead of
            // the running value, so the path can be scrubbed by hand.
            float per = CamPer.GetPer(DebugPosPer);
            MathSub = new Vector3(Sub.x * per,
                                Sub.y * per,
                                Sub.z * per);
        }
        else
        {
            MathSub = new Vector3(Sub.x * CamPer.Get(),
                                Sub.y * CamPer.Get(),
                                Sub.z * CamPer.Get());
        }
        // Linear blend: with CamPos1 (0,0,0), CamPos2 (10,0,4) and progress 0.25, NowCamPos
        // becomes (2.5,0,1).
        NowCamPos.position = CamPos1.position + MathSub;
    }

    void UpdateTarget()
    {
        if (RenderCam.enabled == false)
        {
            return;
        }
        if (IsDebugView == false)
        {
            if (TargetPer.IsStop() == true)
            {
                NowTargetPos.position = Target2.position;
                return;
            }
        }
        TargetPer.UpDate(Time.unscaledDeltaTime);
        Sub = Target2.position - Target1.position;
        if (IsDebugView == true)
        {
            float per = TargetPer.GetPer(DebugTargetPer);
            MathSub = new Vector3(Sub.x * per,
                                Sub.y * per,
                                Sub.z * per);
        }
        else
        {
            MathSub = new Vector3(Sub.x * TargetPer.Get(),
                                Sub.y * TargetPer.Get(),
                                Sub.z * TargetPer.Get());
        }
        NowTargetPos.position = Target1.position + MathSub;
    }

    void UpDateCam()
    {
        RenderCam.transform.position = NowCamPos.position;
        // LookAt runs after the position is set, so the aim is computed from this frame's camera
        // location.
        RenderCam.transform.LookAt(NowTargetPos.position);
    }




    private void Update()
    {
        if (TransFormUpdate == true)
        {
            // One-shot inspector trigger: it is cleared at once and restarts both paths with the
            // debug curve types over one second.
            TransFormUpdate = false;
            CamPer.Set(DebugCamInter, 0f, 1f, 1f);
            TargetPer.Set(DebugTargetInter, 0f, 1f, 1f);
        }
        UpdateSceneImage();
        // Both positions are blended before UpDateCam, so the camera and its aim use values from
        // the same frame.
        UpdateCamPos();
        UpdateTarget();

        //どこからでもカメラの更新
        UpDateCam();

    }

    //シーン背景の更新
    void UpdateSceneImage()
    {
        if(SceneAlpha.IsStop() == false)
        {
            IsUpdateScene = true;
            SceneAlpha.UpDate(Time.unscaledDeltaTime);
        }
        if(SceneRGB.IsStop() == false)
        {
            IsUpdateScene = true;
            SceneRGB.UpDate(Time.unscaledDeltaTime);
            
        }
        if(MaskAlpha.IsStop() == false)
        {
            // Mask alpha is written straight to MaskImg and does not pass through SetImageColor.
            MaskAlpha.UpDate(Time.unscaledDeltaTime);
            MaskImg.color = new Color(1f, 1f, 1f, MaskAlpha.Get());
        }
        if(IsUpdateScene == true)
        {
            IsUpdateScene = false;
            SetImageColor();
        }
    }


    public void SceneMgrTxColor(Color col , cInter.eInter inter , float t )
    {
        //シーン背景の変更
        SceneRGB.Set(inter, new Vector3(col.r, col.g, col.b), t);
        SceneAlpha.Set(inter, col.a, t);
        SetImageColor();

    }


    ///オブジェクトの順番を交換
    public void SwapOrder(Canvas canbas)
    {
        // Exchanges the two sorting orders: with canbas at 3 and mCanbus at 5, they end at 5 and
        // 3.
        int a = canbas.sortingOrder;
        canbas.sortingOrder = mCanbus.sortingOrder;
        mCanbus.sortingOrder = a;
    }

}
