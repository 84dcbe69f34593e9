/*
 * Steps the active train formations every frame, keeps the rain rig and light effects in step with
 * the lead train, and builds stages and train formations through chained coroutines and callbacks.
 * Stage loading runs _LoadStageComp, then model and rail creation, whose completion callback
 * _StageCreateComp calls the stored StageLoadCompCB, set here to CreateStoryTrain. Trains then
 * load one index at a time: LoadBtlTrain loads the asset bundle, instantiates and registers the
 * organisation, and calls back LoadTrainComp or LoadOPTrainComp, which places it on its rail and
 * starts the next index. After the last train, CreateTrainOrg links the player and CPU trains into
 * the script checkers, and then either the battle or the OP run starts. mTrainOrg, SelTrain and
 * the flash objects registered on LightCam are the state these steps share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class cGameMgr : SingletonMonoBehaviour<cGameMgr>
{
    /// <summary>
    /// Runs only when mTrainOrg exists and TrainUpdate is set. It first runs the sync step for
    /// every non-null train, possibly several times. It then runs one normal LateUpdateProc per
    /// train with the whole MgrUpdate, and finally places the rain rig from train 0.
    /// </summary>
    void UpdateOrg()
    {
        if (mTrainOrg != null && TrainUpdate)
        {
            rate = MgrUpdate;
            // With Option_FrameLoop the elapsed time is cut into 0.0166 slices, and each pass
            // steps every train once. Example: MgrUpdate 0.04 gives steps of 0.0166, 0.0166 and
            // then 0.0068, after which rate drops to -0.0098 and the loop ends. The 9999 bound
            // only caps the number of passes.
            for (int cnt = 0; cnt < 9999; ++cnt)
            {
                for (int i = 0; i < mTrainOrg.Length; ++i)
                {
                    if (mTrainOrg[i] != null)
                    {
                        if (Option_FrameLoop)
                        {
                            #region ループなし
                            // A full slice is stepped as exactly 0.0166, so MgrUpdate_FPS becomes
                            // 0.996. A leftover smaller slice is stepped as it is, with FramePer
                            // scaled by its share of 0.0166.
                            if (rate > 0.0166f)
                            {
                                MgrUpdate_FPS = 0.0166f * 60;
                                SetFramePer(1.0f);
                                mTrainOrg[i].LateUpdateProc_Sync(0.0166f);
                            }
                            else
                            {
                                MgrUpdate_FPS = rate * 60;
                                SetFramePer(rate / 0.0166f);
                                mTrainOrg[i].LateUpdateProc_Sync(rate);
                            }
                            #endregion
                        }
                        else
                        {
                            #region CV通過の1/60
                            MgrUpdate_FPS = rate * 60;
                            // Without frame looping the whole elapsed time is stepped once, and
                            // FramePer is assigned directly instead of going through SetFramePer.
                            FramePer = rate / 0.0166f;
                            mTrainOrg[i].LateUpdateProc_Sync(rate);
                            #endregion
                        }
                    }
                }

                //1ループで終了
                if (!Option_FrameLoop) break;

                // Subtracting after each pass means the remainder left when rate falls below
                // 0.0166 is handled by the else branch on the next pass.
                rate -= 0.0166f;
                if (rate <= 0) break;
            }

            // After the sync steps, per-frame values are reset from the whole MgrUpdate before the
            // non-sync LateUpdateProc runs once per train. Example: MgrUpdate 0.0332 gives
            // MgrUpdate_FPS 1.992 and a FramePer argument of 2, clamped to 1.
            MgrUpdate_FPS = MgrUpdate * 60;
            SetFramePer(MgrUpdate / 0.0166f);
            for (int i = 0; i < mTrainOrg.Length; ++i)
            {
                if (mTrainOrg[i] != null)
                {
                    mTrainOrg[i].LateUpdateProc(MgrUpdate);
                }
            }

            // With the normal camera the rain tree follows the lead train's track collider in
            // position, and its rotation eases toward the collider's angles through RainTreeRot,
            // which is updated by MgrUpdate each frame.
            if (!OutCamFlg)
            {
                if (mTrainOrg.Length > 0)
                {
                    mSceneMgr.RainTree.position = mTrainOrg[0].GetTopTrainBody().TrackCol.transform.position;

                    RainTreeRot.MathChangeEnd(cInter.eInter.eAddSub, mTrainOrg[0].GetTopTrainBody().TrackCol.transform.rotation.eulerAngles, 0.3f, true);
                    RainTreeRot.UpDate(MgrUpdate);
                    mSceneMgr.RainTree.rotation = Quaternion.Euler(RainTreeRot.Get());

                    // Only z of outcam_v is written, so x and y keep whatever they held before.
                    // Example: speed 2 moves RainRot to z 20 and pitches it by 36 degrees.
                    outcam_v.z = mTrainOrg[0].GetSpeed() * 10;
                    mSceneMgr.RainRot.localPosition = outcam_v;
                    mSceneMgr.RainRot.localRotation = Quaternion.Euler(mTrainOrg[0].GetSpeed()*18, 0, 0);
                }
            }
            else if (mComicMgr.mScriptEngine.Is2TrainCam())
            {
                if (mTrainOrg.Length > 0)
                {
                    // In the two-train camera mode only the rotation follows the lead train, and
                    // RainRot is centred at zero but still pitched by speed.
                    RainTreeRot.MathChangeEnd(cInter.eInter.eAddSub, mTrainOrg[0].GetTopTrainBody().TrackCol.transform.rotation.eulerAngles, 0.3f, true);
                    RainTreeRot.UpDate(MgrUpdate);

                    mSceneMgr.RainTree.rotation = Quaternion.Euler(RainTreeRot.Get());

                    mSceneMgr.RainRot.localPosition = Vector3.zero;
                    mSceneMgr.RainRot.localRotation = Quaternion.Euler(mTrainOrg[0].GetSpeed() * 18, 0, 0);
                }
            }
           else
            {
                // In any other outside-camera state the rain pitch is cleared.
                mSceneMgr.RainRot.localRotation = Quaternion.identity;
            }


        }
    }

    /// <summary>
    /// Refreshes the light texture every frame, and advances mYakei by MgrUpdate only when one has
    /// been created.
    /// </summary>
    void UpdateEffect()
    {
        LightCam.UpdateLightTex();

        if(mYakei != null)
        {
            mYakei.UpdateYakei(MgrUpdate);
        }
    }

    public void SetLightCam(bool flg)
    {
        LightCam.gameObject.SetActive(flg);
    }

    /// <summary>
    /// Both FadeIn overloads fade toward alpha 0 over t, and both FadeOut overloads fade toward
    /// alpha 1, all through SetFadeAlpha.
    /// </summary>
    public void FadeIn(Color col, cInter.eInter inter, float t)
    {
        SetFadeAlpha(0, t);
    }
    public void FadeIn(float t)
    {
        SetFadeAlpha(0, t);
    }

    public void FadeOut(Color col, cInter.eInter inter, float t)
    {
        SetFadeAlpha(1, t);
    }
    public void FadeOut(float t)
    {
        SetFadeAlpha(1, t);
    }

    /// <summary>
    /// Reseeds Unity's global random generator from the current millisecond on every fade, so later
    /// Random.Range calls, such as the picks in CreateOPTrainList, start from that seed. The fade
    /// value is then set to interpolate flat to alpha over t and applied at once.
    /// </summary>
    void SetFadeAlpha(float alpha, float t)
    {
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        mFade.FadeAlpha.Set(cInter.eInter.eFlat, alpha, t);
        mFade.UpdateFadeAlpha();
    }

    public void LoadScene(string scene)
    {
        StartCoroutine(LoadSceneAsync(scene));
    }

    /// <summary>
    /// The first yield waits on the load operation itself. Async is a field, so a second LoadScene
    /// started before this one ends replaces the value checked here.
    /// </summary>
    IEnumerator LoadSceneAsync(string scene)
    {
        Async = SceneManager.LoadSceneAsync(scene);
        yield return Async;

        if (Async != null)
        {
            // 暗転せず即遷移する場合
            Async.allowSceneActivation = true;

            while (Async.isDone != true)
            {
                yield return null;
            }
        }
    }


    public void AddFlashObject(FlashObject obj)
    {
        // Flash objects are registered with LightCam only in play mode; outside play mode the call
        // does nothing.
        if(!Application.isPlaying)
        {
            return;
        }
        LightCam.AddFlashObject(obj);
    }
    public void RemoveFlashObject(FlashObject obj)
    {
        LightCam.RemoveFlashObject(obj);
    }

    /// <summary>
    /// Binds the object and each entry of its FlashList to LightCam. A null object is logged and
    /// skipped, but the entries of FlashList are used without a null check.
    /// </summary>
    public void AddFlashCanvas(FlashObject obj)
    {
        if(obj == null)
        {
            Debug.LogError("AddFlashCanvas Null!!");
            return;
        }
        obj.SetUp(LightCam);
        for (int i = 0; i < obj.FlashList.Length; ++i)
        {
            obj.FlashList[i].SetUp(LightCam);
        }
    }
    /// <summary>
    /// Gathers the flash objects of every rail and ambient entry into one list. Depending on the
    /// light-effect save setting, it then either registers each one with LightCam or deactivates
    /// each one's GameObject.
    /// </summary>
    public void SearchFlashObject()
    {
        List<FlashObject> fl = new List<FlashObject>();
        for (int i = 0; i < mRailMgr.RailList.Count; ++i)
        {
            if (mRailMgr.RailList[i].mFlashObject != null && mRailMgr.RailList[i].mFlashObject.Length > 0)
            {
                for (int ii = 0; ii < mRailMgr.RailList[i].mFlashObject.Length; ++ii)
                {
                    if (mRailMgr.RailList[i].mFlashObject[ii] == null)
                    {
                        Debug.LogError(mRailMgr.RailList[i].name + " flash null!! " + ii);
                    }
                }

                // Null entries are logged with their owner's name and index but are still added,
                // so the registering loop below must skip them.
                fl.AddRange(mRailMgr.RailList[i].mFlashObject);
            }
        }

        for (int i = 0; i < mAmbMgr.AmbList.Count; ++i)
        {
            if (mAmbMgr.AmbList[i].mFlashObject != null && mAmbMgr.AmbList[i].mFlashObject.Length > 0)
            {
                for (int ii = 0; ii < mAmbMgr.AmbList[i].mFlashObject.Length; ++ii)
                {
                    if (mAmbMgr.AmbList[i].mFlashObject[ii] == null)
                    {
                        Debug.LogError(mAmbMgr.AmbList[i].name + " flash null!! " + ii);
                    }
                }

                fl.AddRange(mAmbMgr.AmbList[i].mFlashObject);
            }
        }

        if(mSaveData.IsLightEffect())
        {
            for (int i = 0; i < fl.Count; ++i)
            {
                if (fl[i] == null)
                {
                    Debug.LogError("FlashObj Null!! " + i);
                    continue;
                }

                AddFlashObject(fl[i]);
                AddFlashCanvas(fl[i]);
            }
        }
        else
        {
            for (int i = 0; i < fl.Count; ++i)
            {
                fl[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Rereads the battle train array from mDataMgr. The completion callbacks call it after each
    /// train so that mTrainOrg grows as trains load.
    /// </summary>
    public void ResetTrainOrg()
    {
        mTrainOrg = mDataMgr.GetBtlTrainOrg();
    }
    /// <summary>
    /// Needs at least one loaded train; an empty or null array is logged and nothing is set up.
    /// Train 0 is treated as the player train and train 1, if present, as the CPU train.
    /// </summary>
    public void CreateTrainOrg()
    {
        if (mTrainOrg == null || mTrainOrg.Length == 0)
        {
            Debug.LogError("No TrainOrg");
            return;
        }

        for (int i = 0; i < mTrainOrg.Length; ++i)
        {
            mTrainOrg[i].IsBlockCheker = false;
            mTrainOrg[i].SetUpTrackSound();

            // Colours are applied by index and only for indexes that SelTrainColor covers, so a
            // shorter colour array leaves later trains unchanged.
            if(SelTrainColor != null && i < SelTrainColor.Length)
            {
                mTrainOrg[i].SetBodyColor(SelTrainColor[i]);
            }
        }

        // Block checking is switched off for every train above and then on for train 0 alone.
        mTrainOrg[0].IsBlockCheker = true;

        mComicMgr.mScriptEngine.mEventCheckerMgr.PlayerTrain = mTrainOrg[0];
        mComicMgr.mScriptEngine.mRainCheckerMgr.PlayerTrain = mTrainOrg[0];
        mComicMgr.mScriptEngine.mCpuCheckerMgr.PlayerTrain = mTrainOrg[0];
        if (mTrainOrg.Length > 1)
        {
            mComicMgr.mScriptEngine.mEventCheckerMgr.CPUTrain = mTrainOrg[1];
            mComicMgr.mScriptEngine.mRainCheckerMgr.CPUTrain = mTrainOrg[1];
            mComicMgr.mScriptEngine.mCpuCheckerMgr.CPUTrain = mTrainOrg[1];
        }


        // Sets the rail blocks around the lead train's current block, using its direction and the
        // block of the top body's top rail line.
        mRailMgr.mRailBlockMgr.ChangeBlock(mTrainOrg[0].Dir, mTrainOrg[0].GetTopTrainBody().GetTopRailLine().Parent.BlockNo, -1, 1, 3);

        if(TrainUI != null)
        { 
            TrainUI.SetTrain(mTrainOrg[0]);
        }

        mControll.SetCPU();

        if(mTrainOrg.Length >= 2)
        {
            var story_tbl = SearchStoryTbl(SelectStory);
            // Rain splash is linked only with two or more trains, and only when the story table
            // marks rain or the selected story is one of the three listed TQ stories.
            if ((story_tbl != null && story_tbl.IsRain > 0)|| SelectStory == Define.eStory.eTQ300 || SelectStory == Define.eStory.eTQ8500 || SelectStory == Define.eStory.eTQ8500Last)
            {
                // The splash is cross-linked: the lead's top body reacts to train 1's top-body
                // checker, and every body of train 1 reacts to the lead's top-body checker.
                mTrainOrg[0].GetTopTrainBody().mTrainBodyData.CreateRainSplush(64, mTrainOrg[1].GetTopTrainBody().mTrainBodyData.mRainSplushChecker);
                for (int ii = 0; ii < mTrainOrg[1].BodyList.Length; ++ii)
                {
                    mTrainOrg[1].BodyList[ii].mTrainBodyData.CreateRainSplush(64, mTrainOrg[0].GetTopTrainBody().mTrainBodyData.mRainSplushChecker);
                }
            }
        }
    }

    /// <summary>
    /// Registers and binds every flash object on every body of one train. The overload without
    /// arguments does the same for all trains in mTrainOrg.
    /// </summary>
    public void SearchTrainFlash(int train_org)
    {
        for (int ii = 0; ii < mTrainOrg[train_org].BodyList.Length; ++ii)
        {
            for (int i = 0; i < mTrainOrg[train_org].BodyList[ii].mTrainBodyData.mFlashObject.Length; ++i)
            {
                AddFlashObject(mTrainOrg[train_org].BodyList[ii].mTrainBodyData.mFlashObject[i]);
                AddFlashCanvas(mTrainOrg[train_org].BodyList[ii].mTrainBodyData.mFlashObject[i]);
            }
        }
    }

    public void SearchTrainFlash()
    {
        for (int i = 0; i < mTrainOrg.Length; ++i)
        {
            for (int ii = 0; ii < mTrainOrg[i].BodyList.Length; ++ii)
            {
                for (int iii = 0; iii < mTrainOrg[i].BodyList[ii].mTrainBodyData.mFlashObject.Length; ++iii)
                {
                    AddFlashObject(mTrainOrg[i].BodyList[ii].mTrainBodyData.mFlashObject[iii]);
                    AddFlashCanvas(mTrainOrg[i].BodyList[ii].mTrainBodyData.mFlashObject[iii]);
                }
            }
        }
    }


    public void SetClashCamOffset(float x,float y,float z)
    {
        ClashCamOffset.x = x;
        ClashCamOffset.y = y;
        ClashCamOffset.z = z;
    }

    /// <summary>
    /// While ClashTrainBody is set, the main camera sits at that body's model position plus
    /// ClashCamOffset and looks at the body.
    /// </summary>
    void UpdateFlyCam()
    {
        if(ClashTrainBody != null)
        {
            mSceneMgr.mMainCamera.ThisCam.transform.position = ClashTrainBody.MdlTree.transform.position + ClashCamOffset;
            mSceneMgr.mMainCamera.ThisCam.transform.LookAt(ClashTrainBody.MdlTree.transform.position);
        }
    }
    void UpdateScriptCam()
    {
        if(mComicMgr == null)
        {
            return;
        }
        mComicMgr.UpdateCam(mSceneMgr.mMainCamera.ThisCam);
    }

    void UpdateTrainCam()
    {
        if(mTrainOrg == null || mTrainOrg.Length < 1)
        {
            return;
        }
        // The lead train alone drives the main camera; with no trains the camera is left
        // unchanged.
        mTrainOrg[0].UpdateTrainCam(mSceneMgr.mMainCamera.ThisCam);
    }

    /// <summary>
    /// Loads a prefab from Resources and instantiates it, stripping "(Clone)" from the name. Any
    /// exception, such as a missing path, is logged and null is returned.
    /// </summary>
    public GameObject CreateObject(string path)
    {
        GameObject obj = null;
        try
        {
            obj = Instantiate(Resources.Load(path)) as GameObject;
            obj.name = obj.name.Replace("(Clone)","");
        }
        catch
        {
            Debug.LogError("CreateObject Err!! " + path);
        }
        return obj;
    }


    public GameObject CreateObject(string path, Transform parent)
    {
        GameObject obj = CreateObject(path);

        // The object from the first overload goes straight to InitTransform, so this overload
        // depends on that load succeeding.
        InitTransform(parent, obj.transform);

        return obj;
    }

    public IEnumerator CreateObjectAsync(string path, Action<GameObject> callback)
    {
        // Waits one frame before starting the load.
        yield return null;

        ResourceRequest req = null;
        try
        {
            req = Resources.LoadAsync(path);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        // If starting the load throws, the callback receives null so the caller's chain can still
        // continue.
        if (req == null)
        {
            Debug.LogError("CreateObjectAsync Null!!");

            if (callback != null)
            {
                callback(null);
            }
            yield break;
        }

        // The sub bar is given the progress read once at the start of the load, and it is hidden
        // when the request is done.
        mLoadingBar.SetSub(req.progress, 0.1f);
        mLoadingBar.SetSubLabel(path);

        while (req.isDone == false)
        {
            yield return null;
        }
        mLoadingBar.HideSub();

        

        if (callback != null)
        {
            // The instantiated object keeps Unity's clone name, unlike CreateObject.
            callback(Instantiate(req.asset) as GameObject);
        }
        else
        {
            Debug.LogError("CB Null!!");
        }
    }

    public List<T> SearchChild<T>(Transform t) where T : UnityEngine.Object
    {
        List<T> objs = new List<T>();

        // Passing true includes components on inactive children; the result is copied into a new
        // list.
        T[] list = t.GetComponentsInChildren<T>(true);

        objs.AddRange(list);

        return objs;
    }
    public List<T> SearchChild<T>(GameObject t) where T : UnityEngine.Object
    {
        List<T> objs = new List<T>();
        var list = t.GetComponentsInChildren<T>(true);

        if (list != null)
        {
            objs.AddRange(list);
        }

        return objs;
    }
    /// <summary>
    /// Null entries in the array are skipped, and matches from all the objects are appended in
    /// array order.
    /// </summary>
    public List<T> SearchChild<T>(GameObject[] t) where T : UnityEngine.Object
    {
        List<T> objs = new List<T>();

        for (int i = 0; i < t.Length; ++i)
        {
            if (t[i] != null)
            {
                var list = t[i].GetComponentsInChildren<T>(true);
                if (list != null)
                {
                    objs.AddRange(list);
                }
            }
        }
        return objs;
    }
    /// <summary>
    /// BGM
    /// </summary>
    public float GetBGMVol()
    {
        return BGMVol.Get();
    }

    /// <summary>
    /// SE
    /// </summary>
    public float GetSEVol()
    {
        return SEVol.Get();
    }

    /// <summary>
    /// クラッシュ音量
    /// </summary>
    public float GetClashVol()
    {
        return MasterClashVol;
    }

    public float SoundVol()
    {
        return sound_vol;
    }

    public float HumikiriVol()
    {
        return humikiri_vol;
    }

    /// <summary>
    /// 雨粒音量
    /// </summary>
    public float GetRainVol()
    {
        return RainVol.Get();
    }

    /// <summary>
    /// Runs when the stage load finishes. LoadStageComp is cleared first, so the callback fires
    /// once even when flg is false.
    /// </summary>
    void _LoadStageComp(bool flg)
    {
        LoadStageComp = null;
        if (flg == false)
        {
            Debug.LogError("_LoadStageComp Err!!");
            return;
        }

        // The previous stage's rails, ambient objects and models are deleted and a collection is
        // forced before the new stage is built.
        mRailMgr.DeleteRailList();
        mAmbMgr.DeleteAmbList();

        mMdlMgr.DeleteMdlList();

        GC.Collect();

        AddLoadProgress();
        // Stored here and called from _StageCreateComp after the rails finish, so the story trains
        // are created only on a complete stage.
        StageLoadCompCB = CreateStoryTrain;
        //新しいステージ、RailMgrが非同期かする
        StartCoroutine(_CreateStage());
    }

    private IEnumerator _CreateStage()
    {
        // The completion hook is attached before the build starts. Models are created first
        // because CreateStage receives mMdlMgr.
        mRailMgr.CreateComp = delegate (bool f) { _StageCreateComp(f); };
        yield return StartCoroutine(mMdlMgr.CreateMdlList(mStageTblMgr));
        yield return StartCoroutine(mRailMgr.CreateStage(mMdlMgr, mAmbMgr));
    }



    public void LoadBtlTrain(Define.eOrg org, int train_index,Action<int> CompCallBack)
    {
        StartCoroutine(_LoadBtlTrain(org, train_index,CompCallBack));
    }

    private IEnumerator _LoadBtlTrain(Define.eOrg org, int train_index, Action<int> CompCallBack)
    {
        yield return StartCoroutine(CreateBtlTrain(org.ToString()));
        yield return StartCoroutine(_CreateTrain(org, train_index));

        // Called only after both the organisation and its models have finished loading; the index
        // tells the callback which train just completed.
        CompCallBack(train_index);
    }

    void _StageCreateComp(bool flg)
    {
        if (flg == false)
        {
            Debug.LogError("_StageCreateComp Err!!");
            return;
        }

        // Null rails found after creation are passed to NullRailRec before the loading bar is
        // hidden.
        var null_list = mRailMgr.ChkNullRail(false, true);
        if (null_list != null)
        {
            mRailMgr.NullRailRec(null_list);
        }

        mLoadingBar.Hide();
        if (StageLoadCompCB != null)
        {
            StageLoadCompCB();
        }
        // Cleared after the call so a later stage build does not repeat the train creation.
        StageLoadCompCB = null;
    }

    void CreateOPTrain()
    {
        if (Application.isPlaying)
        {
            if (mMsgWnd != null)
            {
                mMsgWnd.SetBtlMode();
                mMsgWnd.Hide();
            }

            // The yakei scale is set before CreateYakei, and the flash objects are collected
            // before the first OP train loads.
            yakei_scale.x = yakei_scale.y = yakei_scale.z = 0.4f;

            CreateYakei();
            SearchFlashObject();

            _CreateOPTrain();
        }
    }

    /// <summary>
    /// WaitOP stays true until LoadOPTrainComp finishes the last train. The running script is ended
    /// and the current trains are destroyed before the new list is loaded.
    /// </summary>
    public void ReCreateOPTrain()
    {
        WaitOP = true;

        mComicMgr.mScriptEngine.End();

        DestroyTrainOrg();

        _CreateOPTrain();
    }

    void _CreateOPTrain()
    {
        SelTrain = CreateOPTrainList();
        // Set to 1 here; LoadOPTrainComp raises it to train_index + 1 as each train completes.
        CreatedOPTrainCnt = 1;
        LoadBtlTrain(SelTrain[0],0, LoadOPTrainComp);
    }
    /// <summary>
    /// OPでのランダム編成リスト作成
    /// </summary>
    Define.eOrg[] CreateOPTrainList()
    {
        List<Define.eOrg> list = new List<Define.eOrg>();

        list.Add(Define.eOrg.H2000);
        list.Add(Define.eOrg.X200);
        list.Add(Define.eOrg.H7011);
        list.Add(Define.eOrg.H4050);
        list.Add(Define.eOrg.E233);
        list.Add(Define.eOrg.H8200);
        list.Add(Define.eOrg.TQ5050);
        list.Add(Define.eOrg.TQ5000);
        list.Add(Define.eOrg.TQ300);
        list.Add(Define.eOrg.TQ8500);

        // Without the random option, the ten base entries are returned in fixed order. With it, 24
        // more are added, or 25 when IsKB, before drawing.
        if (mSaveData.IsOpTrainRand())
        {
            list.Add(Define.eOrg.TQ9001);
            list.Add(Define.eOrg.MIZ1000);
            list.Add(Define.eOrg.T200);
            list.Add(Define.eOrg.DRC);
            list.Add(Define.eOrg.T50000);
            list.Add(Define.eOrg.JR2000);
            list.Add(Define.eOrg.KQ21XX);
            list.Add(Define.eOrg.KQ2199);
            list.Add(Define.eOrg.JR223);
            list.Add(Define.eOrg.Yuri);
            list.Add(Define.eOrg.Mu2000);
            list.Add(Define.eOrg.H7001);

            list.Add(Define.eOrg.Rapit);
            list.Add(Define.eOrg.K8000);
            list.Add(Define.eOrg.Arban21000R);
            list.Add(Define.eOrg.K800);
            list.Add(Define.eOrg.K80);
            list.Add(Define.eOrg.AE86);
            list.Add(Define.eOrg.Deki);
            list.Add(Define.eOrg.H2300);
            list.Add(Define.eOrg.H2800);
            list.Add(Define.eOrg.H8008);

            if(IsKB)
            {
                list.Add(Define.eOrg.KB1300);
            }

            list.Add(Define.eOrg.H9000);
            list.Add(Define.eOrg.Pano);

            //ランダム抜き出し
            List<Define.eOrg> rtn = new List<Define.eOrg>();
            // Draws ten without repeats, because each pick is removed. Example: with 34 entries
            // the first draw is Range(0, 34), the next Range(0, 33), and so on.
            for (int i = 0; i < 10; i++)
            {
                int rand = UnityEngine.Random.Range(0, list.Count);
            
                rtn.Add(list[rand]);
                list.RemoveAt(rand);
            }
            return rtn.ToArray();
        }
        else
        {
            return list.ToArray();
        }
    }

    void CreateStoryTrain()
    {

        // With nothing selected, the game logs and returns to the menu instead of starting a load
        // chain.
        if(SelTrain == null || SelTrain.Length == 0)
        {
            UnityEngine.Debug.LogError("読み込み車両無し");
            toMenu();
            return;
        }

        if (Application.isPlaying)
        {
            if (mMsgWnd != null)
            {
                mMsgWnd.SetBtlMode();
            }

            CreateYakei();
            SearchFlashObject();

            LoadBtlTrain(SelTrain[0], 0, LoadTrainComp);
        }
    }

    void LoadOPTrainComp(int train_index)
    {
        ResetTrainOrg();

        TrainOrg org = mDataMgr.GetBtlTrainOrg(train_index);
        // Only train 0 stays awake in the OP, and every OP train is set to CPU control.
        org.Sleep(train_index != 0);
        org.mBtlTrain.m_Controll = BtlTrain.eControll.eCONT_CPU;

        // Each train's start rail, position along it and the shared stage direction come from the
        // stage table entry with the same index.
        RailLine rl = mRailMgr.GetRailLine(mStageTblMgr.RailPos[train_index].r.rail, mStageTblMgr.RailPos[train_index].r.no);
        org.SetTopRail = rl;
        org.SetRailPos = mStageTblMgr.RailPos[train_index].p;
        org.SetDir(mStageTblMgr.Dir);
        org.InitPos();


        SearchTrainFlash(train_index);

        CreatedOPTrainCnt = train_index + 1;
        // Loads the next index with this method as its callback again, so trains are created
        // strictly one after another.
        if (train_index < SelTrain.Length - 1)
        {
            LoadBtlTrain(SelTrain[train_index + 1], train_index + 1, LoadOPTrainComp);
        }
        else
        {
            // After the last train, the formation is linked, the camera is switched in and the
            // loading displays are hidden; WaitOP is cleared last.
            CreateTrainOrg();

            if (TrainUI != null)
            {
                TrainUI.mLineWork = mLineWork;
            }

            InCam();


            mFade.HideLoading();
            mLoadingBar.Hide();

            WaitOP = false;
        }
    }


    void LoadTrainComp(int train_index)
    {
        ResetTrainOrg();

        TrainOrg org = mDataMgr.GetBtlTrainOrg(train_index);
        RailLine rl = mRailMgr.GetRailLine(mStageTblMgr.RailPos[train_index].r.rail, mStageTblMgr.RailPos[train_index].r.no);

        // A missing start rail stops the chain here, so no later train loads and the battle UI is
        // not set up.
        if (rl == null)
        {
            Debug.LogError("RailPos Err!!");
            return;
        }

        org.SetTopRail = rl;
        org.SetRailPos = mStageTblMgr.RailPos[train_index].p;
        org.SetDir(mStageTblMgr.Dir);
        org.InitPos();

        SearchTrainFlash(train_index);
        int next_train_index = train_index + 1;
        if (next_train_index < SelTrain.Length)
        {
            LoadBtlTrain(SelTrain[next_train_index], next_train_index, LoadTrainComp);
        }
        else
        {
            // Museum mode ends the chain after the trains are placed. It notifies the menu scene,
            // fades in and skips the battle UI.
            if(IsMusiumMode()) 
            {
                if (mMenuSceneMgr != null)
                {
                    mMenuSceneMgr.MusiumCreateComp();
                }
                FadeIn(1f);
                mFade.HideLoading();
                mLoadingBar.Hide();
                return;
            }

            SetUpBtlUI();

        }
    }


    void SetUpBtlUI()
    {
        // The formation must be linked before TrainUI is given mLineWork and before the battle
        // coroutine starts.
        CreateTrainOrg();
        TrainUI.mLineWork = mLineWork;

        StartCoroutine(StartBtl());
    }


    IEnumerator StartBtl()
    {
        InCam();

        StopAllBGM(0.5f);


        // Waits at least one frame after asking the BGM to stop, then until it has stopped, before
        // unloading the menu BGM and its asset bundle.
        yield return null;
        while(IsBGMPlay())
        {
            yield return null;
        }

        RemoveAB(SoundMgr.MenuBGMAB,true);
        RemoveBGM(SoundMgr.MenuBGM);
        
        
        if(mLiveSplit != null)
        {
            mLiveSplit.StartStory();
        }

        // Story mode and any other mode start the first comic's script. Free run instead starts
        // the script found for FreeRunFastEvent.
        if (IsStoryMode())
        {
            mComicMgr.ComicList[0].StartScript();
        }
        else if(IsFreeRunMode())
        {
            int no = mComicMgr.mScriptEngine.SearchScriptType(Define.eEventType.FreeRunFastEvent);
            if(no < 0)
            {
                // A negative search result means no match, so the fixed script number is used
                // instead.
                no = 2900;
            }
            mComicMgr.mScriptEngine.StartScript(no);
            FadeIn(1f);
        }
        else
        {
            mComicMgr.ComicList[0].StartScript();
        }

        mFade.HideLoading();
        mLoadingBar.Hide();

        // Pausing becomes possible only after the script has started and the loading displays are
        // gone.
        no_pause = false;
    }


    public void NoRun()
    {
        // Manager flag 16 makes this one-shot: script 2992 starts only on the first call, until
        // that flag is cleared elsewhere.
        if(FlgChk(16))
        {
            return;
        }

        SetMgrFlg(16, true);
        mComicMgr.mScriptEngine.StartScript(2992);
    }

    private void LoadData(AssetBundleRequest req)
    {
        if(req == null || req.allAssets == null)
        {
            return;
        }
        for (int i = 0; i < req.allAssets.Length; ++i)
        {
            // Each asset is instantiated and renamed to the asset's own name, so it is registered
            // without a clone suffix.
            UnityEngine.GameObject go = Instantiate(req.allAssets[i]) as UnityEngine.GameObject;
            go.name = req.allAssets[i].name;
            mDataMgr.AddData(go);
            // Kept inactive, so the stored copy works only as a source for MgrInstantiate in
            // TrainOrgInit.
            go.SetActive(false);
        }
    }

    private TrainOrg CreateTrainOrgBase(string train_name)
    {
        // Instantiates the generic base organisation prefab from Resources and returns its
        // TrainOrg component.
        TrainOrg _org = CreateObject("mdl/" + "TrainOrgBase").GetComponent<TrainOrg>();
        return _org;
    }

    private TrainOrg TrainOrgInit(string train_name)
    {
        var go = mDataMgr.GetLoadData(train_name);
        if (go == null)
        {
            Debug.LogError(train_name + " Prefab Null");
            // A missing prefab is logged and the H2000 data is used in its place.
            go = MgrInstantiate(mDataMgr.GetLoadData("H2000"));
        }

        var _org = MgrInstantiate(go).GetComponent<TrainOrg>();

        // If the instance has no TrainOrg, a base organisation is registered and the TrainOrg is
        // taken from the data looked up again by train_name.
        if (_org == null)
        {
            Debug.LogError(train_name + " Org Null");
            var new_go = CreateTrainOrgBase(train_name);
            mDataMgr.AddData(new_go.gameObject);
            _org = mDataMgr.GetLoadData(train_name).GetComponent<TrainOrg>();
        }

        // Whichever path was taken, the organisation is initialised under the requested name.
        _org.CreateInit(train_name);

        return _org;
    }

    public IEnumerator CreateMenuTrain(string train_name, SelectTrain parent)
    {
        if(mDataMgr.IsLoad(train_name) == false)
        { 
            yield return StartCoroutine(Loader.LoadAsync("mdl/" + train_name, LoadData));
        }

        TrainOrg _org = TrainOrgInit(train_name);
        _org.name = train_name;
        _org.gameObject.SetActive(true);

        // The menu train is placed under the SelectTrain parent before its models load.
        InitTransform(parent.transform, _org.transform);

        yield return StartCoroutine(LoadMenuTrainMdl(_org));
        yield return StartCoroutine(_CreateMenuTrain(_org, parent));
    }

    IEnumerator LoadMenuTrainMdl(TrainOrg t)
    {
        // Without notch info the track names cannot be read, so nothing more is loaded.
        if(t.mBtlTrain.OrgInfo.pNotch_Info == null)
        {
            UnityEngine.Debug.LogError(t.name + " Notch Null!!");

            yield break;
        }

        // Only the first entry of each index list is loaded. Each bundle loads only when mDataMgr
        // does not hold it yet.
        var bodyIndex = t.mBtlTrain.OrgInfo.BodyIndexList[0];
        if (mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.BodyList[bodyIndex].ToString()) == false)
        {
            yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.BodyList[bodyIndex].ToString(), LoadData));
        }

        var bodyMdlIndex = t.mBtlTrain.OrgInfo.BodyMdlIndexList[0];
        if (mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.BodyMdlList[bodyMdlIndex].ToString()) == false)
        {
            yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.BodyMdlList[bodyMdlIndex].ToString(), LoadData));
        }

        var trackIndex = t.mBtlTrain.OrgInfo.TrackIndexList[0];
        if (mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.pNotch_Info.TrackName[trackIndex].ToString()) == false)
        {
            yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.pNotch_Info.TrackName[trackIndex].ToString(), LoadData));
        }

        var trackMdlIndex = t.mBtlTrain.OrgInfo.TrackMdlIndexList[0];
        if (mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName[trackMdlIndex].ToString()) == false)
        {
            yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName[trackMdlIndex].ToString(), LoadData));
        }

        // The Panta bundle is optional: it is skipped when the index list is empty or its first
        // index is negative.
        if(t.mBtlTrain.OrgInfo.PantaIndexList.Length > 0)
        {
            int panta_index = t.mBtlTrain.OrgInfo.PantaIndexList[0];
            if (panta_index >= 0 && mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.PantaList[panta_index].ToString()) == false)
            {
                yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.PantaList[panta_index].ToString(), LoadData));
            }
        }
    }

    /// <summary>
    /// Loads the train's bundle only once; later calls with the same name reuse the data already
    /// held.
    /// </summary>
    private IEnumerator CreateBtlTrain(string train_name)
    {
        if (mDataMgr.IsLoad(train_name) == false)
        {

            yield return StartCoroutine(Loader.LoadAsync("mdl/" + train_name, LoadData));

        }

        yield return StartCoroutine(CreateTrainOrg_(train_name));
    }


    IEnumerator CreateTrainOrg_(string train_name)
    {

        TrainOrg _org = TrainOrgInit(train_name);
        _org.name = train_name;
        _org.gameObject.SetActive(true);

        // Registered before its models load. The completion callbacks fetch it by train index, and
        // trains load one at a time in index order.
        mDataMgr.AddBtlTrainOrg(_org);

        yield return StartCoroutine(LoadBtlTrainMdl(_org));
    }

}
