/*
 * Coordinates the scene's set of cameras and the effects shared across them: clip planes for every
 * camera, post parameters for the two effect cameras, looping wind sway values and rain particles.
 * Each effect parameter is a cInter. A Change method restarts it and pushes its current value to
 * both effect cameras, and UpdateEffectCam, called with a time step, advances the ones still
 * running and pushes again. Transam mode turns the effect cameras on with RGB set and loads a
 * fixed parameter set, whose alpha depends on the camera position and game manager flags.
 * SceneMgrUpdate separately advances a blink flag, the wind sways and a wrapping timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;


public class SceneMgr : ClassBase
{

    public SkyObjectCam mSkyObjectCam;
    public MainCamera mMainCamera;
    public BlindSceneCamera mBlindCamera;
    public LongSceneCamera mLongCamera;
    public RefLightCamera mRefLightCamera;
    public LightCamera mLightCamera;
    public RainWindowCam mRainWindowCam;
    public EffectCamera mEffectCamera;
    public EffectCamera mEffectCameraLong;
    public DustCamera mDustCamera;


    public Camera SkyCam;
    public Camera MainCam;
    public Camera BlindCam;
    public Camera LongCam;
    public Camera EffectCam;
    public Camera LongEffectCam;
    public Camera RefLightCam;
    public Camera LightCam;
    public Camera DustCam;
    public Camera m2DFlashCamera;
    public Camera RainCam;




    public Transform RainTree;
    public Transform RainDirTree;    //風向き関連
    public cListInter BarRot1 = new cListInter();
    public cListInter BarRot2 = new cListInter();
    public Transform RainRot;
    public float Rot1Start = -1f;
    public float Rot1End = 1f;
    public float Rot1Time = 1f;
    public float Rot2Start = 8f;
    public float Rot2End = -5f;
    public float Rot2Time = 1.5f;

    //アニメーション切り替え
    public ParticleSystem[] RainParticleList;

    //サウンド
    public bool IsTransam;

    /// <summary>
    /// Last position passed to ChangeCamPos and read by GetTransamAlpha; before any call it holds
    /// the enum's default value.
    /// </summary>
    Define.eCamPos CamPosIndex;


    //リフレッシュ用
    public bool IsScriptRain;
    public bool IsStartRain;
    /// <summary>
    /// Emission is a struct module, but setting enabled on the copy still changes its particle
    /// system, so one field is reused for each system in turn.
    /// </summary>
    ParticleSystem.EmissionModule em;
    

    /// <summary>
    /// Every one of the eleven cameras must be assigned, because none is null-checked here or in
    /// SetNear.
    /// </summary>
    public void SetFar(float f)
    {
        SkyCam.farClipPlane = f;
        MainCam.farClipPlane = f;
        BlindCam.farClipPlane = f;
        LongCam.farClipPlane = f;
        EffectCam.farClipPlane = f;
        LongEffectCam.farClipPlane = f;
        RefLightCam.farClipPlane = f;
        LightCam.farClipPlane = f;
        DustCam.farClipPlane = f;
        m2DFlashCamera.farClipPlane = f;
        RainCam.farClipPlane = f;
    }
        public void SetNear(float f)
    {
        SkyCam.nearClipPlane = f;
        MainCam.nearClipPlane = f;
        BlindCam.nearClipPlane = f;
        LongCam.nearClipPlane = f;
        EffectCam.nearClipPlane = f;
        LongEffectCam.nearClipPlane = f;
        RefLightCam.nearClipPlane = f;
        LightCam.nearClipPlane = f;
        DustCam.nearClipPlane = f;
        m2DFlashCamera.nearClipPlane = f;
        RainCam.nearClipPlane = f;
    }



    /// <summary>
    /// トランサムエフェクト作成
    /// </summary>
    public void CreateEffectCamera()
    {
        mMainCamera.CreateEffectCamera();
    }

    /// <summary>
    /// 時間変化カメラオンオフ
    /// </summary>
    public void UseEffectCamera()
    {
        EffectCam.enabled = true;
        LongEffectCam.enabled = true;
    }

    public void EndEffectCamera()
    {
        EffectCam.enabled = false;
        LongEffectCam.enabled = false;
    }

    public void UseEffectCameraRGB(bool flg)
    {
        if (flg == true)
        {
            //有効
            UseEffectCamera();
        }
        else
        {
            EndEffectCamera();
        }
        // Both effect camera components must be assigned, since IsRGB is written here without a
        // null check.
        mEffectCamera.IsRGB = flg;
        mEffectCameraLong.IsRGB = flg;
    }
    
    //トランサム使用開始
    public void UseTransam(bool flg)
    {
        // Parameters are reloaded whether the flag is turned on or off.
        IsTransam = flg;
        UseEffectCameraRGB(flg);
        SetTransamParam();
    }
    public void ChangeCamPos(Define.eCamPos cam_index)
    {
        CamPosIndex = cam_index;
        // Alpha depends on CamPosIndex, so the parameters are reloaded, but only while transam is
        // on.
        ChkTransamEffect();
    }
    //Rainのスタート
    public void StartRain()
    {
        // IsStartRain records the request even when IsScriptRain skips the particle changes below.
        IsStartRain = true;
        if (IsScriptRain == true)
        {
            //特殊な処理は省く
            return;
        }
        //通常の処理
        if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsRain() == true)
        {
            int a = 0;
            for (a = 0; a < RainParticleList.Length; a++)
            {
                // Each system is played and its emission enabled, but only when the save data
                // reports rain.
                RainParticleList[a].Play();
                em = RainParticleList[a].emission;
                em.enabled = true;
            }
        }
    }
    //Rainのストップ
    public void StopRain()
    {
        IsStartRain = false;
        if (IsScriptRain == true)
        {
            //特殊な処理は省く
            return;
        }
        //通常の処理
        if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsRain() == true)
        {
            int a = 0;
            for (a = 0; a < RainParticleList.Length; a++)
            {
                // Only emission is turned off and the systems are not stopped, so particles
                // already emitted live out their lifetime.
                em = RainParticleList[a].emission;
                em.enabled = false;
            }
        }
    }
    public bool IsRain()
    {
        int a = 0;
        for (a = 0; a < RainParticleList.Length; a++)
        {
            // Returns inside the first pass, so the result is the first entry's emission state; an
            // empty list gives false.
            em = RainParticleList[a].emission;
            return em.enabled;
        }
        return false;
    }




    // Start is called before the first frame update
    void Awake()
    {
        // The wind tracks are built before Init; Init resets the effect values and pushes only
        // R_Pow to the cameras.
        CreateRot();
        Init();
    }


    public void Init()
    {
        EffectCamAlpha.Set(1f);
        EffectCamRGBScale.Set();
        EffectCamNoise.Set();
        EffectCamGritch.Set();
        EffectCamBlockNoise.Set();
        EffectCamR.Set(1f);
        IsTransam = false;
        UpdateCamRPow();

    }

    public void SetTransamParam()
    {
        // Zero durations with eFlat apply each value at once: from the driver view the alpha
        // becomes 0.1, and from most other views 2.
        ChangeEffectCamAlpha(GetTransamAlpha(), 0f, cInter.eInter.eFlat);
        ChangeEffectCamRGBScale(0.02f, 0f, cInter.eInter.eFlat);
        ChangeEffectCamNoise(2f, 0f, cInter.eInter.eFlat);
        ChangeEffectGritch(0f, 0f, cInter.eInter.eFlat);
        ChangeEffectCamBlockNoise(0f, 0f, cInter.eInter.eFlat);
        ChangeEffectR(1f, 0f, cInter.eInter.eFlat);
    }

    public float GetTransamAlpha()
    {
        // Order matters: the outside camera flag and any flying camera time both force 2 before
        // the position is checked. Only the driver view or the unset default position gives 0.1,
        // and every other position gives 2.
        if( SingletonMonoBehaviour<cGameMgr>.Instance.OutCamFlg == true )
        {
            return 2f;
        }
        if (SingletonMonoBehaviour<cGameMgr>.Instance.FlyCamTime > 0f)
        {
            return 2f;
        }
        else if(CamPosIndex == Define.eCamPos.eDriver || CamPosIndex == default(Define.eCamPos))
        {
            return 0.1f;
        }

        return 2f;
    }


    public void ChkTransamEffect()
    {
        if(IsTransam == true)
        {
            //有効にしている
            SetTransamParam();
        }
    }

    public float FlashTime = 0.5f;
    public float TimeLine;
    public bool FlashFlg;

    public float EffCamTime;


    public void SceneMgrUpdate(float t)
    {
        //点滅
        TimeLine += t;
        // Subtracting FlashTime keeps the overshoot: with FlashTime 0.5 and steps of 0.2, the
        // third step reaches 0.6, flips FlashFlg and leaves 0.1. At most one flip happens per
        // call.
        if (TimeLine >= FlashTime)
        {
            FlashFlg = !FlashFlg;
            TimeLine -= FlashTime;
        }

        //風
        BarRot1.UpDate(t);
        BarRot2.UpDate(t);


        EffCamTime += t;
        // Wraps the timer into the range 0 to 100: 99.9 plus 0.3 gives 0.2.
        if(EffCamTime >= 100f)
        {
            EffCamTime -= 100f;
        }

    }

    void CreateRot()
    {
        // Each track gets three keys: index 0 sets the start value with zero time, 1 goes to the
        // end value, 2 returns to the start, and SetLoop keeps it cycling. The Rot fields are read
        // only here in Awake, so changing them later does not affect the tracks.
        BarRot1.Create(3);
        BarRot1.Set(0, cInter.eInter.eFlat, Rot1Start, 0f);
        BarRot1.Set(1, cInter.eInter.eAddSub, Rot1End, Rot1Time);
        BarRot1.Set(2, cInter.eInter.eAddSub, Rot1Start, Rot1Time);
        BarRot1.SetLoop(true);
        BarRot2.Create(3);
        BarRot2.Set(0, cInter.eInter.eFlat, Rot2Start, 0f);
        BarRot2.Set(1, cInter.eInter.eAddSub, Rot2End, Rot2Time);
        BarRot2.Set(2, cInter.eInter.eAddSub, Rot2Start, Rot2Time);
        BarRot2.SetLoop(true);
    }



    /// <summary>
    /// The Get value of each of these is what the effect cameras receive; TQ5000FlagPos instead
    /// drives the fragment prefab's local z.
    /// </summary>
    cInter EffectFogDensityInter = new cInter();
    cInter EffectCamAlpha = new cInter();
    cInter EffectCamRGBScale = new cInter();
    cInter EffectCamNoise = new cInter();
    cInter EffectCamGritch = new cInter();
    cInter EffectCamBlockNoise = new cInter();
    cInter EffectCamR = new cInter();
    cInter TQ5000FlagPos = new cInter();


    public void ChangeEffectFogDensity(float pow, float t, cInter.eInter inter)
    {
        // The value is pushed right after Set so the change shows this frame, and UpdateEffectCam
        // continues it while it runs; a null effect camera is skipped. The other Change methods
        // follow the same pattern.
        EffectFogDensityInter.Set(inter, pow, t);
        if( mEffectCamera != null )
        {
            mEffectCamera.EffectFogDensity = EffectFogDensityInter.Get();
        }
        if(mEffectCameraLong != null)
        {
            mEffectCameraLong.EffectFogDensity = EffectFogDensityInter.Get();
        }
    }

    public void ChangeEffectCamAlpha(float p , float t , cInter.eInter inter )
    {
        EffectCamAlpha.Set(inter, p, t);
        if( mEffectCamera != null)
        {
            mEffectCamera.Alpha = EffectCamAlpha.Get();
        }
        if(mEffectCameraLong != null)
        {
            mEffectCameraLong.Alpha = EffectCamAlpha.Get();
        }
    }
    public void ChangeEffectCamRGBScale(float p, float t, cInter.eInter inter)
    {
        EffectCamRGBScale.Set(inter, p, t);
        if (mEffectCamera != null)
        {
            mEffectCamera.RGBSplitSize = EffectCamRGBScale.Get();
        }
        if (mEffectCameraLong != null)
        {
            mEffectCameraLong.RGBSplitSize = EffectCamRGBScale.Get();
        }
    }
    public void ChangeEffectCamNoise(float p, float t, cInter.eInter inter)
    {
        EffectCamNoise.Set(inter, p, t);
        if (mEffectCamera != null)
        {
            mEffectCamera.NoisePow = EffectCamNoise.Get();
        }
        if (mEffectCameraLong != null)
        {
            mEffectCameraLong.NoisePow = EffectCamNoise.Get();
        }
    }
    public void ChangeEffectGritch(float p, float t, cInter.eInter inter)
    {
        EffectCamGritch.Set(inter, p, t);
        if (mEffectCamera != null)
        {
            mEffectCamera.GritchPow = EffectCamGritch.Get();
        }
        if (mEffectCameraLong != null)
        {
            mEffectCameraLong.GritchPow = EffectCamGritch.Get();
        }
    }
    public void ChangeEffectCamBlockNoise(float p, float t, cInter.eInter inter)
    {
        EffectCamBlockNoise.Set(inter, p, t);
        if (mEffectCamera != null)
        {
            mEffectCamera.BlockNoisePow = EffectCamBlockNoise.Get();
        }
        if (mEffectCameraLong != null)
        {
            mEffectCameraLong.BlockNoisePow = EffectCamBlockNoise.Get();
        }
    }
    public void ChangeEffectR(float p, float t, cInter.eInter inter)
    {
        // Reuses UpdateCamRPow, which Init also calls, for the push.
        EffectCamR.Set(inter, p, t);
        UpdateCamRPow();
    }
    private void UpdateCamRPow()
    {
        if (mEffectCamera != null)
        {
            mEffectCamera.R_Pow = EffectCamR.Get();
        }
        if (mEffectCameraLong != null)
        {
            mEffectCameraLong.R_Pow = EffectCamR.Get();
        }
    }


    public void CreateTQ5000Prefab()
    {
        // Created only once; the instance starts inactive under this object and is reused until
        // ReleaseTQ5000Prefab.
        if( TQ5000FlagmentPrefab == null)
        {
            TQ5000FlagmentPrefab = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/TQ5000_Flagment", this.transform).GetComponent<TQ5000Flagment>();
            TQ5000FlagmentPrefab.gameObject.SetActive(false);
        }
    }
    public void ReleaseTQ5000Prefab()
    {
        if( TQ5000FlagmentPrefab != null)
        {
            // Destroyed at once rather than at frame end; the reference is then cleared so
            // CreateTQ5000Prefab can build a new one.
            DestroyImmediate(TQ5000FlagmentPrefab.gameObject);
            TQ5000FlagmentPrefab = null;
        }
    }

    public void ChangeTQ5000FlagPos( float p, float t, cInter.eInter inter)
    {
        // No immediate push: the fragment moves only from the next UpdateEffectCam call.
        TQ5000FlagPos.Set(inter, p , t);
    }

    public TQ5000Flagment TQ5000FlagmentPrefab;
    Vector3 v;
	/// <summary>
	/// 各カメラのトランサムエフェクト更新
	/// </summary>
	/// <param name="t"></param>
    public void UpdateEffectCam(float t)
    {
        // Only parameters still running are advanced and pushed; stopped ones keep the last value
        // written to the cameras.
        if(EffectCamAlpha.IsStop() == false)
        {
            EffectCamAlpha.UpDate(t);
            if (mEffectCamera != null)
            {
                mEffectCamera.Alpha = EffectCamAlpha.Get();
            }
            if( mEffectCameraLong != null)
            {
                mEffectCameraLong.Alpha = EffectCamAlpha.Get();
            }
        }
        if (EffectFogDensityInter.IsStop() == false)
        {
            EffectFogDensityInter.UpDate(t);
            if (mEffectCamera != null)
            {
                mEffectCamera.EffectFogDensity = EffectFogDensityInter.Get();
            }
            if (mEffectCameraLong != null)
            {
                mEffectCameraLong.EffectFogDensity = EffectFogDensityInter.Get();
            }
        }

        if (EffectCamRGBScale.IsStop() == false)
        {
            EffectCamRGBScale.UpDate(t);
            if (mEffectCamera != null)
            {
                mEffectCamera.RGBSplitSize = EffectCamRGBScale.Get();
            }
            if (mEffectCameraLong != null)
            {
                mEffectCameraLong.RGBSplitSize = EffectCamRGBScale.Get();
            }
        }

        if (EffectCamNoise.IsStop() == false)
        {
            EffectCamNoise.UpDate(t);
            if (mEffectCamera != null)
            {
                mEffectCamera.NoisePow = EffectCamNoise.Get();
            }
            if (mEffectCameraLong != null)
            {
                mEffectCameraLong.NoisePow = EffectCamNoise.Get();
            }
        }
        if (EffectCamBlockNoise.IsStop() == false)
        {
            EffectCamBlockNoise.UpDate(t);
            if (mEffectCamera != null)
            {
                mEffectCamera.BlockNoisePow = EffectCamBlockNoise.Get();
            }
            if (mEffectCameraLong != null)
            {
                mEffectCameraLong.BlockNoisePow = EffectCamBlockNoise.Get();
            }
        }
        if (EffectCamGritch.IsStop() == false)
        {
            EffectCamGritch.UpDate(t);
            if (mEffectCamera != null)
            {
                mEffectCamera.GritchPow = EffectCamGritch.Get();
            }
            if (mEffectCameraLong != null)
            {
                mEffectCameraLong.GritchPow = EffectCamGritch.Get();
            }
        }
        if (EffectCamR.IsStop() == false)
        {
            EffectCamR.UpDate(t);
            if (mEffectCamera != null)
            {
                mEffectCamera.R_Pow = EffectCamR.Get();
            }
            if (mEffectCameraLong != null)
            {
                mEffectCameraLong.R_Pow = EffectCamR.Get();
            }
        }
        if (TQ5000FlagPos.IsStop() == false)
        {
            TQ5000FlagPos.UpDate(t);
            if (TQ5000FlagmentPrefab != null)
            {
                // Rebuilt every frame, so x and y stay at zero and only z follows the value.
                v = Vector3.zero;
                v.z = TQ5000FlagPos.Get();
                TQ5000FlagmentPrefab.transform.localPosition = v;
            }
        }
    }

}
