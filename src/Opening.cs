/*
 * Plays the opening sequence: a caution screen with a random voice, then a music-timed run of name
 * cards, character illustrations and staff credits over a red sky, then a title logo with a
 * title-call voice, after which it either enters the menu on input or loops back to the start.
 * Create loads sounds and skyboxes and starts _Create, which waits for the game manager, loads the
 * op tables and bundles, and hands off to _OP. _OP schedules every cue against the BGM's playback
 * time through WaitTime and ends in Logo. The integer Mode is shared by the input handlers, the
 * timeline and the logo wait: a skip only sets Mode and starts a black fade, and ChkToLogo or
 * ChkToMenu act once that fade completes. Remove releases the BGM, voice, spawned objects and the
 * op bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Opening : ClassBase
{
    public UI_Button  SkipBtn;

    public StaffName Kiyo;
    public StaffName Jinushi;
    public GameObject Staff0Tree;
    public UILabel    Staff0_0;
    public UILabel    Staff0_1;
    public UILabel    Staff0_2;
    public GameObject Staff1Tree;
    public UILabel    Staff1_0;
    public UILabel    Staff1_1;
    public UILabel    Staff1_2;
    public GameObject Music0Tree;
    public UILabel    Music0_0;
    public UILabel    Music0_1;
    public UILabel    Music0_2;
    public UI2DSprite Sugano;
    public UI2DSprite Euro;
    public GameObject OPTeamaTree;
    public UILabel    OPLabel0;
    public UILabel    OPLabel1;
    public UILabel    OPLabel2;
    public GameObject DemoTree;

    /// <summary>
    /// Both lists survive a restart: _Create fills them only when empty, so a looped opening reuses
    /// the parsed tables and only tops up sprites through ChkLoadIllust.
    /// </summary>
    public List<StaffNameData> mStaffNameData = new List<StaffNameData>();
    public List<OPTrainData>   mOPTrainData   = new List<OPTrainData>();

    public OpLogo       mLogo;
    public OPCamLight   mOPCamLight;
    /// <summary>
    /// Duration passed to every mOPCamLight.Show flash in the timeline.
    /// </summary>
    private float       light_sec=1;
    public GameObject   CautionTree;
    public Caution      mCaution;
    public OPFade       mOPFade;
    public OPChara      mOPChara;
    public UI2DSprite   CircleLogo;
    private ScriptLine  TrainScript;
    private ScriptLine  TrainEndScript;

    private Material    NormSkyBoxMat;
    private Material    RedSkyBoxMat;

    public ParticleSystem OPParticle;

    private AssetBundle OPAB;
    private AssetBundle OPAB2;
    private AssetBundle OPTbl;
    private TextAsset   TrainListText;
    private TextAsset   StaffNameText;

    /// <summary>
    /// Cached counts of caution and title-call clips in the titlecall bundle; LoadTitleCall
    /// recounts only while either is zero or below.
    /// </summary>
    public int cautiion_vo_cnt;
    public int titlecall_vo_cnt;

    private AudioClip   CautionVo;

    private BGMPlayer   mPlayer;
    private BGM         OPBGM;
    /// <summary>
    /// Opening state read by OnSkip, Update, WaitTime, ChkToLogo and ChkToMenu: 0 caution, 1
    /// timeline (skip leads to the logo), 11 fading out for the logo, 12 logo started by a skip, 2
    /// logo shown (skip leads to the menu), 21 fading out for the menu, 22 menu entered, 3 logo
    /// timed out and restarting.
    /// </summary>
    public  int         Mode;

    /// <summary>
    /// Entry point. LoadTitleCall has to run here, before _Create, because the first step of
    /// _Create shows the caution screen with CautionVo.
    /// </summary>
    public void Create()
    {
        NormSkyBoxMat = Resources.Load<Material>("Sky/FantasySky_Night1");
        RedSkyBoxMat = Resources.Load<Material>("Sky/Space_Nebula_Red");

        if ( DemoTree != null)
        {
            DemoTree.SetActive(false);
        }

        // Flags on the game manager that mark the opening as running; they stay set for the whole
        // sequence.
        SingletonMonoBehaviour<cGameMgr>.Instance.IsOP = true;
        SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound = true;

        SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.Hide();
        SingletonMonoBehaviour<cGameMgr>.Instance.mFade.HideLoading();
        // Reuses the titlecall bundle if a previous opening already loaded it, so it is not added
        // twice.
        if ( SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCall == null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCall = 
                    SingletonMonoBehaviour<MaterialMgr>.Instance.AddAssetBundle("titlecall");
        }
        SingletonMonoBehaviour<cGameMgr>.Instance.Loader.OutofAssetList("titlecall");
        LoadTitleCall();

        StartCoroutine(_Create());
    }

    /// <summary>
    /// Linear search of mOPTrainData by Train; the first match wins, and a miss logs an error and
    /// returns null.
    /// </summary>
    OPTrainData SearchTrain( Define.eOrg p)
    {
        for ( int a = 0; a < mOPTrainData.Count; a++)
        {
            if ( mOPTrainData[a].Train == p)
            {
                return mOPTrainData[a];
            }
        }
        Debug.LogError("NoSearchTrain");
        return null;
    }

    /// <summary>
    /// Startup coroutine. Its waits run in a fixed order: splash screen, menu BGM silence, caution
    /// display, game init, BGM load and train setup, then the caution call wait, before the
    /// timeline starts.
    /// </summary>
    IEnumerator _Create()
    {
        Mode = 0;

        while (!UnityEngine.Rendering.SplashScreen.isFinished ) yield return null;

        // Fades all BGM over 0.5 s; one frame is yielded before polling IsBGMPlay so the stop
        // request is in effect before the menu BGM bundle and clip are removed below.
        SingletonMonoBehaviour<cGameMgr>.Instance.StopAllBGM(0.5f);
        yield return null;
        while ( SingletonMonoBehaviour<cGameMgr>.Instance.IsBGMPlay())
        {
            yield return null;
        }
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveAB(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MenuBGMAB, true);
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.MenuBGM);

        // The skip callback is set only after the menu BGM is gone, so earlier presses on the
        // button do nothing.
        SkipBtn.PressCallBack = OnSkip;

        yield return StartCoroutine(mCaution.Show(CautionVo, false));
        yield return null;

        // The camera light prefab is created only when none was assigned, and it is bound to the
        // script engine's script camera.
        if ( mOPCamLight == null)
        {
            mOPCamLight = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/OPCamLight", null).GetComponent<OPCamLight>();
        }
        mOPCamLight.Init(SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.mScriptCam);
        InitObject();

        while ( !SingletonMonoBehaviour<cGameMgr>.Instance.IsInit)
        {
            yield return null;
        }
        yield return null;

        OPTbl   = SingletonMonoBehaviour<MaterialMgr>.Instance.AddAssetBundle("optbl");
        OPAB2   = SingletonMonoBehaviour<MaterialMgr>.Instance.AddAssetBundle("op2");
        // The op bundle may already be set, so it is only added when null; optbl and op2 are added
        // on every call.
        if ( OPAB == null)
        {
            OPAB = SingletonMonoBehaviour<MaterialMgr>.Instance.AddAssetBundle("op");
        }

        if( mStaffNameData.Count <= 0)
        {
            LoadStaffName();
        }
        
        if ( mOPTrainData.Count <= 0)
        {
            LoadTrainData();
        }
        // Requests the opening BGM by name; LoadEndBGM stores the result in OPBGM, which the wait
        // loop further down polls for.
        LoadStartBGM("breakehanmer");
        while ( SingletonMonoBehaviour<cGameMgr>.Instance.WaitOP)
        {
            yield return null;
        }
        // Script lines are fetched by number; the first runs during the timeline and the second
        // during the logo.
        TrainScript    = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(4001);
        TrainEndScript = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(4002);

        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.ComicList[0].StartScript();

        // _OP plays OPBGM and reads its playback time, so the timeline cannot start until the load
        // callback has delivered it.
        while ( OPBGM == null)
        {
            yield return null;
        }

        // Parents the particle system under the rail block tree, then places it 5 up and 1075
        // forward, turned 180 degrees to face back along the track.
        SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.BlockTree,OPParticle.transform);
        OPParticle.transform.localPosition = new Vector3(0,5,1075);
        OPParticle.transform.localRotation = Quaternion.Euler(0,180,0);
        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.SetFar(200);

        yield return StartCoroutine(mCaution.CallWait());
        yield return StartCoroutine(_OP());
    }

    /// <summary>
    /// Picks one random caution clip and one random title-call clip from the titlecall bundle;
    /// assets are expected to be named caution_N and titlecall_N with N counting up from 0.
    /// </summary>
    void LoadTitleCall()
    {
        if ( SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCall == null)
        {
            Debug.LogError( "No TitleCall AB!!");
            return;
        }
        // Counting runs only until both counts are positive. An asset name containing titlecall_
        // is counted as a title call and never also as a caution.
        if ( cautiion_vo_cnt <= 0 || titlecall_vo_cnt <= 0)
        {
            cautiion_vo_cnt = 0;
            titlecall_vo_cnt = 0;
            string[] nms = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCall.GetAllAssetNames();
            for ( int a = 0; a < nms.Length; a++)
            {
                if ( nms[a].IndexOf("titlecall_") >= 0)
                {
                    titlecall_vo_cnt++;
                }
                else if ( nms[a].IndexOf("caution_") >= 0)
                {
                    cautiion_vo_cnt++;
                }
            }
        }
        // Random.Range with ints excludes the upper bound, so 3 caution clips give no in 0..2,
        // loading caution_0, caution_1 or caution_2.
        int no = UnityEngine.Random.Range( 0, cautiion_vo_cnt);
        int titleno = UnityEngine.Random.Range( 0, titlecall_vo_cnt);
        // The clips from the previous run are released before new ones load, so a restarted
        // opening does not keep the old voices.
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveAudioClip(CautionVo);
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveAudioClip(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCallVo);

        CautionVo = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCall.
                                            LoadAsset<AudioClip>("caution_" + no.ToString());
        SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCallVo = 
                            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCall.
                                            LoadAsset<AudioClip>("titlecall_" + titleno.ToString());
    }


    /// <summary>
    /// Hides every timeline element so the caution screen, and each loop after a restart, starts
    /// from a blank stage.
    /// </summary>
    void InitObject()
    {
        mOPChara.ToHide();
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.HideBG();
        mLogo.gameObject.SetActive(false);
        Kiyo.gameObject.SetActive(false);
        Jinushi.gameObject.SetActive(false);
        Staff0Tree.SetActive(false);
        Staff1Tree.SetActive(false);
        Music0Tree.SetActive(false);
        OPTeamaTree.SetActive(false);
        CircleLogo.gameObject.SetActive(false);
    }

    void ReStart()
    {
        StartCoroutine( _ReStart());
    }

    /// <summary>
    /// Loop restart after the logo times out. It mirrors the tail of _Create but skips asset
    /// loading and calls ReCreateOPTrain to rebuild the train display.
    /// </summary>
    IEnumerator _ReStart()
    {
        Mode = 0;
        InitObject();

        LoadTitleCall();
        yield return StartCoroutine(mCaution.Show(CautionVo, false));

        SingletonMonoBehaviour<cGameMgr>.Instance.ReCreateOPTrain();
        while ( SingletonMonoBehaviour<cGameMgr>.Instance.WaitOP)
        {
            yield return null;
        }
        // ReCreateOPTrain can change SelTrain, so the sprites of newly selected trains are loaded
        // before the timeline needs them.
        ChkLoadIllust();
        GC.Collect();

        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.ComicList[0].StartScript();
        yield return StartCoroutine(mCaution.CallWait());

        yield return StartCoroutine(_OP());
    }

    /// <summary>
    /// Parses the staff_name2 table: one StaffNameData per row, with the row's fields in order in
    /// StrList. Its position in mStaffNameData is the number that Staff_No refers to.
    /// </summary>
    void LoadStaffName()
    {
        mStaffNameData.Clear();
        if ( StaffNameText == null)         StaffNameText       = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadTextAsset(OPTbl,"staff_name2");

        string[] line = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTblLine(StaffNameText.text);
        for ( int a = 0; a < line.Length; a++)
        {
            string[] list = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[a]);
            // A row with no fields ends parsing; the rows after it are ignored.
            if ( list.Length == 0) break;

            StaffNameData mData = new StaffNameData();
            for ( int b = 0; b < list.Length; b++)
            {
                // A literal <br> in a cell becomes a line break in the shown name.
                list[b] = list[b].Replace("<br>", "\n");
                mData.StrList.Add(list[b]);
            }
            mStaffNameData.Add(mData);
        }
    }

    /// <summary>
    /// Parses trainlist2. Column 0 is the train name, columns 1 and 2 are illustration sprite
    /// names, and every further column is a staff number into mStaffNameData.
    /// </summary>
    void LoadTrainData()
    {
        mOPTrainData.Clear();
        if ( TrainListText == null) TrainListText   = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadTextAsset(OPTbl,"trainlist2");

        string[] line = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTblLine(TrainListText.text);
        string[] list = null;

        // Any exception, such as a row with fewer than three fields or a staff column that is not
        // an integer, stops parsing and logs one error. Rows added before it are kept.
        try
        {
            for ( int a = 0; a < line.Length; a++)
            {
                list = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[a]);
                if ( list.Length == 0)  break;

                OPTrainData mData = new OPTrainData();

                mData.Train             = GetOrg(list[0]);
                mData.Illust_Name       = list[1];
                mData.Illust2_Name      = list[2];

                // Sprites are loaded only for trains in SelTrain; rows for other trains keep their
                // names and staff numbers with an empty Illust list.
                if ( IsOPTrain(mData.Train))
                {
                    mData.Illust.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite(mData.Illust_Name, FilterMode.Bilinear));
                    // A second illustration name of two characters or fewer is treated as no
                    // second illustration.
                    if ( mData.Illust2_Name.Length > 2)
                    {
                        mData.Illust.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite(mData.Illust2_Name, FilterMode.Bilinear));
                    }
                }

                for( int b = 3; b < list.Length; b++)
                {
                    mData.Staff_No.Add(int.Parse(list[b]));
                }
                mOPTrainData.Add(mData);
            }
        }
        catch
        {
            Debug.LogError("Trainlist2 Err!!");
        }
        line = null;
        list = null;
    }

    /// <summary>
    /// For each selected train, makes sure Illust exists, that slot 0 holds the first sprite and
    /// that slot 1 holds the second sprite when one is named. Sprites of trains no longer selected
    /// are left as they are.
    /// </summary>
    void ChkLoadIllust()
    {
        for ( int a = 0; a < mOPTrainData.Count; a++)
        {
            if ( IsOPTrain(mOPTrainData[a].Train))
            {
                if ( mOPTrainData[a].Illust == null)
                {
                    mOPTrainData[a].Illust = new List<Sprite>();
                }
                if ( mOPTrainData[a].Illust.Count < 1)
                {
                    mOPTrainData[a].Illust.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite(mOPTrainData[a].Illust_Name, FilterMode.Bilinear));
                }
                else if ( mOPTrainData[a].Illust[0] == null)
                {
                    mOPTrainData[a].Illust[0] = SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite(mOPTrainData[a].Illust_Name, FilterMode.Bilinear);
                }
                if ( mOPTrainData[a].Illust2_Name.Length > 2 && mOPTrainData[a].Illust.Count < 2)
                {
                    mOPTrainData[a].Illust.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite(mOPTrainData[a].Illust2_Name, FilterMode.Bilinear));
                }
            }
        }
    }


    /// <summary>
    /// Maps a table name to the eOrg value whose name matches exactly, checking values 0 through
    /// 34; an unknown name gives SelectMax.
    /// </summary>
    Define.eOrg GetOrg(string str)
    {
        for( int a = 0; a < 35; a++)
        {
            if ( ((Define.eOrg)a).ToString().CompareTo(str) == 0)
            {
                return (Define.eOrg)a;
            }
        }
        return Define.eOrg.SelectMax;
    }

    bool IsOPTrain( Define.eOrg org)
    {
        for ( int a = 0; a < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; a++)
        {
            if ( SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[a] == org)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Loads the illustration, shadow and staff name of the train at SelTrain[index] into mOPChara;
    /// _OP calls it with indices 0 through 9.
    /// </summary>
    void SetChara(int index)
    {
        mOPChara.op_train_data = SearchTrain(SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[index]);

        // Without a first illustration the character display is left unchanged and only an error
        // is logged.
        if ( mOPChara.op_train_data.Illust == null || mOPChara.op_train_data.Illust.Count <= 0)
        {
            Debug.LogError( SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[index].ToString() + " NoIllust");
            return;
        }
        mOPChara.mIllust.sprite2D   = mOPChara.op_train_data.Illust[0];
        mOPChara.mIllust.MakePixelPerfect();
        mOPChara.mShadow.sprite2D   = mOPChara.op_train_data.Illust[0];
        mOPChara.mShadow.MakePixelPerfect();


        // A second illustration turns on the second figure and its shadow; otherwise they are
        // hidden and their sprites cleared.
        if ( mOPChara.op_train_data.Illust.Count > 1)
        {
            mOPChara.mIllust2.gameObject.SetActive( true);
            mOPChara.mIllust2.sprite2D   = mOPChara.op_train_data.Illust[1];
            mOPChara.mIllust2.MakePixelPerfect();
            mOPChara.mShadow2.sprite2D   = mOPChara.op_train_data.Illust[1];
            mOPChara.mShadow2.MakePixelPerfect();
        }
        else
        {
            mOPChara.mIllust2.gameObject.SetActive( false);
            mOPChara.mIllust2.sprite2D   = null;
            mOPChara.mShadow2.sprite2D   = null;
        }

        // A negative staff number means no name is set for that slot.
        int no = mOPChara.op_train_data.Staff_No[0];
        if ( no >= 0)
        {
            mOPChara.mName.Set( mStaffNameData[no].StrList[0], mStaffNameData[no].StrList[1]);
        }
        if ( mOPChara.op_train_data.Staff_No.Count > 1)
        {
            no = mOPChara.op_train_data.Staff_No[1];
            if ( no >= 0)
            {
                mOPChara.mName2.Set( mStaffNameData[mOPChara.op_train_data.Staff_No[1]].StrList[0], mStaffNameData[mOPChara.op_train_data.Staff_No[1]].StrList[1]);
            }
        }
    }

    /// <summary>
    /// BGMの読み込み
    /// </summary>
    public override void LoadEndBGM( string bgm_name, BGM bgm)
    {
        // Unsubscribes itself so it handles only one load completion; a BGM with any other name is
        // ignored and OPBGM stays unset.
        SingletonMonoBehaviour<cGameMgr>.Instance.LoadBGMComp -= LoadEndBGM;
        if ( bgm_name == "breakehanmer")
        {
            OPBGM  = bgm;
        }
    }

    /// <summary>
    /// Shared by the skip button and Update. Presses are ignored until the game is initialized and
    /// no longer waiting on the opening train; the first accepted press only skips the caution
    /// screen.
    /// </summary>
    void OnSkip()
    {
        if ( SingletonMonoBehaviour<cGameMgr>.Instance.WaitOP || !SingletonMonoBehaviour<cGameMgr>.Instance.IsInit)    return;
        if ( mCaution.IsSkip == false)
        {
            mCaution.OnSkip();
            return;
        }
        // Ignoring presses while a fade runs keeps one press from stacking a second transition on
        // a fade that is already underway.
        if ( mOPFade.IsFade())  return;

        if ( Mode == 1)
        {
            ToLogo();
        }
        else if ( Mode == 2)
        {
            ToMenu();
        }

    }
    /// <summary>
    /// Stops the BGM over 1 s and fades to black; ChkToLogo starts Logo when it sees Mode 11 with
    /// the fade complete.
    /// </summary>
    void ToLogo()
    {
        mPlayer.Stop(1.0f);
        Mode = 11;
        mOPFade.NormFadeIn(1.0f, Color.black);
    }
    /// <summary>
    /// Fades to black with mode 21; the wait loop in Logo calls ChkToMenu, which enters the menu
    /// once the fade completes.
    /// </summary>
    void ToMenu()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.PlayEnterSE();
        Mode = 21;
        mOPFade.NormFadeIn(1.0f, Color.black);
    }
    void Update()
    {
        // From mode 22 on the menu has been entered, so input and logo animation are no longer
        // handled here.
        if (Mode >= 22)  return;
        // Any of these keys, or a pending Enter or Escape from the keyboard control counters,
        // counts as a skip press on the frame it is pressed.
        if ( Input.GetKeyDown(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].SpeedUp) ||
             SingletonMonoBehaviour<cGameMgr>.Instance.mControll.KeyBord_Enter > 0 ||
             Input.GetKeyDown(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].Breake) ||
             SingletonMonoBehaviour<cGameMgr>.Instance.mControll.KeyBord_Escape > 0 ||
             Input.GetKeyDown(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].EBreake) ||
             Input.GetKeyDown(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].LDrift) ||
             Input.GetKeyDown(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].RDrift)
           ) 
        {
            OnSkip();
        }

        if ( mLogo != null) mLogo.LogoUpdate();
    }

    /// <summary>
    /// Red sky look for the timeline and logo: nebula skybox, white fog at 0.01 density, night
    /// scenery hidden and particles running. The timeline restores the normal sky at 83 s, and Logo
    /// applies the red sky again.
    /// </summary>
    void SetRedSky()
    {
        RenderSettings.skybox = RedSkyBoxMat;
        RenderSettings.fogColor = Color.white;
        SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity=0.01f;
        SingletonMonoBehaviour<cGameMgr>.Instance.LongFogDensity=0.01f;
        if ( SingletonMonoBehaviour<cGameMgr>.Instance.mYakei != null) SingletonMonoBehaviour<cGameMgr>.Instance.mYakei.gameObject.SetActive(false);
        OPParticle.Play();
        SingletonMonoBehaviour<cGameMgr>.Instance.mLineWork.Per = 2.5f;
    }

    /// <summary>
    /// Timeline driven by the BGM's playback position. Each WaitTime(t) waits until the music
    /// reaches t seconds, not t seconds after the previous step, so the cue times below are
    /// absolute points in the track.
    /// </summary>
    IEnumerator _OP()
    {
        // On a restart the previous player is cleared and its loop source stopped before the BGM
        // plays again.
        if ( mPlayer != null)
        {
            mPlayer.BGMNo = -1;
            mPlayer.Loop_Player.Stop();
        }
        TrainScript.StartScript();
        yield return null;
        // The loop player of this BGM is what WaitTime and ChkToLogo read for the rest of the
        // opening.
        mPlayer = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayBGM(100, OPBGM, false,100.0f, -1.0f, false);
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        yield return null;
        mCaution.End();
        mCaution.gameObject.SetActive(false);
        mOPChara.Init();
        SetRedSky();

        while ( WaitTime( 0.1f)) yield return null;
        // Skipping to the logo becomes possible only once the music has passed 0.1 s.
        Mode = 1;
        // A zero-length fade out clears the black screen at once.
        mOPFade.NormFadeOut(0.0f);

        // Kiyo enters from -1250 and leaves toward 1250; Jinushi below uses the opposite sides.
        Kiyo.Show( 0.5f, -1250);
        while ( WaitTime( 2.0f)) yield return null; if ( ChkToLogo()) yield break;
        Kiyo.Hide( 0.5f, 1250);
        while ( WaitTime( 2.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        Jinushi.Show( 0.5f, 1250);
        while ( WaitTime( 4.5f)) yield return null; if ( ChkToLogo()) yield break;
        Jinushi.Hide( 0.5f, -1250);
        while ( WaitTime( 5.1f)) yield return null;

        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        while ( WaitTime( 8.1f)) yield return null;

        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        while ( WaitTime( 10.6f)) yield return null;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;

        while ( WaitTime( 12.1f)) yield return null;
        StartCoroutine(mLogo.Show());

        while ( WaitTime( 15.5f)) yield return null; if ( ChkToLogo()) yield break;
        // Each cut uses the same pair: a subtractive light flash with a 0.5 s fade in, then half a
        // second later a 0.5 s fade out with an additive flash as the next image appears.
        mOPCamLight.Show( light_sec, cInter.eInter.eSub);
        mOPFade.FadeIn(0.5f);
        while ( WaitTime( 16.0f)) yield return null; if ( ChkToLogo()) yield break;
        mLogo.Hide();
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        mOPFade.FadeOut(0.5f);
        mOPCamLight.Show( light_sec, cInter.eInter.eAdd);
        SetChara(0);
        // Show lengths match the gap to the next cue: the first character appears at 16.0 s and
        // shows for 5.5 s, ending at 21.5 s when the second one is set.
        StartCoroutine(mOPChara.ShowLR(5.5f));

        while ( WaitTime( 21.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        SetChara(1);
        StartCoroutine(mOPChara.ShowRL(5.0f, 1));

        while ( WaitTime( 26.0f)) yield return null; if ( ChkToLogo()) yield break;
        mOPCamLight.Show( light_sec, cInter.eInter.eSub);
        mOPFade.FadeIn(0.5f);
        while ( WaitTime( 26.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        mOPFade.FadeOut(0.5f);
        mOPCamLight.Show( light_sec, cInter.eInter.eAdd);
        SetChara(2);
        StartCoroutine(mOPChara.ShowRL(5.5f, 1));

        while ( WaitTime( 32.0f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        SetChara(3);
        StartCoroutine(mOPChara.ShowLR(4.5f));

        while ( WaitTime( 36.0f)) yield return null; if ( ChkToLogo()) yield break;
        mOPCamLight.Show( light_sec, cInter.eInter.eSub);
        mOPFade.FadeIn(0.5f);
        while ( WaitTime( 36.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        mOPFade.FadeOut(0.5f);
        mOPCamLight.Show( light_sec, cInter.eInter.eAdd);
        SetChara(4);
        StartCoroutine(mOPChara.ShowRL(5.5f, 1));

        while ( WaitTime( 42.0f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        SetChara(5);
        StartCoroutine(mOPChara.ShowRL(5.0f, 1));

        while ( WaitTime( 46.5f)) yield return null; if ( ChkToLogo()) yield break;
        mOPCamLight.Show( light_sec, cInter.eInter.eSub);
        mOPFade.FadeIn(0.5f);
        while ( WaitTime( 47.0f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        mOPFade.FadeOut(0.5f);
        mOPCamLight.Show( light_sec, cInter.eInter.eAdd);
        SetChara(6);
        StartCoroutine(mOPChara.ShowLR(5.5f));

        while ( WaitTime( 52.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        SetChara(7);
        StartCoroutine(mOPChara.ShowLR(3.5f));

        while ( WaitTime( 55.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        while ( WaitTime( 56.0f)) yield return null;
        SetChara(8);
        StartCoroutine(mOPChara.ShowLR(3.5f));

        while ( WaitTime( 59.0f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        while ( WaitTime( 59.5f)) yield return null;
        SetChara(9);
        StartCoroutine(mOPChara.ShowLR(4.0f));

        while ( WaitTime( 63.5f)) yield return null; if ( ChkToLogo()) yield break;
        mOPCamLight.Show( light_sec, cInter.eInter.eSub);
        mOPFade.FadeIn(0.5f);
        while ( WaitTime( 64.0f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        mOPFade.FadeOut(0.5f);
        mOPCamLight.Show( light_sec, cInter.eInter.eAdd);
        // Three credit groups run back to back, each shown until the next cue: 64.0 s, 69.1 s,
        // 74.5 s, and the theme credits from 80.0 s.
        Staff0Tree.SetActive(true);

        while ( WaitTime( 69.1f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        Staff0Tree.SetActive(false);
        Staff1Tree.SetActive(true);

        while ( WaitTime( 74.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        Staff1Tree.SetActive(false);
        Music0Tree.SetActive(true);

        while ( WaitTime( 80.0f)) yield return null; if ( ChkToLogo()) yield break;
        Music0Tree.SetActive(false);
        OPTeamaTree.SetActive(true);
        // The draw distance widens to 1200 for the closing shots; Logo sets it back to 200.
        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.SetFar(1200);

        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;

        while ( WaitTime( 81.5f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;

        while ( WaitTime( 83.0f)) yield return null; if ( ChkToLogo()) yield break;
        // At 83 s the red sky ends: normal skybox, black fog, default fog settings from SetFog,
        // night scenery shown again and particles stopped.
        RenderSettings.skybox = NormSkyBoxMat;
        RenderSettings.fogColor = Color.black;
        SingletonMonoBehaviour<cGameMgr>.Instance.SetFog();
        if ( SingletonMonoBehaviour<cGameMgr>.Instance.mYakei != null) SingletonMonoBehaviour<cGameMgr>.Instance.mYakei.gameObject.SetActive(true);
        OPParticle.Stop();

        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        while ( WaitTime( 84.0f)) yield return null; if ( ChkToLogo()) yield break;
        while ( WaitTime( 85.5f)) yield return null; if ( ChkToLogo()) yield break;
        OPTeamaTree.SetActive(false);

        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;

        while ( WaitTime( 87.0f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        while ( WaitTime( 90.5f)) yield return null; if ( ChkToLogo()) yield break;
        mOPCamLight.Show( light_sec, cInter.eInter.eSub);
        mOPFade.FadeIn(0.5f);

        while ( WaitTime( 91.0f)) yield return null; if ( ChkToLogo()) yield break;
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;
        mOPFade.FadeOut(0.5f);
        mOPCamLight.Show( light_sec, cInter.eInter.eAdd);

        // Per, set to 2.5 by SetRedSky, is set back to zero as the circle logo appears.
        SingletonMonoBehaviour<cGameMgr>.Instance.mLineWork.Per = 0.0f;
        CircleLogo.gameObject.SetActive(true);
        while ( WaitTime( 96.0f)) yield return null; if ( ChkToLogo()) yield break;
        // A 1.5 s fade to black starts at 96 s and completes before the logo step at 98 s.
        mOPFade.NormFadeIn(1.5f, Color.black);
        while ( WaitTime( 98.0f)) yield return null; if ( ChkToLogo()) yield break;

        yield return StartCoroutine(Logo());
    }

    /// <summary>
    /// Title logo stage, reached at the end of the timeline or from ChkToLogo after a skip. It
    /// rebuilds the red sky and short draw distance, swaps the timeline script for the ending
    /// script, and sets mode 2 so a skip now leads to the menu.
    /// </summary>
    IEnumerator Logo()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.SetFar(200);
        SetRedSky();
        InitObject();
        TrainScript.End();
        TrainEndScript.StartScript();
        yield return null;
        Mode = 2;
        mOPFade.NormFadeOut(1.0f);
        StartCoroutine(mLogo.Show());


        // The logo stays for the title-call length but at least 10 s: a 3.2 s clip waits 10 s, a
        // 12.4 s clip waits 12.4 s.
        float wait_time = 10.0f;

        if ( SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCallVo != null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCallVo);
            wait_time = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TitleCallVo.length;
        }

        if ( wait_time < 10.0f)     wait_time = 10.0f;

        // Waits use real time since startup, so they run the same regardless of Time.timeScale.
        float r = Time.realtimeSinceStartup;
        while ( Time.realtimeSinceStartup - r < wait_time)
        {
            // Ends the wait early once ChkToMenu reports that the menu transition has happened or
            // the logo has already timed out.
            if ( ChkToMenu())   yield break;
            yield return null;
        }
        // With no skip, the logo times out: fade to black over 1.5 s, wait 2 s, then restart the
        // loop and clear the fade at once.
        Mode = 3;
        mOPFade.NormFadeIn(1.5f, Color.black);
        r = Time.realtimeSinceStartup;
        while ( Time.realtimeSinceStartup - r < 2.0f)
        {
            yield return null;
        }
        ReStart();
        mOPFade.NormFadeOut(0.0f);
    }
    /// <summary>
    /// Returns false as soon as the BGM's loop player stops, so all remaining timeline waits pass
    /// through. While a skip to the logo is underway it keeps returning true until the music stops;
    /// the ChkToLogo that follows each wait then ends _OP.
    /// </summary>
    bool WaitTime(float t)
    {
        if ( mPlayer.Loop_Player.isPlaying == false)    return false;

        if ( ChkToLogo())   return true;

        return ( mPlayer.Loop_Player.time < t);
    }

    /// <summary>
    /// True once the logo has been reached or started by a skip. In mode 11 it waits for the black
    /// fade to finish, then moves to mode 12 and starts Logo exactly once.
    /// </summary>
    bool ChkToLogo()
    {
        if ( Mode == 12 || Mode == 2)   return true;

        if ( Mode == 11)
        {
            if ( mOPFade.IsFadeComp())
            {
                Mode = 12;
                mOPChara.ToHide();
                StartCoroutine(Logo());
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True once the menu has been entered or the logo has timed out. In mode 21 it waits for the
    /// fade to finish, then moves to mode 22 and calls Menu exactly once.
    /// </summary>
    bool ChkToMenu()
    {
        if ( Mode == 22 || Mode == 3) return true;
        if ( Mode == 21)
        {
            if ( mOPFade.IsFadeComp())
            {
                Mode = 22;
                Menu();
                return true;
            }
        }
        return false;
    }

    void Menu()
    {
        // The script camera is released before switching to the menu.
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.EndScriptCam();
        SingletonMonoBehaviour<cGameMgr>.Instance.toMenu();
    }
    /// <summary>
    /// Releases what the opening owns: the BGM, the caution voice, the camera light and particle
    /// objects, every train data entry, and the op and op2 bundles from both MaterialMgr and the
    /// Loader.
    /// </summary>
    public void Remove()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM(OPBGM);
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveAudioClip( CautionVo);
        if ( mOPCamLight != null)
        {
            DestroyImmediate(mOPCamLight.gameObject);
        }
        DestroyImmediate(OPParticle.gameObject);
        for ( int a = 0; a < mOPTrainData.Count; a++)
        {
            mOPTrainData[a].Remove();
            mOPTrainData[a] = null;
        }
        mOPTrainData.Clear();
        SingletonMonoBehaviour<MaterialMgr>.Instance.RemoveAssetBundle("op");
        SingletonMonoBehaviour<cGameMgr>.Instance.Loader.UnloadAssetBundle("op");
        SingletonMonoBehaviour<MaterialMgr>.Instance.RemoveAssetBundle("op2");
        SingletonMonoBehaviour<cGameMgr>.Instance.Loader.UnloadAssetBundle("op2");
    }
}
