/*
 * Runs the menu scene. Create is a coroutine that waits for the global cGameMgr to finish
 * initializing. It then builds the mode icons, book and train selectors, option window, museum
 * base and LED render texture, advancing the loading bar as it goes, and sets IsInit last. Once
 * IsInit is set, Update sends pad and keyboard input to SelProc or MusiumSelProc, whose handlers
 * forward it to the mode selector or option window; the ChkPad latch makes a held input act only
 * once. A choice flows from SelectMode through toTrainSelect or NoTrainSelect to SelectTrain, and
 * ends in ToBtl or ToMusium, whose flags stop Update and block a second press. Menu BGM loads
 * asynchronously through the LoadBGMComp event, and Remove releases what Create built.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Overrides ClassBase.LoadEndBGM and uses StartCoroutine together with Unity's Awake, Update and
/// LateUpdate messages, so it runs as a component in the menu scene.
/// </summary>
public class MenuSceneMgr : ClassBase
{
    /// <summary>
    /// Each Button attribute pairs a method name with a label: this one names SearchRecord, the
    /// next names read_record, and the one on _move_start_cam names MoveStartCam.
    /// </summary>
    [Button("SearchRecord", "レコード検索")]
    public int _search_rec;
    [Button("read_record", "レコード読み込み")]
    public int _read_rec;
    /// <summary>
    /// SearchRecord fills this list with the paths of every .rec file it finds; RecName is the file
    /// name that read_record passes to LoadRecord.
    /// </summary>
    public List<string> RecordList = new List<string>();
    public string RecName;
    [Button("MoveStartCam", "移動開始")]
    public int _move_start_cam;
    public GameObject CamTree;
    public GameObject MusiumCamTree;
    public MsgWnd_Over mMsgWndOver;
    public Transform StageRot;
    public float StageRotSpeed = 10.0f;
    public GameObject[] MdlTree;
    public UIPanel mUIPanel;
    public TrainSelect mTrainSelect;
    public RenderTexture LEDTex;
    public MenuModeSelect mMenuMode;
    public BookSelect mBookSelect;
    public MenuLED mLED;
    public Camera LEDCam;
    public GameObject ErrMsgTree;
    public YNWnd ErrMsgWnd;

    /// <summary>
    /// Latch for keyboard and pad input. Every On* handler clears it, and Update sets it back only
    /// once all pad axes and keyboard values read zero, so holding a direction moves the selection
    /// one step, not one step per frame.
    /// </summary>
    private bool ChkPad = true;
    public FlashObject[] FlashList;
    public bool IsInit = false;
    public bool IsEnd = false;
    public PlayMsg mPlayMsg;
    public YNWnd IsEndWnd;
    public OptionWnd mOptionWnd;
    public UI_OverBtn LeftBtn;
    public UI_OverBtn RightBtn;
    public UI_Button DragBtn;
    public UI_OverBtn ChangeBGMBtn;
    public ModeSel2DIcon ModeSelIconPrefab;
    public List<ModeSel2DIcon> mModeSelList = new List<ModeSel2DIcon>();
    public List<Sprite> MenuMode2DSprite = new List<Sprite>();
    public UIGrid ModeSelGrid;

    /// <summary>
    /// Create sets this to -1. SelectMode sets it to 0 to 4, which its branches treat as story,
    /// line, gallery, option and quit.
    /// </summary>
    public int SelectedMode;
    public Define.eStory SelectedStory;
    public bool IsStoryComp;
    /// <summary>
    /// ChangeShowUI toggles this between 0 and 1.
    /// </summary>
    int MuseumShow;
    public bool MusiumMode;
    public MusiumCamera mMusiumCamera;
    public MuseamBase mMuseamBase;


    public SimpleSpectrum mSimpleSpectrum;
    public BGMPlayer MenuBGMPlayer;
    /// <summary>
    /// load_wait_bgm is the BGM request that LoadBGMAsync or LoadEndBGM last recorded. old_load_bgm
    /// is the reference that load_wait_bgm held when LoadBGMAsync last started, and LoadFiald
    /// assigns it back.
    /// </summary>
    public AsyncBGM load_wait_bgm;
    public AsyncBGM old_load_bgm;
    public BGMPlayer AsyncPlayer;
    public string menu_bgm_name = "midnight_shuffle";

    /// <summary>
    /// バナー切り替え用情報を保持
    /// </summary>
    public List<BunnerTbl> BunnerTblList = new List<BunnerTbl>();
    /// <summary>
    /// CreateMenuBGMList fills this with the entries of mMusicList whose MusicType is Menu; Create
    /// indexes it with MenuBGMIndex.
    /// </summary>
    public List<MusicTbl> MenuTbl = new List<MusicTbl>();


    /// <summary>
    /// レコード検索
    /// </summary>
    public void SearchRecord()
    {
        // Clearing first keeps repeated searches from piling up duplicate paths.
        RecordList.Clear();
        // Matches *.rec in the Record folder under the app path and in all its subfolders;
        // GetFiles returns each match as a path with that folder prefix.
        string[] files = System.IO.Directory.GetFiles(cGameMgr.Instance.GetAppPath() + "/Record/", "*.rec", System.IO.SearchOption.AllDirectories);
        if (files != null)
        {
            RecordList.AddRange(files);
        }
    }
    /// <summary>
    /// レコード読み込み
    /// </summary>
    void read_record()
    {
        // LoadRecord fills these through ref; they are logged only when it returns true.
        float time = -1;
        int min = -1;
        float sec = -1;
        int type = -1;        
        string filename = RecName;
        if (cGameMgr.Instance.LoadRecord(filename, ref time, ref min, ref sec, ref type))
        {
            Debug.Log("train:" + type + " min:" + min + " sec:" + sec);
        }
        else
        {
            Debug.LogError(filename + " Err!!");            
        }
    }
    public void ShowErrMsg(string msg)
    {
        ErrMsgTree.SetActive(true);
        // The same close callback is passed for both answers, so either button hides ErrMsgTree.
        ErrMsgWnd.Show(msg, ErrWndClose, ErrWndClose);
    }

    /// <summary>
    /// The default -1 is passed to SetWndFormat unchanged.
    /// </summary>
    public void SetErrMsgFormat(int mode = -1)
    {
        ErrMsgWnd.SetWndFormat(mode);
    }

    void ErrWndClose()
    {
        ErrMsgTree.SetActive(false);
    }



    /// <summary>
    /// Each menu build opens a fixed set of trains in the save data, and opens KB1300 only when
    /// IsKB is true. It then marks some trains as used, depending on the IsAudioCD results and on
    /// story progress, and finally computes IsStoryComp.
    /// </summary>
    void ChkStoryComp()
    {
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.MIZ1000);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.T50000);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.DRC);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.T200);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.JR2000);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.KQ21XX);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.KQ2199);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.JR223);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.H7001);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.Yuri);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.Mu2000);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.Rapit);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.K8000);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.H8008);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.Arban21000R);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.K800);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.K80);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.AE86);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.Deki);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.H2300);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.H2800);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.H9000);
        cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.Pano);
        if (cGameMgr.Instance.IsKB == true)
        {
            cGameMgr.Instance.mSaveData.OpenTrain(Define.eOrg.KB1300);
        }

        // When IsAudioCD returns true for the given argument, these trains are marked used; both
        // checks can mark H7001.
        if (cGameMgr.Instance.IsAudioCD(55))
        {
            cGameMgr.Instance.mSaveData.UseTrain(Define.eOrg.JR2000);
            cGameMgr.Instance.mSaveData.UseTrain(Define.eOrg.H7001);
            cGameMgr.Instance.mSaveData.UseTrain(Define.eOrg.Pano);
        }
        if (cGameMgr.Instance.IsAudioCD(52))
        {
            cGameMgr.Instance.mSaveData.UseTrain(Define.eOrg.H7001);
        }

        // IsStoryComp stays false unless eTQ8500Last is cleared and train indexes 0 to 9 all
        // report IsUseTrain.
        IsStoryComp = false;
        if (cGameMgr.Instance.mSaveData.IsClearStory(Define.eStory.eTQ8500Last) == true)
        {
            int Cnt = 0;
            // Counts used trains from index 0 and stops at the first unused one. With indexes 0 to
            // 6 used and 7 unused, Cnt ends at 7 and IsStoryComp is false, even if indexes 8 and 9
            // are used.
            for (int Loop = 0; Loop < 10; Loop++)
            {
                if (cGameMgr.Instance.mSaveData.IsUseTrain(Loop) == false)
                {
                    break;
                }
                Cnt++;
            }
            IsStoryComp = (Cnt >= 10);
        }
        if (IsStoryComp == true)
        {
            cGameMgr.Instance.mSaveData.UseTrain(Define.eOrg.MIZ1000);
        }
        // Yuri is marked used on every call, whatever the story state.
        cGameMgr.Instance.mSaveData.UseTrain(Define.eOrg.Yuri);
        if (cGameMgr.Instance.IsKB == true)
        {
            cGameMgr.Instance.mSaveData.UseTrain(Define.eOrg.KB1300);
        }
    }

    /// <summary>
    /// Alternates on each call: with MuseumShow at 0 the object is shown and the counter becomes 1,
    /// and the next call hides it and wraps the counter back to 0.
    /// </summary>
    public void ChangeShowUI()
    {
        if (MuseumShow == 0)
        {
            mMuseamBase.ShintetsuObj.SetActive(true);
        }
        else
        {
            mMuseamBase.ShintetsuObj.SetActive(false);
        }
        MuseumShow++;
        if (MuseumShow > 1)
        {
            MuseumShow = 0;
        }
    }
    /// <summary>
    /// Starts the switch to the museum by hiding the prompts and menu models and asking the museum
    /// camera to build. MusiumMode is not set here but in MusiumCreateComp.
    /// </summary>
    public void CreateMusium()
    {
        if (mMuseamBase != null)
        {
            mMuseamBase.ToMuseum();
        }

        mPlayMsg.AllHide(true);
        mMusiumCamera.CreateMusium();

        for (int Loop = 0; Loop < MdlTree.Length; Loop++)
        {
            MdlTree[Loop].gameObject.SetActive(false);
        }
        // Paired with RemoveTarbine in Remove.
        cGameMgr.Instance.SoundMgr.LoadTarbine();
    }

    public void MusiumCreateComp()
    {
        // With MusiumMode true, Update uses MusiumSelProc and LateUpdate drives
        // mMusiumCamera.MusiumUpdate instead of rotating StageRot.
        MusiumMode = true;
        if (mPlayMsg != null)
        {
            mPlayMsg.gameObject.SetActive(false);
        }
        // ToMusium set this flag to stop Update; clearing it lets input run again inside the
        // museum.
        IstoMusium = false;
        mOptionWnd.mMusiumWnd.Show();
        // Passes the body color at index 0, that of the first selected train.
        mMusiumCamera.MusiumCreateComp(mTrainSelect.BodyColor[0]);
        mMuseamBase.MusiumCreateComp();
    }
    /// <summary>
    /// Undoes CreateMusium: it restores the train-select prompts, hides the museum window, puts the
    /// main camera back under CamTree, shows every MdlTree model and hides mYakei.
    /// </summary>
    public void EndMusium()
    {
        TrainSelMsg();
        MusiumMode = false;
        if (mMuseamBase != null)
        {
            mMuseamBase.RetMenu();
        }
        if (mPlayMsg != null)
        {
            mPlayMsg.gameObject.SetActive(true);
            mPlayMsg.ShowMuseumMode();
        }
        mOptionWnd.mMusiumWnd.Hide();
        if (cGameMgr.Instance.mMsgWnd != null)
        {
            cGameMgr.Instance.mMsgWnd.SetMenuMode();
        }
        // The same InitTransform call Create makes, which returns the main camera to the menu
        // camera tree.
        cGameMgr.Instance.InitTransform(CamTree.transform, cGameMgr.Instance.mSceneMgr.mMainCamera.transform);
        for (int Loop = 0; Loop < MdlTree.Length; Loop++)
        {
            MdlTree[Loop].gameObject.SetActive(true);
        }

        if (cGameMgr.Instance.mYakei != null)
        {
            cGameMgr.Instance.mYakei.gameObject.SetActive(false);
        }
    }

    public void MoveStartCam()
    {
        mOptionWnd.mMusiumWnd.Hide();
        // Puts the museum camera at local z 900 before the move starts; MoveEnd shows again the
        // museum window that was hidden just above.
        cGameMgr.Instance.SetLocalPos(mMusiumCamera.transform, new Vector3(0, 0, 900));
        mMusiumCamera.MoveStartCam(MoveEnd);
    }
    public void MoveEnd()
    {
        mOptionWnd.mMusiumWnd.Show();
    }

    /// <summary>
    /// Loads the icon prefab when none is set and clones it ChkCnt + 1 times, each with sprite
    /// "menu_" plus its index from the menu_ui bundle. It keeps the sprites in MenuMode2DSprite so
    /// Remove can destroy them, and it waits a frame whenever more than 0.016 s have passed since
    /// fTime.
    /// </summary>
    IEnumerator CreateModeSelIcon()
    {
        cGameMgr.Instance.mLoadingBar.Set(2.5f, 0.1f);
        AssetBundle menu_ab = cGameMgr.Instance.Loader.GetAssetBundle("menu_ui");
        float fTime = Time.realtimeSinceStartup;
        if (ModeSelIconPrefab == null)
        {
            ModeSelIconPrefab = cGameMgr.Instance.CreateObject("Prefab/ModeSel2DIcon").GetComponent<ModeSel2DIcon>();
            cGameMgr.Instance.InitTransform(ModeSelGrid.transform, ModeSelIconPrefab.transform);
        }
        // The template is hidden so that only its clones show in the grid.
        ModeSelIconPrefab.gameObject.SetActive(false);
        int ChkCnt = 4;
        if (Time.realtimeSinceStartup - fTime > 0.016f)
        {
            yield return null;
            fTime = Time.realtimeSinceStartup;
        }
        // The bound is inclusive, so with ChkCnt 4 the loop makes five icons, menu_0 to menu_4.
        for (int Loop = 0; Loop <= ChkCnt; Loop++)
        {
            ModeSel2DIcon add = cGameMgr.Instance.MgrInstantiate<ModeSel2DIcon>(ModeSelIconPrefab);
            cGameMgr.Instance.InitTransform(ModeSelGrid.transform, add.transform);
            Sprite set_sprite = cGameMgr.Instance.Loader.LoadSprite(menu_ab, "menu_" + Loop, FilterMode.Bilinear, Define.PIVOT_CENTER);
            MenuMode2DSprite.Add(set_sprite);
            add.IconSprite.sprite2D = set_sprite;
            add.IconSprite.MakePixelPerfect();
            add.gameObject.SetActive(true);
            mModeSelList.Add(add);
        }

        // ChangeLanguage labels mModeSelList entries, so it has to run after the icons are added.
        ChangeLanguage();
        ModeSelGrid.Reposition();
        if (Time.realtimeSinceStartup - fTime > 0.016f)
        {
            yield return null;
            fTime = Time.realtimeSinceStartup;
        }
    }
    /// <summary>
    /// 言語変更
    /// </summary>
    public void ChangeLanguage()
    {
        // The end window's three buttons take group 2 entries 6, 7 and 43; below, mode icon i
        // takes group 2 entry i.
        IsEndWnd.ChangeBtnText(cGameMgr.Instance.SearchSysMsgString(2, 6), cGameMgr.Instance.SearchSysMsgString(2, 7), cGameMgr.Instance.SearchSysMsgString(2, 43));
        for (int i = 0; i < mModeSelList.Count; i++)
        {
            mModeSelList[i].Label.text = cGameMgr.Instance.SearchSysMsgString(2, i);
        }
        ChangeLanguageLED();
        mPlayMsg.ChangeLanguage();
    }


    void Awake()
    {
        // Only the release of the left and right buttons acts (see OnLeftBtn); dragging and the
        // BGM button have their own handlers.
        LeftBtn.PressEvent = OnLeftBtn;
        RightBtn.PressEvent = OnRightBtn;
        DragBtn.DragEvent = OnCenterDrag;
        DragBtn.ClickEvent = OnCenterPress;
        ChangeBGMBtn.HoverChkPressEvent = OnChangeBGM;
        ErrMsgTree.SetActive(false);
    }
    public void Remove()
    {
        // Detaches the LED camera's target before DestroyTex frees LEDTex, so the camera no longer
        // points at a freed texture.
        LEDCam.targetTexture = null;
        if (load_wait_bgm != null)
        {
            load_wait_bgm = null;
        }
        if (old_load_bgm != null)
        {
            old_load_bgm = null;
        }

        // Frees what Create built: the play messages, mode sprites, LED texture, each selector,
        // the option window and the museum base.
        mPlayMsg.Remove();
        cGameMgr.Instance.DestroySprite(MenuMode2DSprite);
        cGameMgr.Instance.DestroyTex(LEDTex);
        mTrainSelect.Remove();
        mBookSelect.Remove();
        mMenuMode.Remove();
        mOptionWnd.Remove();
        mMuseamBase.Remove();
        // Unhooks the overlay from the shared message window before the overlay object is
        // destroyed.
        cGameMgr.Instance.mMsgWnd.SetOver(null);
        if (mMsgWndOver != null)
        {
            DestroyImmediate(mMsgWndOver.gameObject);
        }
        cGameMgr.Instance.SoundMgr.RemoveTarbine();
        // Matches the AddAssetBundle call in Create.
        MaterialMgr.Instance.RemoveAssetBundle("museum_data");
    }

    public IEnumerator Create()
    {
        // Clearing these flags keeps Update idle until IsInit is set again at the end of Create.
        IsInit = false;
        IstoBtl = false;
        IsEnd = false;
        IstoMusium = false;
        // Waits each frame until the singleton exists and reports IsInit, since almost every later
        // step uses it.
        while (cGameMgr.Instance == null)
        {
            yield return null;
        }
        while (cGameMgr.Instance.IsInit == false)
        {
            yield return null;
        }
        cGameMgr.Instance.mComicMgr.HideBG();
        // The overlay is created only once and is then reused by later builds, which only hook it
        // to mMsgWnd again.
        if (mMsgWndOver == null)
        {
            mMsgWndOver = cGameMgr.Instance.CreateObject("Prefab/MsgWnd_Over", cGameMgr.Instance.SceneUITree.transform).GetComponent<MsgWnd_Over>();
            mMsgWndOver.gameObject.SetActive(false);
        }
        cGameMgr.Instance.mMsgWnd.SetOver(mMsgWndOver);

        cGameMgr.Instance.Stop3D(false);
        cGameMgr.Instance.mLineWork.Hide();
        MaterialMgr.Instance.AddAssetBundle("museum_data");
        mPlayMsg.AllHide(true);
        IsEndWnd.Hide();
        // Updates the unlock and used state in the save data before any selector is built.
        ChkStoryComp();
        mPlayMsg.VerLabel.text = "Ver1.28.1-" + cGameMgr.Instance.DataVer;
        // With mods in use, mod_ver is added after DataVer in the version label.
        if (cGameMgr.Instance.IsUseMod == true)
        {
            mPlayMsg.VerLabel.text += cGameMgr.Instance.mod_ver;
        }

        float fTime = Time.realtimeSinceStartup;
        cGameMgr.Instance.mLoadingBar.Set(0.1f, 0.1f);
        // MenuTbl has to be filled before it is indexed. Because CreateMenuBGMList returns at once
        // when the list is not empty, a second Create keeps the first list. MenuBGMIndex has to be
        // within MenuTbl's range.
        CreateMenuBGMList();
        menu_bgm_name = MenuTbl[cGameMgr.Instance.MenuBGMIndex].FileName;
        LoadStartBGM(menu_bgm_name);
        // Spreads loading over frames: it waits one frame when at least 0.016 s have passed since
        // fTime, then restarts the timer.
        if (Time.realtimeSinceStartup - fTime >= 0.016f)
        {
            yield return null;
            fTime = Time.realtimeSinceStartup;
        }
        // Registers this manager with the global manager before the sub-objects are built.
        cGameMgr.Instance.mMenuSceneMgr = this;
        cGameMgr.Instance.InitTransform(CamTree.transform, cGameMgr.Instance.mSceneMgr.mMainCamera.transform);
        cGameMgr.Instance.mLoadingBar.Set(0.2f, 0.1f);

        // A 256 by 512 ARGB32 texture with depth argument 0; LEDCam draws its color and depth into
        // it.
        LEDTex = cGameMgr.Instance.CreateRenderTex(256, 512, 0, RenderTextureFormat.ARGB32);
        LEDTex.Create();
        LEDCam.SetTargetBuffers(LEDTex.colorBuffer, LEDTex.depthBuffer);

        // Each yield of StartCoroutine waits for that sub-build to finish, so the mode icons exist
        // before the LED text and the prompts are set.
        yield return StartCoroutine(mMenuMode.CreateIcon());
        InitLEDMsg();
        mMenuMode.StartMode();
        ModeSelMsg();
        cGameMgr.Instance.mLoadingBar.Set(0.3f, 0.1f);
        int LoopCnt = 7;
        yield return StartCoroutine(mBookSelect.CreateIcon(LoopCnt));

        cGameMgr.Instance.mLoadingBar.Set(0.4f, 0.1f);
        mOptionWnd.Create();
        mOptionWnd.Hide();

        yield return StartCoroutine(mTrainSelect.CreateTrainSelect());
        // Each flash object is registered twice, through both AddFlashObject and AddFlashCanvas.
        // train_flash is read only after CreateTrainSelect has finished.
        for (int Loop = 0; Loop < FlashList.Length; Loop++)
        {
            cGameMgr.Instance.AddFlashObject(FlashList[Loop]);
            cGameMgr.Instance.AddFlashCanvas(FlashList[Loop]);
        }
        for (int Loop = 0; Loop < mTrainSelect.train_flash.Count; Loop++)
        {
            cGameMgr.Instance.AddFlashObject(mTrainSelect.train_flash[Loop]);
            cGameMgr.Instance.AddFlashCanvas(mTrainSelect.train_flash[Loop]);
        }
        yield return StartCoroutine(mMuseamBase.Create());
        mPlayMsg.Create();
        ChangeLanguage();
        cGameMgr.Instance.mLoadingBar.Set(1.0f, 0.1f);
        cGameMgr.Instance.mLoadingBar.SetSub(1.0f, 0.1f);
        if (cGameMgr.Instance.mComicMgr != null)
        {
            cGameMgr.Instance.mComicMgr.mPanel.gameObject.SetActive(true);
        }
        // Sets the state to no selection: -1 is outside the 0 to 4 modes, and eStoryMax stands for
        // no story.
        SelectedMode = -1;
        SelectedStory = Define.eStory.eStoryMax;
        // Waits one frame before the fade-in and before the loading UI is hidden.
        yield return null;
        FadeIn(1.0f, false);
        cGameMgr.Instance.mLoadingBar.Hide();
        cGameMgr.Instance.mFade.HideLoading();
        // Set last, so Update starts taking input only once everything above is built.
        IsInit = true;
    }

    /// <summary>
    /// Parses the "bn_tbl" table row by row into BunnerTbl entries of pkg, bn and a string index.
    /// It stops at the first row that ReadTbl returns as null or that has at most one field, so
    /// later rows are ignored.
    /// </summary>
    void LoadBunnerTbl()
    {
        string bn_data = cGameMgr.Instance.Loader.LoadString("tbl", "bn_tbl");
        List<string> split_data = cGameMgr.Instance.GetTbl(bn_data);
        for (int Loop = 0; Loop < split_data.Count; Loop++)
        {
            string[] read_str = cGameMgr.Instance.ReadTbl(split_data[Loop]);
            if (read_str == null)
            {
                break;
            }
            if (read_str.Length <= 1)
            {
                break;
            }
            BunnerTbl add = new BunnerTbl();
            add.pkg = read_str[0];
            add.bn = read_str[1];
            // int.Parse throws when the third field is not an integer; a row "a,b,3" would give
            // str_index 3.
            add.str_index = int.Parse(read_str[2]);
            BunnerTblList.Add(add);
        }
        split_data = null;
        bn_data = null;
    }
    void CreateMenuBGMList()
    {
        // The list is built only once; later calls leave it unchanged.
        if (MenuTbl.Count > 0)
        {
            return;
        }
        for (int Loop = 0; Loop < cGameMgr.Instance.mMusicList.Count; Loop++)
        {
            if (cGameMgr.Instance.mMusicList[Loop].MusicType == Define.MusicType.Menu)
            {
                MenuTbl.Add(cGameMgr.Instance.mMusicList[Loop]);
            }
        }
    }

    public override void LoadEndBGM(string bgm_name, BGM bgm)
    {
        // Unsubscribes itself first, so each subscription handles exactly one load event.
        cGameMgr.Instance.LoadBGMComp -= LoadEndBGM;
        if (load_wait_bgm == null)
        {
            load_wait_bgm = new AsyncBGM();
        }
        // Records the menu index offset by 5000: with MenuBGMIndex 2 the stored index is 5002.
        load_wait_bgm.index = 5000 + cGameMgr.Instance.MenuBGMIndex;
        load_wait_bgm.file_name = bgm.Title;
        mOptionWnd.AsyncLoadBGMCB(bgm);
    }

    System.Action<BGM> SyncLoadBGM;
    public void LoadBGMAsync(int index, string file_name, System.Action<BGM> cb)
    {
        cGameMgr.Instance.mFade.ShowLoading();
        // Saves the current request reference before load_wait_bgm is changed below; when
        // load_wait_bgm is already set, that same object gets the new index and name.
        old_load_bgm = load_wait_bgm;
        SyncLoadBGM = cb;
        if (load_wait_bgm == null)
        {
            load_wait_bgm = new AsyncBGM();
        }
        load_wait_bgm.index = index;
        load_wait_bgm.file_name = file_name;
        // Subscribes before the load starts, so the completion event cannot be missed;
        // AsyncLoadEndBGM unsubscribes itself.
        cGameMgr.Instance.LoadBGMComp += AsyncLoadEndBGM;
        cGameMgr.Instance.LoadStartAsyncBGM(file_name);
    }
    /// <summary>
    /// Accepts a finished load only if a request is waiting, the loaded name matches
    /// load_wait_bgm.file_name and both bgm and its loop are non-null. Any failed check calls
    /// LoadFiald; on success the callback stored by LoadBGMAsync gets the BGM.
    /// </summary>
    void AsyncLoadEndBGM(string bgm_name, BGM bgm)
    {
        // Hides the loading UI and unsubscribes before any check runs, so the failure paths leave
        // no spinner or subscription behind.
        cGameMgr.Instance.mLoadingBar.Hide();
        cGameMgr.Instance.mFade.HideLoading();
        cGameMgr.Instance.LoadBGMComp -= AsyncLoadEndBGM;
        if (load_wait_bgm == null)
        {
            Debug.LogError("No Wait!!");            
            LoadFiald();
            return;
        }
        
        if (load_wait_bgm.file_name.CompareTo(bgm_name) != 0)
        {
            Debug.LogError("Not BGM " + bgm_name);
            LoadFiald();
            return;
        }
        if (bgm == null ||bgm.loop == null)
        {
            Debug.LogError("No BGM " + bgm_name);
            LoadFiald();
            return;
        }
        SyncLoadBGM(bgm);
    }
    void LoadFiald()
    {
        // Puts back the reference saved in LoadBGMAsync and shows menu message 204.
        load_wait_bgm = old_load_bgm;
        cGameMgr.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 204);
    }
    public void MenuBGMVol(float vol)
    {
        // Both volume methods do nothing until MenuBGMPlayer is assigned; ResetMenuBGMVol sets the
        // volume back to 1.0 with the same second argument.
        if (MenuBGMPlayer != null)
        {
            MenuBGMPlayer.Vol(vol, 0.5f);
        }
    }
    public void ResetMenuBGMVol()
    {
        if (MenuBGMPlayer != null)
        {
            MenuBGMPlayer.Vol(1.0f, 0.5f);
        }
    }


    void Update()
    {
        if (cGameMgr.Instance.IsInit == false)
        {
            return;
        }
        // No input is handled before both managers are ready, after quitting, or while a move to
        // battle or the museum is pending.
        if (IsInit == false || IsEnd == true || IstoBtl == true || IstoMusium == true)
        {
            return;
        }
        if (MusiumMode == true)
        {
            MusiumSelProc();
        }
        else
        {
            SelProc();
        }
        // Sets the latch again only when every pad axis and all four keyboard values are zero,
        // which is what makes a held input act once.
        if (ChkPad == false)
        {
            if (cGameMgr.Instance.mControll.mPadAxis[0].Digital.x == 0 &&
                cGameMgr.Instance.mControll.mPadAxis[0].Left.x == 0 &&
                cGameMgr.Instance.mControll.mPadAxis[0].Right.x == 0 &&
                cGameMgr.Instance.mControll.mPadAxis[0].Digital.y == 0 &&
                cGameMgr.Instance.mControll.mPadAxis[0].Left.y == 0 &&
                cGameMgr.Instance.mControll.mPadAxis[0].Right.y == 0 &&
                cGameMgr.Instance.mControll.KeyBordX == 0 &&
                cGameMgr.Instance.mControll.KeyBordY == 0 &&
                cGameMgr.Instance.mControll.KeyBord_Escape == 0 &&
                cGameMgr.Instance.mControll.KeyBord_Enter == 0)
            {
                ChkPad = true;
            }
        }
    }

    void LateUpdate()
    {
        if (MusiumMode == true)
        {
            mMusiumCamera.MusiumUpdate();
        }
        else
        {
            // Rotates the stage around Y by StageRotSpeed times MgrUpdate degrees each frame; with
            // the default speed 10 and MgrUpdate 0.5 that is 5 degrees.
            StageRot.Rotate(0.0f, StageRotSpeed * cGameMgr.Instance.MgrUpdate, 0.0f);
        }
        // Counts down by DeltaTime only while positive, so it stops at or just below zero.
        if (option_sound_wait > 0.0f)
        {
            option_sound_wait -= cGameMgr.Instance.DeltaTime;
        }
    }
    void SelProc()
    {
        // Left wins over right, right over down and down over up, so at most one direction acts
        // per frame. Pad y greater than 0 and keyboard Y less than 0 both mean down.
        if (ChkPad == false)
        {
            return;
        }
        if (cGameMgr.Instance.mControll.mPadAxis[0].Digital.x < 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Left.x < 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Right.x < 0 ||
            cGameMgr.Instance.mControll.KeyBordX < 0)
        {
            OnLeft();
        }
        else if (cGameMgr.Instance.mControll.mPadAxis[0].Digital.x > 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Left.x > 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Right.x > 0 ||
            cGameMgr.Instance.mControll.KeyBordX > 0)
        {
            OnRight();
        }
        else if (cGameMgr.Instance.mControll.mPadAxis[0].Digital.y > 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Left.y > 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Right.y > 0 ||
            cGameMgr.Instance.mControll.KeyBordY < 0)
        {
            OnDown();
        }
        else if (cGameMgr.Instance.mControll.mPadAxis[0].Digital.y < 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Left.y < 0 ||
            cGameMgr.Instance.mControll.mPadAxis[0].Right.y < 0 ||
            cGameMgr.Instance.mControll.KeyBordY > 0)
        {
            OnUp();
        }

        // The button checks do not look at ChkPad again, so a direction and a button can both act
        // in the same frame. Enter wins over return, and EBreake, LDrift and RDrift map to OnBtn
        // 2, 3 and 4.
        if (Input.GetKeyDown(cGameMgr.Instance.mKeyData[0].SpeedUp) ||
            cGameMgr.Instance.mControll.KeyBord_Enter > 0)
        {
            OnEnter();
        }
        else if (Input.GetKeyDown(cGameMgr.Instance.mKeyData[0].Breake) ||
            cGameMgr.Instance.mControll.KeyBord_Escape > 0)
        {
            OnReturn();
        }
        else if (Input.GetKeyDown(cGameMgr.Instance.mKeyData[0].EBreake))
        {
            OnBtn(2);
        }
        else if (Input.GetKeyDown(cGameMgr.Instance.mKeyData[0].LDrift))
        {
            OnBtn(3);
        }
        else if (Input.GetKeyDown(cGameMgr.Instance.mKeyData[0].RDrift))
        {
            OnBtn(4);
        }
    }
    void MusiumSelProc()
    {
        if (ChkPad == false)
        {
            return;
        }
        // In the museum only return or Escape is handled; it goes to OnReturn, which leaves the
        // museum.
        if (Input.GetKeyDown(cGameMgr.Instance.mKeyData[0].Breake) ||
            cGameMgr.Instance.mControll.KeyBord_Escape > 0)
        {
            OnReturn();
        }
    }

    public void SelectMode(int mode)
    {
        if (IsEnd == true)
        {
            return;
        }
        // Mode 0 and mode 1 both open the book selector, mode 2 opens the train selector, mode 3
        // opens the options after a 0.1 s UI block, and mode 4 sets IsEnd and ends the game.
        SelectedMode = mode;
        if (SelectedMode == 0)
        {    //ストーリー
            mMenuMode.SetChild(mBookSelect);
            StorySelMsg();
            mBookSelect.ShowBook();
            cGameMgr.Instance.PlayEnterSE();
        }
        else if (SelectedMode == 1)
        {    //ライン
            mMenuMode.SetChild(mBookSelect);
            LineSelMsg();
            mBookSelect.ShowBook();
            cGameMgr.Instance.PlayEnterSE();
        }
        else if (SelectedMode == 2)
        {    //ギャラリー
            mMenuMode.SetChild(mTrainSelect);
            TrainSelMsg();
            mTrainSelect.HideTrainMdl();
            mTrainSelect.SetCurPos();
            mTrainSelect.Show();
            mPlayMsg.ShowMuseumMode();
            cGameMgr.Instance.PlayEnterSE();
        }
        else if (SelectedMode == 3)
        {    //オプション
            mPlayMsg.AllHide(true);
            cGameMgr.Instance.PlayEnterSE();
            cGameMgr.Instance.UIBlockedCall(0.1f, OpenOption);
        }
        else if (SelectedMode == 4)
        {
            cGameMgr.Instance.PlayEnterSE();
            // With IsEnd set, Update, SelectMode, PrevMode and the button handlers all return at
            // once.
            IsEnd = true;
            cGameMgr.Instance.GameEnd();
        }
        ChangeLanguageLED();
    }
    void OpenOption()
    {
        mOptionWnd.Show(_SaveOption, _CloseOption);
    }

    void ChangeLanguageLED()
    {
        // Updates the LED slot for SelectedMode with the group 3 string at the same index.
        if (SelectedMode < 5)
        {
            mLED.ChangeText(SelectedMode, cGameMgr.Instance.SearchSysMsgString(3, SelectedMode));
        }
    }
    void ModeSelMsg()
    {
        mPlayMsg.AllHide(true);
        mPlayMsg.SetText(0, PlayMsg.eMsgImg.key_le, cGameMgr.Instance.SearchSysMsgString(6, 0));
        mPlayMsg.SetText(1, PlayMsg.eMsgImg.btn_a, cGameMgr.Instance.SearchSysMsgString(6, 4));
        mPlayMsg.SetText(2, PlayMsg.eMsgImg.btn_b, cGameMgr.Instance.SearchSysMsgString(6, 5));
        mPlayMsg.Show(false);
    }
    void StorySelMsg()
    {
        mPlayMsg.AllHide(true);
        mPlayMsg.SetText(0, PlayMsg.eMsgImg.key_le, cGameMgr.Instance.SearchSysMsgString(6, 1));
        mPlayMsg.SetText(1, PlayMsg.eMsgImg.btn_a, cGameMgr.Instance.SearchSysMsgString(6, 4));
        mPlayMsg.SetText(2, PlayMsg.eMsgImg.btn_b, cGameMgr.Instance.SearchSysMsgString(6, 5));
        mPlayMsg.Show(false);
    }
    void LineSelMsg()
    {
        mPlayMsg.AllHide(true);
        mPlayMsg.SetText(0, PlayMsg.eMsgImg.key_le, cGameMgr.Instance.SearchSysMsgString(6, 2));
        mPlayMsg.SetText(1, PlayMsg.eMsgImg.btn_a, cGameMgr.Instance.SearchSysMsgString(6, 4));
        mPlayMsg.SetText(2, PlayMsg.eMsgImg.btn_b, cGameMgr.Instance.SearchSysMsgString(6, 5));
        mPlayMsg.Show(false);
    }
    /// <summary>
    /// Unlike the other prompt methods, this one calls AllHide(false) and fills six slots, one of
    /// them with a literal "/".
    /// </summary>
    void TrainSelMsg()
    {
        mPlayMsg.AllHide(false);
        mPlayMsg.SetText(0, PlayMsg.eMsgImg.key_all, cGameMgr.Instance.SearchSysMsgString(6, 3));
        mPlayMsg.SetText(1, PlayMsg.eMsgImg.btn_a, cGameMgr.Instance.SearchSysMsgString(6, 4));
        mPlayMsg.SetText(2, PlayMsg.eMsgImg.btn_b, cGameMgr.Instance.SearchSysMsgString(6, 5));
        mPlayMsg.SetText(3, PlayMsg.eMsgImg.btn_c, cGameMgr.Instance.SearchSysMsgString(6, 6));
        mPlayMsg.SetText(4, PlayMsg.eMsgImg.btn_l, "/");
        mPlayMsg.SetText(5, PlayMsg.eMsgImg.btn_r, cGameMgr.Instance.SearchSysMsgString(6, 7));
        mPlayMsg.Show(false);
    }

    public void PrevMode(int mode)
    {
        if (IsEnd == true)
        {
            return;
        }
        // Mode 1 from story or line mode goes back to the book list only. Every other case,
        // including the 2 passed by __CloseOption, resets all five LED labels and returns to mode
        // selection.
        if (mode == 1)
        {
            mPlayMsg.HideTrainLabel();
            if (SelectedMode == 0)
            {
                StorySelMsg();
                mBookSelect.PrevMode();
                return;
            }
            else if (SelectedMode == 1)
            {
                LineSelMsg();
                mBookSelect.PrevMode();
                return;
            }
        }
        InitLEDMsg();
        ModeSelMsg();
        mMenuMode.PrevMode();
    }

    void InitLEDMsg()
    {
        // Writes group 3 entries 0 to 4 into LED slots 0 to 4, one per mode.
        for (int Loop = 0; Loop < 5; Loop++)
        {
            mLED.ChangeText(Loop, cGameMgr.Instance.SearchSysMsgString(3, Loop));
        }
    }

    public void toTrainSelect(Define.eStory select_story)
    {
        mTrainSelect.HideTrainMdl();
        mBookSelect.SetChild(mTrainSelect);
        SelectedStory = select_story;
        // In story mode the cursor positions come from the story's TrainList (flag true); other
        // modes use the default SetCurPos. An unknown story in story mode leaves the positions
        // unset.
        if (SelectedMode == 0)
        {
            StoryTbl story = cGameMgr.Instance.SearchStoryTbl(SelectedStory);
            if (story != null)
            {
                mTrainSelect.SetCurPos(story.TrainList, true);
            }
        }
        else
        {
            mTrainSelect.SetCurPos();
        }
        TrainSelMsg();
        mTrainSelect.Show();
    }
    /// <summary>
    /// Skips choosing a train: it commits the story, sets the positions from the story's TrainList
    /// with flag false, and starts the battle.
    /// </summary>
    public void NoTrainSelect(Define.eStory select_story)
    {
        SelectedStory = select_story;
        cGameMgr.Instance.SetStory((MenuModeSelect._MenuMode)SelectedMode, SelectedStory);
        StoryTbl story = cGameMgr.Instance.SearchStoryTbl(SelectedStory);
        if (story != null)
        {
            mTrainSelect.SetCurPos(story.TrainList,false);
        }
        ToBtl();
    }
    public void SelectTrain()
    {
        cGameMgr.Instance.SetStory((MenuModeSelect._MenuMode)SelectedMode, SelectedStory);
        // Story mode moves CurNow forward once per call and starts the battle when it reaches
        // TrainList.Count. With CurNow at 0 and three trains, the third call starts it. Line mode
        // starts at once, gallery mode opens the museum, and story mode with an unknown story does
        // nothing.
        if (SelectedMode == 0)
        {
            StoryTbl story = cGameMgr.Instance.SearchStoryTbl(SelectedStory);
            if (story != null)
            {
                mTrainSelect.CurNow++;
                if (mTrainSelect.CurNow >= story.TrainList.Count)
                {
                    ToBtl();
                    return;
                }
            }
        }
        else
        {
            if (SelectedMode == 1)
            {
                ToBtl();
                return;
            }
            else if (SelectedMode == 2)
            {
                ToMusium();
            }
        }
    }

    void SetSelTrain()
    {
        // Copies the non-negative Cur entries in order: Cur {3, -1, 5} gives SelTrain {3, 5}.
        List<Define.eOrg> train_list = new List<Define.eOrg>();
        for (int Loop = 0; Loop < mTrainSelect.Cur.Length; Loop++)
        {
            if (mTrainSelect.Cur[Loop] >= 0)
            {
                train_list.Add((Define.eOrg)mTrainSelect.Cur[Loop]);
            }
        }
        cGameMgr.Instance.SelTrain = train_list.ToArray();
        cGameMgr.Instance.SelTrainColor = mTrainSelect.BodyColor;
    }

    public bool IstoMusium;
    void ToMusium()
    {
        if (IstoMusium == true)
        {
            //二重で押さないように
            return;
        }
        cGameMgr.Instance.InitStageData();
        SetSelTrain();
        cGameMgr.Instance.ToMusium();
        // Set after the switch is requested; Update ignores input while it is true, and
        // MusiumCreateComp clears it.
        IstoMusium = true;
    }


    public bool IstoBtl;
    void ToBtl()
    {
        if (IstoBtl == true)
        {
            //二重で押さないように
            return;
        }
        // IsBtl is set before the coroutine starts, which blocks a second ToBtl and stops Update
        // during the delay.
        mTrainSelect.DeActiveMode();
        IstoBtl = true;
        StartCoroutine(_ToBtl());
    }
    IEnumerator _ToBtl()
    {
        float fTime = Time.realtimeSinceStartup;
        // Waits 0.5 s of real time, which Time.timeScale does not affect, before it stores the
        // selection and switches scenes.
        while(Time.realtimeSinceStartup - fTime < 0.5f)
        {
            yield return null;
        }
        cGameMgr.Instance.InitStageData();
        SetSelTrain();
        cGameMgr.Instance.ToBtl();
    }

    #region イベント
    void OnLeftBtn(int btn_no, bool press)
    {
        if (IsEnd == true)
        {
            return;
        }
        // Acts on release (press false), not on press.
        if (press == false)
        {
            OnLeft();
        }
    }
    void OnLeft()
    {
        // The latch is cleared even when a fade or a UI block cancels the action, so the input has
        // to be released first. An active option window takes the input before the mode selector
        // does.
        ChkPad = false;
        if (cGameMgr.Instance.mFade.IsFadeStop() == false || cGameMgr.Instance.UIBlockTime > 0.0f)
        {
            return;
        }
        if (mOptionWnd.IsActiveMode() == true)
        {
            mOptionWnd.OnLeft();
            return;
        }
        mMenuMode.OnLeft();
    }
    void OnRightBtn(int btn_no, bool press)
    {
        if (IsEnd == true)
        {
            return;
        }
        if (press == false)
        {
            OnRight();
        }
    }
    void OnRight()
    {
        ChkPad = false;
        if (cGameMgr.Instance.mFade.IsFadeStop() == false || cGameMgr.Instance.UIBlockTime > 0.0f)
        {
            return;
        }
        if (mOptionWnd.IsActiveMode() == true)
        {
            mOptionWnd.OnRight();
            return;
        }
        mMenuMode.OnRight();
    }
    void OnUp()
    {
        // Up and down go straight to mMenuMode, without the fade, UIBlockTime or option window
        // checks that left and right make.
        ChkPad = false;
        mMenuMode.OnUp();
    }
    void OnDown()
    {
        ChkPad = false;
        mMenuMode.OnDown();
    }

    void OnCenterDrag(int btn_no, Vector2 delta)
    {
        if (IsEnd == true)
        {
            return;
        }
        // A drag must pass 80 units horizontally: delta.x 100 moves both selectors right, and 50
        // does nothing.
        if (delta.x > 80.0f)
        {
            mBookSelect.OnRight();
            mMenuMode.OnRight();
        }
        else if (delta.x < -80.0f)
        {
            mBookSelect.OnLeft();
            mMenuMode.OnLeft();
        }
    }
    void OnCenterPress(int btn_no)
    {
        if (IsEnd == true)
        {
            return;
        }
    }
    void OnEnter()
    {
        ChkPad = false;
        if (cGameMgr.Instance.mFade.IsFadeStop() == false || cGameMgr.Instance.UIBlockTime > 0.0f)
        {
            return;
        }
        mMenuMode.OnEnter();
    }

    void OnReturn()
    {
        ChkPad = false;
        if (cGameMgr.Instance.mFade.IsFadeStop() == false || cGameMgr.Instance.UIBlockTime > 0.0f)
        {
            return;
        }
        // In the museum, return is ignored while tarbine_start is set; otherwise it asks the
        // global manager to end museum mode.
        if (MusiumMode == true)
        {
            if (mOptionWnd.mMusiumWnd.tarbine_start == true)
            {
                return;
            }
            cGameMgr.Instance.EndMusiumMode();
            return;
        }
        if (mOptionWnd.IsActiveMode() == true)
        {
            mOptionWnd.OnReturn();
            return;
        }
        mMenuMode.OnReturn();
    }
    void OnBtn(int btn_index)
    {
        ChkPad = false;
        if (cGameMgr.Instance.mFade.IsFadeStop() == false || cGameMgr.Instance.UIBlockTime > 0.0f)
        {
            return;
        }
        mMenuMode.OnBtn(btn_index);
    }

    void OnChangeBGM()
    {
        cGameMgr.Instance.PlayUISelect();
        // Plays the select sound, then runs _OpenBGM after a 0.1 s UI block, which logs the size
        // of the selected story's MusicList.
        cGameMgr.Instance.UIBlockedCall(0.1f, _OpenBGM);
    }
    void _OpenBGM()
    {
        StoryTbl story = cGameMgr.Instance.SearchStoryTbl(SelectedStory);
        if (story != null)
        {
            int CNT = story.MusicList.Count;
            Debug.Log("BGMCnt:" + CNT);
        }
    }
    #endregion
    public void CloseKeyConfig()
    {
        mMenuMode.PrevMode();
    }
    /// <summary>
    /// Counted down in LateUpdate while positive.
    /// </summary>
    public float option_sound_wait;
    void _SaveOption()
    {
        // Copies the selected menu BGM index into the global manager before SaveOption, so it is
        // saved with the options. Success shows menu message 203 and failure shows 202.
        cGameMgr.Instance.MenuBGMIndex = mOptionWnd.MenuBGMSel.SelIndex;
        if (cGameMgr.Instance.SaveOption() == true)
        {
            cGameMgr.Instance.PlayUISave();
            cGameMgr.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 203);
        }
        else
        {
            cGameMgr.Instance.PlayUIBeep();
            cGameMgr.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 202);
        }
    }
    public void _CloseOption()
    {
        cGameMgr.Instance.PlayUISelect();
        // After a 0.1 s UI block, hides the option window and returns to mode selection through
        // PrevMode(2).
        cGameMgr.Instance.UIBlockedCall(0.1f, __CloseOption);
    }
    void __CloseOption()
    {
        mOptionWnd.Hide();
        PrevMode(2);
    }
}
