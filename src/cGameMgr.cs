/*
 * Holds the game-wide manager's shared settings and sub-manager references. This part handles
 * startup file probes, the in-game pause flow, fog and reflection quality, input-axis reversal
 * flags and the binary save, option and record files. Setting fields such as ResoRefIndex and
 * DrawDistanceIndex are plain indices that UpdateResoRef and UpdateDrawDistance turn into render
 * values. Save/Load and SaveOption/LoadOption share a 24-byte preamble: 16 header bytes, one
 * random byte and seven padding bytes whose first byte marks the format. Readers skip that
 * preamble or branch on the marker. Many other methods simply forward to sub-managers such as
 * mDataMgr, mMathRuler and mSaveData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public partial class cGameMgr : SingletonMonoBehaviour<cGameMgr>
{
    public GameObject RootGameObject;

    /// <summary>
    /// Mirrors the last UseLiveSplit call; ChkModFile resets it to false before probing for the
    /// marker file.
    /// </summary>
    public bool IsUseLiveSplit;
    /// <summary>
    /// Static, so the single instance built by UseLiveSplit is shared through pLiveSplit rather
    /// than owned by one manager object.
    /// </summary>
    public static LiveSplit mLiveSplit;

    public bool IsUseMod;
    public string mod_ver;

    public bool IsKB;
    public bool IsShojaku;

    public bool IsOP;
    public int MuseumStage;
    public bool StopTrainSound;

    public string DataPath;
    public bool IsInit;

    
    public AudioListener mListener;
    public Text mText;
    public Controll mControll;
    AsyncOperation Async;



    public LightCamera LightCam;
    public DataMgr mDataMgr;
    public MaterialMgr mMaterialMgr;
    public cSoundMgr SoundMgr;
    public ComicMgr mComicMgr;
    public cAssetLoader Loader;
    public SceneMgr mSceneMgr;
	public StationName StName;
	public FVT_Mgr FVTMgr;
	public TrainUI TrainUI;
    public cLineWorkParticle mLineWork;
    public MdlMgr mMdlMgr;
    public RailMgr mRailMgr;


    public AmbMgr mAmbMgr;
    public StageTblMgr mStageTblMgr;
    public MsgWnd mMsgWnd;
    public InfoMsgMgr mInfoMsgMgr;

    public ScreeenCapture mScreeenCapture;

    public bool FrontCamChk;

    public Opening mOpening;
    public StaffRoll mStaffRoll;
    public GameObject TitleTree;
    public MenuSceneMgr mMenuSceneMgr;
    public UIRoot mUIRoot;

    public YakeiDoom mYakei;

    public MainCamera mMainCamera;

    public YNWnd mPauseUI;
    public Transform PauseTree;
    /// <summary>
    /// Set once the pause dialog's yes action starts the fade to the menu, so further presses do
    /// nothing; only RemoveGamePause clears it.
    /// </summary>
    bool _is_btlend;

    public RailLine TopRail;

    public TrainOrg[] mTrainOrg;

    public RailPosChecker mRailPosChecker;

    public MathRuler mMathRuler;

    public LengthChecker LenChkPrefab;

    public TrackSpring TrackSpringPrefab;

    public bool PlayedBGM;

    public bool IsOutofSight;

    public bool OutCamFlg;

    Material SkyBoxMat;

    Cubemap SkyCube;

    /// <summary>
    /// Bit masks mirroring the per-input bools below, using bit 1 &lt;&lt; index: digital is index
    /// 0, left is 1 and right is 2 (bit value 4).
    /// </summary>
    public cBit32 Axis_ChkFlg;
    public cBit32 Axis_XFlg;
    public cBit32 Axis_YFlg;

    public bool IsDigitalKey;
    public bool DigitalX_Rev;
    public bool DigitalY_Rev;
    public bool IsLeftKey;
    public bool LeftX_Rev;
    public bool LeftY_Rev;
    public bool IsRightKey;
    public bool RightX_Rev;
    public bool RightY_Rev;

    /// <summary>
    /// 0 to 5 selects a reflection resolution in UpdateResoRef; any other value falls back to 256.
    /// </summary>
    public int ResoRefIndex;
    /// <summary>
    /// 0 to 5 selects scale, fog and far clip in UpdateDrawDistance; any other value behaves like
    /// 2.
    /// </summary>
    public int DrawDistanceIndex;
    /// <summary>
    /// Written by UpdateDrawDistance together with the far clip distance, growing from 0.2 at index
    /// 0 to 1 at index 5.
    /// </summary>
    Vector3 yakei_scale;
    public int MeterIndex;  //大窓表示用

    public int MenuBGMIndex;    //メニューBGM予習用

    public FadeEntity mFade;

    public GameObject SceneTree;
    public GameObject Scene4KTree;
    public UITexture SceneTex;
    public GameObject SceneUITree;
    public Camera UICamera;
    public GameObject TrainUITree;
	public GameObject FVTTree;
    public LoadingBar mLoadingBar;
    public LoadURLMgr mLoadURLMgr;

    public MenuModeSelect._MenuMode GameMode;   //ストーリーモードか戦闘モードかも含めて

    public Define.eStory SelectStory;
    public Define.eOrg[] SelTrain;
    public int[] SelTrainColor;

    public TrainAura mTrainAura;

    public BodyHitEffect BodyHitParticle;

    public BodyFireParticleEntity BodyFireParticle;

    public Panta PantaSparkParticle;

    public TrackFirePrefab TrackFire_L;

    public TrackFirePrefab TrackFire_R;

    public TrackBom mTrackBomPrefab;

    public Vector2 FireOffset;

    public string LoadStage_AssetName;
    public string LoadStage_Name;

    bool no_pause;

    public BGM TokyoNight;

    public BGM GN_Deki;

    public bool is_load_kq;
    public bool is_load_deki;


    public float StageBGMTime;    //ボス戦開始シーンで鳴らすBGMの時間
    
    BGMPlayer StageBGMPlayer;

    bool play_tokyo;

    BGMPlayer PlayKQ;

    bool play_deki;

    BGMPlayer PlayGN;

    public bool IsVSync;

    /// <summary>
    /// Used as the index into each SysMsgTbl.Msg array, so it has to stay within the languages
    /// those tables hold; LANG gives 0 and 1.
    /// </summary>
    public int Langage; //言語設定
    public enum eLang { Japan, English }
    /// <summary>
    /// Integer forms of eLang so Langage can be stored and compared as an int: JP is 0 and EN is 1.
    /// </summary>
    public class LANG { public const int JP = (int)eLang.Japan; public const int EN = (int)eLang.English; }
    //MgrFlgのビット
    public class eFlg { public const uint ePause = 2; }

    public float UIBlockTime;

    System.Action BlockedCB; //無敵時間終了時に呼ばれるコールバック

    //---------
    public float DeltaTime;

    public float FlyCamTime;

    public TrainBody ClashTrainBody;

    float bgm_vol_rec_time;

    float bgm_vol_rec_chk;

    float rate;
    
    float now_rate;

    public int RateCnt;

    public Vector3 ClashCamOffset;

    string async_load_bgm;

    System.Action StageLoadCompCB;  //ステージ読み込み完了時に実行するコールバック

    public int CreatedOPTrainCnt;   //作成したOP用車両のカウント

    bool IsNarrow;

    bool IsRectTrain;

    public bool WaitOP;

    bool AppEnd;

    Vector3 v;

    DissolveBox DissolveBoxPrefab;
    Vector3 BoundMin;
    Vector3 BoundMax;
    Bounds BoundData;
    Matrix4x4 TRS;
    public Texture BoundTex;
    public Texture EdgeTexture;

    /// <summary>
    /// Probes InGameData for ver101.sub, ver102.sub and so on, and registers each matching "verNNN"
    /// data directory with Loader. It stops at the first missing number.
    /// </summary>
    public void ChkVerPath()
    {
        int v = 101;
        for (v = 101; v < 1000; ++v)
        {
            string path = GetAppPath() + "/" + "InGameData/ver" + v.ToString() + ".sub";
            if (File.Exists(path) == true)
            {
                Loader.AddDataDir("ver" + v.ToString());
                continue;
            }
            // DataVer becomes the count of consecutive files found; for example, if ver101 and
            // ver102 exist and ver103 does not, two directories are added and DataVer is 2.
            DataVer = v - 101;
            return;
        }
    }

    /// <summary>
    /// Creates the static instance only on the first enable, so repeated true calls reuse it.
    /// Passing false drops the reference, and a later true builds and Creates a fresh one.
    /// </summary>
    public void UseLiveSplit(bool flg)
    {
        IsUseLiveSplit = flg;
        if(IsUseLiveSplit == true)
        {
            if(mLiveSplit == null)
            {
                mLiveSplit = new LiveSplit();
                mLiveSplit.Create();
            }
        }
        else
        {
            if (mLiveSplit != null)
                mLiveSplit = null;
        }
    }

    public LiveSplit pLiveSplit()
    {
        return mLiveSplit;
    }

    /// <summary>
    /// Turns features on purely from marker files existing in InGameData; file contents are never
    /// read. IsUseMod and IsUseLiveSplit are cleared first, so a removed marker turns its feature
    /// off on the next call.
    /// </summary>
    void ChkModFile()
    {        
        IsUseMod = false;

        IsUseLiveSplit = false;

        string path = GetAppPath() + "/" + "InGameData/use_mod.txt";
        if(System.IO.File.Exists(path) == true)
        {
            IsUseMod = true;
        }

        path = GetAppPath() + "/" + "InGameData/ja-JP.txt";
        if (System.IO.File.Exists(path) == true)
        {
            // Changing CurrentCulture affects later culture-dependent formatting in this process,
            // such as the DateTime.Now.ToString used to name record files in SaveRecord.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
        }

        path = GetAppPath() + "/" + "InGameData/use_livesplit.txt";
        if (System.IO.File.Exists(path) == true)
        {
            UseLiveSplit(true);
        }
    }



    /// <summary>
    /// Compares the local system clock against a fixed threshold, so the flag follows the machine's
    /// clock rather than any saved data and is re-evaluated on each call.
    /// </summary>
    void ChkKB()
    {
        System.DateTime dt = new System.DateTime(2021, 4, 1);
        if (System.DateTime.Now >= dt)
            IsKB = true;
        else
            IsKB = false;
    }

    /// <summary>
    /// Same clock comparison as ChkKB with its own threshold, setting IsShojaku instead.
    /// </summary>
    void ChkShojaku()
    {
        System.DateTime dt = new System.DateTime(2022, 4, 1);
        if (System.DateTime.Now >= dt)
            IsShojaku = true;
        else
            IsShojaku = false;
    }

    public void ShowText(string str)
    {
        mText.text = str;
    }

    /// <summary>
    /// Looks up a system message by type and index and shows it for 3 seconds in the current
    /// language with its icon; if no table entry exists, nothing is shown.
    /// </summary>
    public void SetMsg(Define.eSysMsgType msg_type, int msg_index)
    {
        SysMsgTbl tbl = SearchSysMsg((int)msg_type, msg_index);

        if(tbl != null)
            mInfoMsgMgr.Set(tbl.Msg[Langage], Color.white, 3.0f, tbl.IconName);
    }

    /// <summary>
    /// Returns false for null or empty text and true once the message is queued with no icon for t
    /// seconds.
    /// </summary>
    public bool SetMsg(string str, float t)
    {
        if (str == null || str.Length <= 0)
            return false;

        try
        {
            // Messages are capped at 60 characters, so a 75-character string shows only its first
            // 60.
            if (str.Length > 60)
                str = str.Substring(0, 60);
        }
        catch
        {
            return false;
        }

        mInfoMsgMgr.Set(str, Color.white, t, null);

        return true;
    }

    /// <summary>
    /// Screens wider than 1920 pixels re-parent the scene texture under the 4K tree and enable it;
    /// for example, a width of 2560 takes the first branch and 1920 takes the second.
    /// </summary>
    public void ChangeResolution()
    {
        if(Screen.width > 1920)
        {
            InitTransform(Scene4KTree.transform, SceneTex.transform);
            Scene4KTree.gameObject.SetActive(true);
        }
        else
        {
            InitTransform(SceneTree.transform, SceneTex.transform);
            Scene4KTree.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The instantiate, cleanup and render-texture helpers below forward to mDataMgr, which does
    /// the actual work.
    /// </summary>
    public GameObject MgrInstantiate(GameObject p)
    {
        return mDataMgr.MgrInstantiate(p);
    }

    public T MgrInstantiate<T>(Object p) where T : class
    {
        return mDataMgr.MgrInstantiate<T>(p); ;
    }

    public void RemoveInstantiateGameObject()
    {
        mDataMgr.RemoveInstantiateGameObject();
    }

    public RenderTexture CreateRenderTex(int w, int h, int depth, RenderTextureFormat format)
    {
        return mDataMgr.CreateRenderTex(w, h, depth, format);
    }

    /// <summary>
    /// Fills the pause dialog's labels and title from system message group 2. The yes action is
    /// wired to OnBtlEnd and the no action to ClosePause. Does nothing if CreateGamePause has not
    /// run yet.
    /// </summary>
    public void OpenPause()
    {
        if (mPauseUI == null)
            return;

        mPauseUI.YesBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 6);
        mPauseUI.NoBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 7);
        if (mPauseUI.OtherBtn != null)
            mPauseUI.OtherBtn.gameObject.SetActive(false);  //今はリタイアボタンいらないので消してます

        mPauseUI.Show(SearchSysMsgString(2, 5), OnBtlEnd, ClosePause);
    }

    /// <summary>
    /// Ends the battle from the pause dialog: it disables the dialog, fades the picture and all BGM
    /// out over 0.5 seconds, then waits for the fade before going to the menu.
    /// </summary>
    void OnBtlEnd()
    {
        if (mPauseUI == null)
        {
            return;
        }

        // The guard stops a second press from starting another fade and another coroutine that
        // would call toMenu twice.
        if (_is_btlend == true)
        {
            return;
        }

        _is_btlend = true;

        mPauseUI.DeActiveMode();

        FadeOut(0.5f);

        StopAllBGM(0.5f);

        StartCoroutine(WaitFade_ToMenu());
    }

    /// <summary>
    /// Polls once per frame until the fade alpha interpolator stops, so toMenu only runs after the
    /// screen is fully faded.
    /// </summary>
    IEnumerator WaitFade_ToMenu()
    {
        while(mFade.FadeAlpha.IsStop() == false)
        {
            yield return null;
        }

        toMenu();
    }

    public void ClosePause()
    {
        if (mPauseUI == null)
            return;

        mPauseUI.Hide();
    }

    /// <summary>
    /// Builds the pause window once from its prefab under PauseTree and keeps it inactive until
    /// OpenPause shows it.
    /// </summary>
    public void CreateGamePause()
    {
        if(mPauseUI == null)    //ゲーム中だけ見えるポーズパネルなので
        {
            mPauseUI = CreateObject("Prefab/PauseWnd", PauseTree).GetComponent<YNWnd>();
            mPauseUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the pause window immediately and nulls the reference, so the next CreateGamePause
    /// builds a new one. It also resets the battle-end guard for the next session.
    /// </summary>
    void RemoveGamePause()
    {
        if (mPauseUI != null)
        {
            mPauseUI.Remove();
            DestroyImmediate(mPauseUI.gameObject);
            mPauseUI = null;
        }

        _is_btlend = false;
    }

    /// <summary>
    /// Geometry helpers delegated to mMathRuler.
    /// </summary>
    public Vector3 MathCenterPos(Vector3 start_pos, Vector3 end_pos)
    {
        return mMathRuler.MathCenterPos(start_pos, end_pos);
    }

    public Transform MathOffsetPos(Transform start_t, Vector3 offset)
    {
        return mMathRuler.MathOffsetPos(start_t, offset);
    }

    /// <summary>
    /// Lazily builds one inactive LengthChecker under this object, kept as a template; calls after
    /// the first do nothing.
    /// </summary>
    void CreateLengthChecker()
    {
        if (LenChkPrefab == null)
        {
            LenChkPrefab = CreateObject("Prefab/LengthChecker", transform).GetComponent<LengthChecker>();
            LenChkPrefab.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same lazy single-build pattern as CreateLengthChecker, for the TrackSpring template.
    /// </summary>
    void CreateTrackSpring()
    {
        if (TrackSpringPrefab == null)
        {
            TrackSpringPrefab = CreateObject("Prefab/TrackSpring", transform).GetComponent<TrackSpring>();
            TrackSpringPrefab.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True only when the saved option requests this sound and is_load_kq shows that its data was
    /// loaded.
    /// </summary>
    public bool IsKQSound()
    {
        if (mSaveData.IsKQSound() == true)
        {
            if (is_load_kq == true)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the horn routine from the train's organisation type; K800 and K80 share one routine,
    /// and any other type plays nothing. Train existence is checked through GetTrainOrg, but the
    /// call goes to mTrainOrg at the same index.
    /// </summary>
    public void Play223Hone(int train_index)
    {
        TrainOrg torg = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(train_index);
        if (torg != null)
        {
            if (torg.mBtlTrain.OrgInfo.Org == Define.eOrg.JR223)
            {
                mTrainOrg[train_index].Play223Hone();
            }
            else if (torg.mBtlTrain.OrgInfo.Org == Define.eOrg.Mu2000)
            {
                mTrainOrg[train_index].PlayMuHone();
            }
            else if (torg.mBtlTrain.OrgInfo.Org == Define.eOrg.Pano)
            {
                mTrainOrg[train_index].PlayPanoHone();
            }
            else if (torg.mBtlTrain.OrgInfo.Org == Define.eOrg.K800 || torg.mBtlTrain.OrgInfo.Org == Define.eOrg.K80)
            {
                mTrainOrg[train_index].PlayK800Hone();
            }
            else if (torg.mBtlTrain.OrgInfo.Org == Define.eOrg.H2300)
            {
                mTrainOrg[train_index].PlayH2300Hone();
            }
        }
    }

    /*更新用*/
    public void UpdateMasterVol(bool is_abs = false)
    {
        // Volume interpolators only advance and push to the sound manager while they are still
        // moving, unless is_abs forces an immediate apply. Talk volume has no interpolator and is
        // applied only when is_abs is true.
        if (is_abs == true || MasterBGMVol.IsStop() == false)
        {
            MasterBGMVol.UpDate(DeltaTime);

            SoundMgr.UpdateBGMVol();
        }

        if (is_abs == true || MasterSEVol.IsStop() == false)
        {
            MasterSEVol.UpDate(DeltaTime);

            SoundMgr.UpdateSEVol(MasterSEVol.Get());
        }

        if (is_abs == true)
        {
            mComicMgr.SetVol(MasterTalkVol);
            SoundMgr.SetVoVol(MasterTalkVol);
            SoundMgr.SetSysSEVol(MasterTalkVol);
        }
    }

    /// <summary>
    /// Resets the in-game volume multipliers to full; the Master* option volumes are left alone.
    /// </summary>
    void InitSound()
    {
        BGMVol.Set(1.0f);
        SEVol.Set(1.0f);
        RainVol.Set(1.0f);
        Humikiri_Vol.Set(1.0f);
    }

    /// <summary>
    /// Back to the on-board camera: each train rebuilds its track sound and the scene manager
    /// re-evaluates its effect.
    /// </summary>
    public void InCam()
    {
        OutCamFlg = false;

        if(mTrainOrg != null)
        {
            for(int i = 0; i < mTrainOrg.Length; ++i)
            {
                mTrainOrg[i].SetUpTrackSound();
            }
        }

        mSceneMgr.ChkTransamEffect();
    }

    /// <summary>
    /// Switches to the outside camera, turning on each train's track sound and putting the rain
    /// rigs back at their local origin before the scene effect is re-evaluated.
    /// </summary>
    public void OutCam()
    {
        OutCamFlg = true;

        if (mTrainOrg != null)
        {
            for (int i = 0; i < mTrainOrg.Length; ++i)
            {
                mTrainOrg[i].SetActiveTrackSound(true, false);
            }
        }

        mSceneMgr.RainTree.localPosition = Vector3.zero;
        mSceneMgr.RainTree.localRotation = Quaternion.identity;

        mSceneMgr.RainRot.localPosition = Vector3.zero;
        mSceneMgr.RainRot.localRotation = Quaternion.identity;

        mSceneMgr.ChkTransamEffect();
    }

    /// <summary>
    /// Sets or clears bits in MgrFlg; for example, SetMgrFlg(eFlg.ePause) sets the value-2 bit, and
    /// FlgChk(eFlg.ePause) then reads it back.
    /// </summary>
    public void SetMgrFlg(uint flg, bool b = true)
    {
        MgrFlg.SetFlg(flg, b);
    }

    public bool FlgChk(uint flg)
    {
        return MgrFlg.ChkFlg(flg);
    }

    /// <summary>
    /// Chooses the skybox by whether the opening is running, turns fog on in black, and applies the
    /// reflection resolution before the skybox. DynamicGI.UpdateEnvironment refreshes ambient
    /// lighting from the new skybox.
    /// </summary>
    public void InitFogDensity()
    {
        IsFog = true;
        SkyBoxMat = null;
        SkyCube = null;
        UpdateResoRef();

        if (IsOP == true)
        {
            SkyBoxMat = Resources.Load<Material>("Sky/Space_Nebula_Red");
        }
        else
        {
            SkyBoxMat = Resources.Load<Material>("Sky/FantasySky_Night1");
        }
		
        RenderSettings.skybox = SkyBoxMat;

        InitFog(Color.black);

        DynamicGI.UpdateEnvironment();
    }

    /// <summary>
    /// Resets both fog interpolators to fixed densities (0.005 near, 0.001 long) and copies them
    /// into FogDensity and LongFogDensity at once.
    /// </summary>
    public void InitFog(Color fog_color)
    {
        RenderSettings.fog = IsFog;
        RenderSettings.fogMode = FogMode.ExponentialSquared;
        RenderSettings.fogColor = fog_color;

        FogInter.Set(0.005f);
        LongFogInter.Set(0.001f);

        SetFog();
    }

    /// <summary>
    /// Both interpolators advance only while FogInter is moving, so LongFogInter stops updating
    /// when FogInter finishes.
    /// </summary>
    void UpdateFog(float t)
    {
        if (FogInter.IsStop() == false)
        {
            FogInter.UpDate(t);
            LongFogInter.UpDate(t);

            SetFog();
        }
    }

    public void SetFog()    //強行除去時に補間中だったら値を弄りたいので使用
    {
        FogDensity = FogInter.Get();
        LongFogDensity = LongFogInter.Get();
    }

	/// <summary>
	/// Starts both densities moving to new targets over t seconds. SetFog copies the current values
	/// straight away, and UpdateFog carries the change on from there.
	/// </summary>
	public void ChangeFog(float fog, float longfog, float t)
	{
		FogInter.Set(cInter.eInter.eSub, fog, t);
		LongFogInter.Set(cInter.eInter.eSub, longfog, t);

		SetFog();
	}

    /// <summary>
    /// A negative pow is replaced by 0.08, so callers can pass a negative value to request that
    /// value. The blind camera, if present, receives the interpolator's current value at once.
    /// </summary>
    public void ChangeBlindFogDensity(float pow, float t)
    {
        if (pow < 0.0f)
            pow = 0.08f;

        BlindFogDensityInter.Set(cInter.eInter.eSub, pow, t);

        if (mSceneMgr.mBlindCamera != null)
        {
            mSceneMgr.mBlindCamera.BlindFogDensity = BlindFogDensityInter.Get();
        }
    }

    /// <summary>
    /// Enables all three input sources and clears every X and Y reversal, which also writes the
    /// matching bit masks.
    /// </summary>
    void InitAxisConfig()
    {
        Axis_ChkFlg.Init();

        SetAxisChk(0, true);
        SetAxisChk(1, true);
        SetAxisChk(2, true);

        SetAxisX(0, false);
        SetAxisX(1, false);
        SetAxisX(2, false);

        SetAxisY(0, false);
        SetAxisY(1, false);
        SetAxisY(2, false);
    }

    /// <summary>
    /// Index 0 is digital, 1 is left stick and 2 is right stick; any other index reads as false.
    /// </summary>
    public bool GetAxisChk(int axis_index)
    {
        if (axis_index == 0)
            return IsDigitalKey;
        else if (axis_index == 1)
            return IsLeftKey;
        else if (axis_index == 2)
            return IsRightKey;

        return false;
    }

    public void SetAxisChk(int axis_index, bool flg)
    {
        if (axis_index == 0)
            IsDigitalKey = flg;
        else if (axis_index == 1)
            IsLeftKey = flg;
        else if (axis_index == 2)
            IsRightKey = flg;

        // The mask is written for any index, so an index outside 0 to 2 sets a bit with no
        // matching bool.
        Axis_ChkFlg.SetFlg((uint)(1 << axis_index), flg);
    }

    /// <summary>
    /// Reads the X reversal for one input source with the same index scheme as GetAxisChk.
    /// </summary>
    public bool GetAxisX(int axis_index)
    {
        if (axis_index == 0)
            return DigitalX_Rev;
        else if (axis_index == 1)
            return LeftX_Rev;
        else if (axis_index == 2)
            return RightX_Rev;

        return false;
    }

    /// <summary>
    /// Writes the X reversal bool and its bit in Axis_XFlg.
    /// </summary>
    public void SetAxisX(int axis_index, bool flg)
    {
        if (axis_index == 0)
            DigitalX_Rev = flg;
        else if (axis_index == 1)
            LeftX_Rev = flg;
        else if (axis_index == 2)
            RightX_Rev = flg;

        Axis_XFlg.SetFlg((uint)(1 << axis_index), flg);
    }

    /// <summary>
    /// Reads the Y reversal for one input source with the same index scheme as GetAxisChk.
    /// </summary>
    public bool GetAxisY(int axis_index)
    {
        if (axis_index == 0)
            return DigitalY_Rev;
        else if (axis_index == 1)
            return LeftY_Rev;
        else if (axis_index == 2)
            return RightY_Rev;

        return false;
    }

    /// <summary>
    /// Writes the Y reversal bool and its bit in Axis_YFlg.
    /// </summary>
    public void SetAxisY(int axis_index, bool flg)
    {
        if (axis_index == 0)
            DigitalY_Rev = flg;
        else if (axis_index == 1)
            LeftY_Rev = flg;
        else if (axis_index == 2)
            RightY_Rev = flg;

        Axis_YFlg.SetFlg((uint)(1 << axis_index), flg);
    }

    /// <summary>
    /// Stores the flag and shows or hides both the message window view and the FVT tree, skipping
    /// whichever is absent.
    /// </summary>
    public void SetShowComic(bool flg)
    {
        ShowComic = flg;

        if (mMsgWnd != null)
        {
            mMsgWnd.ViewTree.SetActive(flg);
        }

		if (FVTMgr != null)
		{
			FVTMgr.FVTTree.gameObject.SetActive(flg);
		}
    }

    /// <summary>
    /// Indices 0 to 5 double the reflection size from 64 upward; for example, index 3 gives 64 × 2³
    /// = 512.
    /// </summary>
    public void UpdateResoRef()
    {
        switch(ResoRefIndex)
        {
            case 0:
                RenderSettings.defaultReflectionResolution = 64;
                break;
            case 1:
                RenderSettings.defaultReflectionResolution = 128;
                break;
            case 2:
                RenderSettings.defaultReflectionResolution = 256;
                break;
            case 3:
                RenderSettings.defaultReflectionResolution = 512;
                break;
            case 4:
                RenderSettings.defaultReflectionResolution = 1024;
                break;
            case 5:
                RenderSettings.defaultReflectionResolution = 2048;
                break;
            default:
                RenderSettings.defaultReflectionResolution = 256;
                break;
        }
    }

    /// <summary>
    /// Each step widens the far clip from 500 to 2500 and thins the long fog while the near fog
    /// stays at 0.005. These write FogDensity directly, so a later SetFog call replaces them with
    /// the interpolator values.
    /// </summary>
    public void UpdateDrawDistance()
    {
        switch (DrawDistanceIndex)
        {
            case 0:
                yakei_scale = new Vector3(0.2f, 0.2f, 0.2f);
                FogDensity = 0.005f;
                LongFogDensity = 0.003f;
                mSceneMgr.SetFar(500.0f);
                break;
            case 1:
                yakei_scale = new Vector3(0.3f, 0.3f, 0.3f);
                FogDensity = 0.005f;
                LongFogDensity = 0.0025f;
                mSceneMgr.SetFar(800.0f);
                break;
            case 2:
                yakei_scale = new Vector3(0.4f, 0.4f, 0.4f);
                FogDensity = 0.005f;
                LongFogDensity = 0.0015f;
                mSceneMgr.SetFar(1200.0f);
                break;
            case 3:
                yakei_scale = new Vector3(0.6f, 0.6f, 0.6f);
                FogDensity = 0.005f;
                LongFogDensity = 0.001f;
                mSceneMgr.SetFar(1600.0f);
                break;
            case 4:
                yakei_scale = new Vector3(0.8f, 0.8f, 0.8f);
                FogDensity = 0.005f;
                LongFogDensity = 0.001f;
                mSceneMgr.SetFar(2000.0f);
                break;
            case 5:
                yakei_scale = Vector3.one;
                FogDensity = 0.005f;
                LongFogDensity = 0.001f;
                mSceneMgr.SetFar(2500.0f);
                break;
            default:
                yakei_scale = new Vector3(0.4f, 0.4f, 0.4f);
                FogDensity = 0.005f;
                LongFogDensity = 0.0015f;
                mSceneMgr.SetFar(1200.0f);
                break;
        }
    }

    /// <summary>
    /// Marks the story as opened in save data and, if asked, announces it for 3 seconds using the
    /// OpenStory message entry indexed by the story value.
    /// </summary>
    public void OpenStory(Define.eStory story, bool is_sys_msg = false)
    {
        mSaveData.SetOpenStory(story);

        if(is_sys_msg == true)
        {
            SysMsgTbl tbl = SearchSysMsg((int)Define.eSysMsgType.OpenStory, (int)story);
            if(tbl != null)
                mInfoMsgMgr.Set(tbl.Msg[Langage], Color.white, 3.0f, tbl.IconName);
        }
    }

    public void ClearStory(Define.eStory story)
    {
        mSaveData.SetClearStory(story);
    }

    public void OpenTrain(Define.eOrg org)
    {
        mSaveData.OpenTrain(org);
    }

    /// <summary>
    /// Marks the train as used and optionally announces it through the GetTrain message entry
    /// indexed by the organisation value.
    /// </summary>
    public void UseTrain(Define.eOrg org, bool is_sys_msg = false)
    {
        mSaveData.UseTrain(org);

        if (is_sys_msg == true)
        {
            SysMsgTbl tbl = SearchSysMsg((int)Define.eSysMsgType.GetTrain, (int)org);
            if (tbl != null)
                mInfoMsgMgr.Set(tbl.Msg[Langage], Color.white, 3.0f, tbl.IconName);
        }
    }

    /// <summary>
    /// Writes the progress file: the 24-byte preamble, then four blocks from mSaveData in a fixed
    /// order that Load reads back in the same order. Any exception is logged and returns false.
    /// </summary>
    public bool Save()
    {
        try
        {
            FileStream fs = File.Create(GetAppPath() + "/" + "SystemSS.dat");
            BinaryWriter sw = new BinaryWriter(fs);
            sw.Write(Encry.s_to_byte("DEN5_SYS", 16));
            // Random filler byte; the readers skip it.
            sw.Write((byte)Random.Range(3, 250));

            byte[] dummy = new byte[7];
            for (int i = 0; i < 7; ++i)
            {
                dummy[i] = (byte)Random.Range(3, 250);
            }

            // The first padding byte marks this format and falls in 0 to 8, since Unity's integer
            // Random.Range excludes its upper bound.
            dummy[0] = (byte)Random.Range(0, 9);

            sw.Write(dummy);

            // Opened stories, cleared stories, opened trains and used trains; Load depends on this
            // order.
            Write(sw, mSaveData.GetOpenStory());
            Write(sw, mSaveData.GetClearStory());
            Write(sw, mSaveData.GetOpenTrain());
            Write(sw, mSaveData.GetUseTrain());

            sw.Flush();
            sw.Close();
            fs.Close();

            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return false;
    }

    /// <summary>
    /// Resets save data first, so a missing file leaves defaults and still returns true.
    /// </summary>
    public bool Load()
    {
        try
        {
            mSaveData.Init();         //デフォルトのオープンデータリセットしないと引き継がれるよ？

            string str = GetAppPath() + "/" + "SystemSS.dat";
            // Loader.FileChk decides whether a file is present; when it is not, the data from
            // mSaveData.Init stays in place.
            if (Loader.FileChk(str) == true)
            {
                using (FileStream fs = File.OpenRead(str))
                using (BinaryReader sr = new BinaryReader(fs))
                {
                // Skips the 16-byte header, the filler byte and the seven padding bytes, 24 bytes
                // in all, without checking them.
                sr.ReadBytes(16);
                sr.ReadByte();
                sr.ReadBytes(7);

                mSaveData.SetOpenStory(Load(sr));
                mSaveData.SetClearStory(Load(sr));
                mSaveData.SetOpenTrain(Load(sr));
                mSaveData.SetUseTrain(Load(sr));
                }
            }

            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            // On any read error the file is rewritten by Save from whatever mSaveData holds by
            // then, and Save's result is returned.
            return Save();
        }
    }

    /// <summary>
    /// Writes the option file: the preamble, language, option block, volumes as whole percentages,
    /// then the quality indices. LoadOption reads them back conditionally.
    /// </summary>
    public bool SaveOption()
    {
        try
        {
            FileStream fs = File.Create(GetAppPath() + "/" + "Option.dat");
            BinaryWriter sw = new BinaryWriter(fs);

            sw.Write(Encry.s_to_byte("DEN5_SYS", 16));
            sw.Write((byte)Random.Range(3, 250));

            byte[] dummy = new byte[7];
            for (int i = 0; i < 7; ++i)
            {
                dummy[i] = (byte)Random.Range(3, 250);
            }

            // A marker of 70 to 78 is at least 70, so LoadOption reads every optional field this
            // method writes.
            dummy[0] = (byte)Random.Range(70, 79);

            sw.Write(dummy);

            sw.Write(Langage);

            Write(sw, mSaveData.GetOption());

            // Volumes are stored as truncated percentages; for example, a final BGM volume of
            // 0.756 becomes 75, and LoadOption restores it as 0.75.
            int bgm = (int)(MasterBGMVol.GetLast() * 100);
            int se = (int)(MasterSEVol.GetLast() * 100);
            int rain = (int)(MasterRainVol * 100);
            int talk = (int)(MasterTalkVol * 100);
            int clash = (int)(MasterClashVol * 100);
            int tarbin = (int)(MasterTarbinVol * 100);
            int kq = (int)(MasterKQVol * 100);
            int uv = (int)(MasterUVVol * 100);

            sw.Write(bgm);
            sw.Write(se);
            sw.Write(rain);
            sw.Write(talk);
            sw.Write(clash);
            sw.Write(tarbin);

            // Applies the current volumes to every sound channel at once while saving.
            UpdateMasterVol(true);

            // From here the write order must match the read order in LoadOption: quality indices,
            // then kq, menu BGM index and uv, with no version tags between them.
            sw.Write(ResoRefIndex);
            sw.Write(DrawDistanceIndex);
            sw.Write(MeterIndex);
            sw.Write(SmokeIndex);

            sw.Write(kq);

            sw.Write(MenuBGMIndex);

            sw.Write(uv);

            sw.Flush();
            sw.Close();
            fs.Close();

            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return false;
    }

    /// <summary>
    /// Returns SaveOption's result when no file exists, so defaults are written out. Returns false
    /// if an existing file fails to read, true once it loads.
    /// </summary>
    public bool LoadOption()
    {
        // Option defaults are set first, so fields absent from an older file keep them; the clash,
        // turbine, kq and uv percentages default to 100.
        mSaveData.InitOption();

        string str = GetAppPath() + "/" + "Option.dat";
        if (Loader.FileChk(str) == true)
        {
            try
            {
                FileStream fs = File.OpenRead(str);
                BinaryReader sr = new BinaryReader(fs);

                sr.ReadBytes(16);
                sr.ReadByte();
                byte[] dummy = sr.ReadBytes(7);

                Langage = sr.ReadInt32();

                mSaveData.SetOption(Load(sr));

                int bgm = sr.ReadInt32();
                int se = sr.ReadInt32();
                int rain = sr.ReadInt32();
                int talk = sr.ReadInt32();
                int clash = 100;
                int tarbine = 100;
                int kq = 100;
                int uv = 100;

                // The marker byte tells which fields the file contains. For example, a marker of
                // 45 reads clash, tarbine, MeterIndex and SmokeIndex, while kq and uv stay at 100.
                if (dummy[0] >= 10)
                {
                    clash = sr.ReadInt32();
                }

                if (dummy[0] >= 30)
                {
                    tarbine = sr.ReadInt32();
                }

                // Percentages become 0 to 1 factors, for example 80 → 0.8, and are applied at once
                // with UpdateMasterVol(true).
                MasterBGMVol.Set(bgm / 100.0f);
                MasterSEVol.Set(se / 100.0f);
                MasterRainVol = rain / 100.0f;
                MasterTalkVol = talk / 100.0f;
                MasterClashVol = clash / 100.0f;
                MasterTarbinVol = tarbine / 100.0f;
                UpdateMasterVol(true);

                ResoRefIndex = sr.ReadInt32();
                DrawDistanceIndex = sr.ReadInt32();
                // Draw distance is applied as soon as it is read; ResoRefIndex is only stored
                // here.
                UpdateDrawDistance();
                if (dummy[0] >= 20)
                {
                    MeterIndex = sr.ReadInt32();
                }

                if(dummy[0] >= 40)
                {
                    SmokeIndex = sr.ReadInt32();
                }

                if(dummy[0] >= 50)
                {
                    kq = sr.ReadInt32();
                }

                MasterKQVol = kq / 100.0f;

                if(dummy[0] >= 60)
                {
                    MenuBGMIndex = sr.ReadInt32();
                }

                // Files marked 70 or higher also contain the uv volume, which SaveOption writes
                // last.
                if(dummy[0] >= 70)
                {
                    uv = sr.ReadInt32();
                }
                
                MasterUVVol = uv / 100.0f;

                sr.Close();
                fs.Close();

                return true;
            }
            catch(System.Exception e)
            {
                Debug.LogError(e.ToString());
            }

            return false;
        }

        // No option file exists, so the defaults set above are written out as a new one.
        return SaveOption();
    }

    /// <summary>
    /// Writes a time record named after the selected story and the current time. It holds the same
    /// minutes, milliseconds and first selected train twice, each copy encrypted with its own
    /// random key byte that is stored just before it.
    /// </summary>
    public bool SaveRecord(int min, float sec)
    {
        try
        {
            // Path and time separators are replaced with hyphens so the formatted time can be used
            // in a file name.
            string nowtime = System.DateTime.Now.ToString();
            nowtime = nowtime.Replace("/", "-");
            nowtime = nowtime.Replace(":", "-");           

            int dummy = (int)SelectStory;
            FileStream fs = File.Create(GetAppPath() + "/" + "Record/stage" + dummy.ToString() + "_" + nowtime + ".rec");
            BinaryWriter sw = new BinaryWriter(fs);

            sw.Write(Encry.s_to_byte("DEN5_BT", 16));

            byte sum = (byte)Random.Range(3, 250);

            sw.Write(sum);

            byte[] dummy2 = new byte[7];
            for(int i = 0; i < 7; ++i)
            {
                dummy2[i] = (byte)Random.Range(3, 250);
            }

            // The first padding byte marks this record format and falls in 10 to 18, which
            // LoadRecord reports as version 1.1.
            dummy2[0] = (byte)Random.Range(10, 19);

            sw.Write(dummy2);

            byte[] b_min = Encry._Encry(Define.Int2Byte(min), sum);
            sw.Write(b_min);

            // Seconds are stored as whole milliseconds; for example, 12.3456 seconds becomes 12345
            // and reads back as 12.345.
            byte[] b_sec = Encry._Encry(Define.Int2Byte((int)(sec * 1000)), sum);
            sw.Write(b_sec);

            byte[] b_train = Encry._Encry(Define.Int2Byte((int)SelTrain[0]), sum);
            sw.Write(b_train);

            for (int i = 0; i < 7; ++i)
            {
                dummy2[i] = (byte)Random.Range(3, 250);
            }

            sw.Write(dummy2);

            // A second key byte is drawn for the duplicate copy, so the two encrypted blocks
            // normally differ even though they hold the same values.
            sum = (byte)Random.Range(3, 250);
            sw.Write(sum);
            b_min = Encry._Encry(Define.Int2Byte(min), sum);
            sw.Write(b_min);
            b_sec = Encry._Encry(Define.Int2Byte((int)(sec * 1000)), sum);
            sw.Write(b_sec);
            b_train = Encry._Encry(Define.Int2Byte((int)SelTrain[0]), sum);
            sw.Write(b_train);

            sw.Flush();
            sw.Close();
            fs.Close();

            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return false;
    }

    /// <summary>
    /// Reads a file written by SaveRecord, decrypting each value as a 4-byte block with the key
    /// byte that comes before it. The outputs are filled even when the result is false. ver is 1.0
    /// for a marker below 10, 1.1 for a marker below 20, and 0 otherwise.
    /// </summary>
    public bool LoadRecord(string file_name, ref float ver, ref int min, ref float sec, ref int train)
    {
        try
        {
            FileStream fs = File.OpenRead(file_name);
            BinaryReader sr = new BinaryReader(fs);

            byte[] dummy;
            dummy = sr.ReadBytes(16);
            byte sum = sr.ReadByte();

            dummy = sr.ReadBytes(7);
            ver = 0.0f;
            if (dummy[0] < 10)
                ver = 1.0f;    //タイムアタックバージョンチェック用
            else if (dummy[0] < 20)
                ver = 1.1f;

            dummy = sr.ReadBytes(4);
            min = Define.Byte2Int(Encry._ByteDecry(dummy, sum));

            dummy = sr.ReadBytes(4);
            sec = (float)Define.Byte2Int(Encry._ByteDecry(dummy, sum)) / 1000.0f;

            dummy = sr.ReadBytes(4);
            train = Define.Byte2Int(Encry._ByteDecry(dummy, sum));

            dummy = sr.ReadBytes(7);

            // Skips the seven padding bytes and reads the second key, which decodes the duplicate
            // copy.
            sum = sr.ReadByte();

            dummy = sr.ReadBytes(4);
            int min2 = Define.Byte2Int(Encry._ByteDecry(dummy, sum));

            dummy = sr.ReadBytes(4);
            float sec2 = (float)Define.Byte2Int(Encry._ByteDecry(dummy, sum)) / 1000.0f;

            dummy = sr.ReadBytes(4);
            int train2 = Define.Byte2Int(Encry._ByteDecry(dummy, sum));

            sr.Close();
            fs.Close();

            //２重に残ってたら、間違えていないかチェック
            if(min == min2 && sec == sec2 && train == train2)
            {
                // The record counts as valid only when both decoded copies agree on minutes,
                // seconds and train.
                return true;
            }
        }
        catch(System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return false;
    }
}
