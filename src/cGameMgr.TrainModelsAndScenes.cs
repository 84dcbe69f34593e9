/*
 * Builds train formations from loaded resources and moves the game between gameplay, the menu, the
 * opening and quitting. LoadBtlTrainMdl loads every body, body model, track, track model and
 * pantograph resource the organization info names. The create coroutines then instantiate those
 * resources in a fixed order: bodies, body models, pantographs, tracks, track models, then drift
 * tracks and track links. Each piece is hooked onto its TrainBody, and the coroutines yield a
 * frame whenever about 16 ms have passed since the last yield. The transition coroutines fade out,
 * release comic, stage, data and asset resources, then instantiate the next scene prefab and hand
 * control to it through a completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class cGameMgr : SingletonMonoBehaviour<cGameMgr>
{
    /// <summary>
    /// Must finish before the create methods run, because they fetch these resources by name
    /// through GetLoadData. Names that mDataMgr already reports as loaded are skipped. Only one of
    /// the narrow or standard track model lists is loaded, chosen by IsNarrowTrack at call time, so
    /// the narrow flag has to be set before this and left unchanged until __CreateTrain reads it.
    /// </summary>
    IEnumerator LoadBtlTrainMdl(TrainOrg t)
    {
        for (int i = 0; i < t.mBtlTrain.OrgInfo.BodyList.Length; i++)
        {
            if (!mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.BodyList[i]))
            {
                // Each load is awaited before the next one starts, so resources load one at a
                // time. The loaded result is handed to LoadData.
                yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.BodyList[i], LoadData));
            }
        }
        for (int i = 0; i < t.mBtlTrain.OrgInfo.BodyMdlList.Length; i++)
        {
            if (!mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.BodyMdlList[i]))
            {
                yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.BodyMdlList[i], LoadData));
            }
        }
        for (int i = 0; i < t.mBtlTrain.OrgInfo.pNotch_Info.TrackName.Length; i++)
        {
            if (!mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.pNotch_Info.TrackName[i]))
            {
                yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.pNotch_Info.TrackName[i], LoadData));
            }
        }
        // This is the same flag __CreateTrain checks when it picks LowTrackMdlName or
        // TrackMdlName, so both must see the same value.
        if (IsNarrowTrack())
        {
            for (int i = 0; i < t.mBtlTrain.OrgInfo.pNotch_Info.LowTrackMdlName.Length; i++)
            {
                if (!mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.pNotch_Info.LowTrackMdlName[i]))
                {
                    yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.pNotch_Info.LowTrackMdlName[i], LoadData));
                }
            }
        }
        else
        {
            for (int i = 0; i < t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName.Length; i++)
            {
                if (!mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName[i]))
                {
                    yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName[i], LoadData));
                }
            }
        }
        for (int i = 0; i < t.mBtlTrain.OrgInfo.PantaList.Length; i++)
        {
            if (!mDataMgr.IsLoad(t.mBtlTrain.OrgInfo.PantaList[i]))
            {
                yield return StartCoroutine(Loader.LoadAsync("mdl/" + t.mBtlTrain.OrgInfo.PantaList[i], LoadData));
            }
        }
    }

    /// <summary>
    /// body_index is the car position, and BodyIndexList maps it to an entry of BodyList, so cars
    /// can share one resource. For example, BodyIndexList {0,1,1,0} gives cars 0 and 3 the first
    /// body resource.
    /// </summary>
    TrainBody CreateTrainBody(TrainOrg t, int body_index)
    {
        int body_no = t.mBtlTrain.OrgInfo.BodyIndexList[body_index];
        GameObject body_res = mDataMgr.GetLoadData(t.mBtlTrain.OrgInfo.BodyList[body_no]);
        TrainBody body = MgrInstantiate(body_res).GetComponent<TrainBody>();
        body.gameObject.SetActive(true);
        body.name = t.name + "_Body" + body_index;
        // Each car after the first is initialized with the previous car, so t.BodyList[body_index
        // - 1] must already be filled; both callers create cars in ascending order. Car 0 gets
        // null instead.
        if (body_index > 0)
        {
            body.InitTrainBody(t, body_index, t.BodyList[body_index - 1]);
        }
        else
        {
            body.InitTrainBody(t, body_index, null);
        }

        return body;
    }

    /// <summary>
    /// Uses the same index-map scheme as CreateTrainBody, with BodyMdlIndexList pointing into
    /// BodyMdlList. The new model is passed to InitTransform with the body's MdlTree, and the body
    /// and model then get references to each other through mTrainBodyData and mBody.
    /// </summary>
    TrainBodyData CreateBodyData(TrainOrg t, int index, TrainBody body)
    {
        int bodymdl_no = t.mBtlTrain.OrgInfo.BodyMdlIndexList[index];
        GameObject bodymdl_res = mDataMgr.GetLoadData(t.mBtlTrain.OrgInfo.BodyMdlList[bodymdl_no]);
        TrainBodyData body_data = MgrInstantiate(bodymdl_res).GetComponent<TrainBodyData>();
        body_data.gameObject.SetActive(true);
        InitTransform(body.MdlTree.transform, body_data.transform);
        body.mTrainBodyData = body_data;
        body_data.mBody = body;

        return body_data;
    }

    /// <summary>
    /// An empty PantaIndexList means no car in the organization has a pantograph, and a negative
    /// entry means only this car has none. In both cases m_Panta is set to null, which
    /// __CreateTrain checks before wiring pantograph wheels.
    /// </summary>
    void CreatePanta(TrainOrg t, int index, TrainBody body)
    {
        if (t.mBtlTrain.OrgInfo.PantaIndexList.Length == 0)
        {
            body.m_Panta = null;
            return;
        }
        
        // The entry indexes PantaList. For example, PantaIndexList {-1, 0, -1} gives only the
        // middle car an instance of the first pantograph resource.
        int panta_index = t.mBtlTrain.OrgInfo.PantaIndexList[index];
        if (panta_index < 0)
        {
            body.m_Panta = null;
            return;
        }
        GameObject panta_res = mDataMgr.GetLoadData(t.mBtlTrain.OrgInfo.PantaList[panta_index]);
        PantaData panta = MgrInstantiate(panta_res).GetComponent<PantaData>();
        panta.gameObject.SetActive(true);
        InitTransform(body.PantaTree.transform, panta.transform);
        body.m_Panta = panta;
    }

    //メニュー用
    public IEnumerator _CreateMenuTrain(TrainOrg t, SelectTrain parent)
    {
        //NOTCH Nullなら帰る
        if (t.mBtlTrain.OrgInfo.pNotch_Info == null)
        {
            // Notch info supplies the track count and the track and track model names used below,
            // so nothing is built without it.
            Debug.LogError(t.name + " Notch Null!!");
            yield break;
        }

        // st marks the start of the current time slice. Each check below yields one frame once
        // 0.016 s, roughly one frame at 60 fps, has passed, then starts a new slice.
        float st = Time.realtimeSinceStartup;

        //Body作成
        TrainBody body = CreateTrainBody(t, 0);
        InitTransform(parent.transform, body.transform);
        // The menu shows a single car, so BodyList and LideOnPlayTime hold one entry each.
        t.BodyList = new TrainBody[1];
        t.BodyList[0] = body;
        parent.Body = body;

        t.LideOnPlayTime = new float[1];

        //BodyLod1つ
        TrainBodyData bodydata = CreateBodyData(t, 0, body);
        bodydata.SetMenuMode(t);

        float t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        //パンタ
        CreatePanta(t, 0, body);

        // TrackCnt is the number of track units per car and bounds both loops below.
        int track_cnt = t.mBtlTrain.OrgInfo.pNotch_Info.TrackCnt;

        //レール1つ
        int track_resid = t.mBtlTrain.OrgInfo.TrackIndexList[0];
        // The menu reuses the loaded track resource object itself rather than an instance of it.
        // Every slot of the car points at that one object, and its ParentBody is set to the menu
        // car.
        TrainTrack track = mDataMgr.GetLoadData(t.mBtlTrain.OrgInfo.pNotch_Info.TrackName[track_resid]).GetComponent<TrainTrack>();
        for (int i = 0; i < track_cnt; i++)
        {
            // Because i < track_cnt here, i % track_cnt is just i.
            t.BodyList[0].m_Track[i % track_cnt] = track;
            track.ParentBody = t.BodyList[0];
        }

        //レールモデル　2つ
        for (int i = 0; i < track_cnt; i++)
        {
            // The i-th entry of TrackMdlIndexList selects a TrackMdlName entry. The menu always
            // reads the standard list, never the narrow one.
            int mdl_no = t.mBtlTrain.OrgInfo.TrackMdlIndexList[i];
            GameObject mdl_res = mDataMgr.GetLoadData(t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName[mdl_no]);
            // A missing model is only logged with its name.
            if (mdl_res == null)
            {
                Debug.LogError(t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName[mdl_no] + " Null!!");
            }
            TrackMdlData trackmdl = MgrInstantiate(mdl_res).GetComponent<TrackMdlData>();
            trackmdl.gameObject.SetActive(true);
            trackmdl.Create();

            // The first track model is parented under the body's FT and every later one under BT,
            // so with two track units that gives one front and one back.
            if (i == 0)
            {
                trackmdl.transform.parent = body.FT.transform;
            }
            else
            {
                trackmdl.transform.parent = body.BT.transform;
            }
            // Each model is lowered by the track's TrackHight and given zero rotation relative to
            // its new parent.
            trackmdl.transform.localPosition = new Vector3(0, -track.TrackHight, 0);
            trackmdl.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        // Passes -1 where __CreateTrain passes a real train slot index.
        t.Init(-1, true);

        t.LoadAssetBundle();

        //レイヤー追加
        body.CreateChangeLayerList(LayerMask.NameToLayer("TrainMdl"));
        body.CreateLongChangeLayerList(LayerMask.NameToLayer("LongScene"));

        // Runs after both layer lists are built for the car.
        body.TrainOrgCreateComp();

        bodydata.StopRainParticle();
        t.SetBodyColor(0);

        // Set last, so it is true only once every step above has run.
        t.IsCreateComp = true;
    }

    //訓練/ゲーム用
    public IEnumerator _CreateTrain(Define.eOrg org, int train_index)
    {
        // The organization comes from mDataMgr by train_index; org is only used in the error
        // message.
        TrainOrg t = mDataMgr.GetBtlTrainOrg(train_index);

        //エラー停止
        if (t == null)
        {
            Debug.LogError(org.ToString() + " Null!!");
            yield break;
        }

        yield return StartCoroutine(__CreateTrain(t, train_index));
    }

    /// <summary>
    /// The order of steps matters. Bodies come first because model, pantograph and track placement
    /// all index t.BodyList, and tracks come before track models because the models attach to
    /// m_Track. Track links and drift tracks come after t.Init, and layers and colour come last.
    /// </summary>
    IEnumerator __CreateTrain(TrainOrg t, int train_index)
    {
        float st = Time.realtimeSinceStartup;

        // Holds the list entry currently being resolved in each of the two track loops.
        int old_track_index = 0;//使いまわしで両数多い時高速化

        //編成建てたい
        CreateLengthChecker();
        CreateTrackSpring();

        // Slots are sized by OrgCnt, while the loop below fills one slot per BodyIndexList entry.
        t.BodyList = new TrainBody[t.mBtlTrain.OrgInfo.OrgCnt];
        t.LideOnPlayTime = new float[t.mBtlTrain.OrgInfo.OrgCnt];

        //列車本体作成
        float t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        //Body本体作成
        for (int i = 0; i < t.mBtlTrain.OrgInfo.BodyIndexList.Length; i++)
        {
            TrainBody body = CreateTrainBody(t, i);
            InitTransform(t.transform, body.transform);
            t.BodyList[i] = body;
        }

        //Bodyモデル作成
        t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        // Model i is attached to car i.
        for (int i = 0; i < t.mBtlTrain.OrgInfo.BodyMdlIndexList.Length; i++)
        {
            CreateBodyData(t, i, t.BodyList[i]);
        }

        //パンタ作成
        t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        for (int i = 0; i < t.mBtlTrain.OrgInfo.PantaIndexList.Length; i++)
        {
            CreatePanta(t, i, t.BodyList[i]);
        }

        //Track作成
        t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        // Track i belongs to car i / track_cnt at slot i % track_cnt. For example, with track_cnt
        // 2, track 5 goes to car 2 at slot 1.
        int track_cnt = t.mBtlTrain.OrgInfo.pNotch_Info.TrackCnt;
        for (int i = 0; i < t.mBtlTrain.OrgInfo.TrackIndexList.Length; i++)
        {
            old_track_index = t.mBtlTrain.OrgInfo.TrackIndexList[i];
            GameObject track_res = mDataMgr.GetLoadData(t.mBtlTrain.OrgInfo.pNotch_Info.TrackName[old_track_index]);
            TrainTrack track = MgrInstantiate(track_res).GetComponent<TrainTrack>();
            // Rail width is 1.8 when the narrow flag is set and 2.3 otherwise; the drift tracks
            // below use the same rule.
            if (IsNarrowTrack())
            {
                track.SetRailW(1.8f);
            }
            else
            {
                track.SetRailW(2.3f);
            }
            track.name = track + i.ToString();
            track.gameObject.SetActive(true);
            track.transform.parent = t.BodyList[i / track_cnt].transform;
            t.BodyList[i / track_cnt].m_Track[i % track_cnt] = track;
            track.ParentBody = t.BodyList[i / track_cnt];
            // Slot 0 supplies the car's front drift points FR and FL, and every other slot
            // supplies the back points BR and BL. With more than two slots, the last slot's values
            // remain.
            if (i % track_cnt == 0)
            {
                track.ParentBody.DriftFR = track.DriftFR;
                track.ParentBody.DriftFL = track.DriftFL;
            }
            else
            {
                track.ParentBody.DriftBR = track.DriftBR;
                track.ParentBody.DriftBL = track.DriftBL;
            }
        }//i

        t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        string res_name = "";
        //TrackMdl作成
        for (int i = 0; i < t.mBtlTrain.OrgInfo.TrackMdlIndexList.Length; i++)
        {
            // Uses the same car and slot mapping as the track loop. Each model goes under the
            // matching track's MdlTree, so that loop must run first. The list is picked by the
            // narrow flag, as in LoadBtlTrainMdl.
            old_track_index = t.mBtlTrain.OrgInfo.TrackMdlIndexList[i];
            if (IsNarrowTrack())
            {
                res_name = t.mBtlTrain.OrgInfo.pNotch_Info.LowTrackMdlName[old_track_index];
            }
            else
            {
                res_name = t.mBtlTrain.OrgInfo.pNotch_Info.TrackMdlName[old_track_index];
            }
            GameObject track_mdl_res = mDataMgr.GetLoadData(res_name);
            TrackMdlData track_mdl = MgrInstantiate(track_mdl_res).GetComponent<TrackMdlData>();
            track_mdl.gameObject.SetActive(true);
            track_mdl.Create();
            InitTransform(t.BodyList[i / track_cnt].m_Track[i % track_cnt].MdlTree.transform, track_mdl.transform);
            t.BodyList[i / track_cnt].m_Track[i % track_cnt].mTrackMdlData = track_mdl;
        }//i

        t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        //各編成初期化
        t.Init(train_index, true);

        //プレイヤー編成なら走行音設定
        if (train_index == 0)
        {
            // Only the player's train, index 0, takes the running sound, and only when TrainUI
            // exists.
            if (TrainUI != null)
            {
                t.mTrainSound = TrainUI.mTrainSound;
            }
        }

        //カメラターゲット
        t.BodyList[0].CreateCamTarget();

        //ドリフトレール作成
        t_time = Time.realtimeSinceStartup - st;
        if (t_time >= 0.016f)
        {
            yield return null;
            st = Time.realtimeSinceStartup;
        }

        //各Body初期化
        for (int i = 0; i < t.BodyList.Length; i++)
        {
            // Every car gets an extra instance of the first track resource, TrackName[0]. It is
            // flagged IsDriftTrack and stored as the car's DriftTrack.
            GameObject drift_track_res = mDataMgr.GetLoadData(t.mBtlTrain.OrgInfo.pNotch_Info.TrackName[0]);
            TrainTrack track = MgrInstantiate(drift_track_res).GetComponent<TrainTrack>();
            if (IsNarrowTrack())
            {
                track.SetRailW(1.8f);
            }
            else
            {
                track.SetRailW(2.3f);
            }
            track.name = "DriftTrack" + i;
            InitTransform(t.BodyList[i].transform, track.transform);
            track.IsDriftTrack = true;
            t.BodyList[i].DriftTrack = track;

            // With one track per car, slot 0 has no back track. Otherwise slots 0 and 1 are linked
            // both ways and slot 1 gets index 1; slots beyond 1 are not linked here.
            if (t.IsOneTrack())
            {
                t.BodyList[i].m_Track[0].BackTrack = null;
            }
            else
            {
                t.BodyList[i].m_Track[0].BackTrack = t.BodyList[i].m_Track[1];
                t.BodyList[i].m_Track[1].ParentTrack = t.BodyList[i].m_Track[0];
                t.BodyList[i].m_Track[1].TrackIndex = 1;
            }
            t.BodyList[i].m_Track[0].TrackIndex = 0;

            // Called only after the links and indexes above are set on the car's tracks.
            t.BodyList[i].InitTrackParam();

            if (t.BodyList[i].m_Panta != null)
            {
                // For each pantograph element j, TrackIndex[j] picks one of the car's tracks. That
                // track's FrontWheel and its PrevWheel become the element's ChkWheel pair.
                t.BodyList[i].m_Panta.CreatePanta();

                for (int j = 0; j < t.BodyList[i].m_Panta.mPanta.Length; j++)
                {
                    int track_index = t.BodyList[i].m_Panta.TrackIndex[j];
                    List<TrainWheel> twl = new List<TrainWheel>();
                    twl.Add(t.BodyList[i].m_Track[track_index].FrontWheel);
                    twl.Add(t.BodyList[i].m_Track[track_index].FrontWheel.PrevWheel);
                    t.BodyList[i].m_Panta.mPanta[j].ChkWheel = twl.ToArray();
                }
            }
        }

        //アセットバンドル
        t.LoadAssetBundle();

        //レイヤー追加
        int trainmdl_layer = LayerMask.NameToLayer("TrainMdl");
        int longscene_layer = LayerMask.NameToLayer("LongScene");
        // Layer numbers are looked up once outside the loop and applied to every car, each
        // followed by its TrainOrgCreateComp.
        for (int i = 0; i < t.BodyList.Length; i++)
        {
            t.BodyList[i].CreateChangeLayerList(trainmdl_layer);
            t.BodyList[i].CreateLongChangeLayerList(longscene_layer);

            t.BodyList[i].TrainOrgCreateComp();
        }
        // Colour is applied once, after every car has completed creation.
        t.SetBodyColor(0);

        t.IsCreateComp = true;
    }

    /// <summary>
    /// With flg true, the main camera and mLineWork objects are switched off. mListener.enabled is
    /// set to flg directly, the opposite of those two objects.
    /// </summary>
    public void Stop3D(bool flg)
    {
        //カメラを止める
        mMainCamera.gameObject.SetActive(!flg);

        mLineWork.gameObject.SetActive(!flg);

        //リスナー入れてる物を消す
        mListener.enabled = flg;
    }

    //フラグ設定
    public void SetTrainFlg(int train_no, ulong train_flg, bool flg)
    {
        // Does nothing when GetTrainOrg returns null; GetTrainOrg has already logged the error in
        // that case.
        TrainOrg t = GetTrainOrg(train_no);
        if (t != null)
        {
            t.mBtlTrain.SetFlg(train_flg, flg);
        }
    }

    /// <summary>
    /// Both the train and mRailMgr are required. The rail line and position p are set before
    /// InitPos, which places the train using them.
    /// </summary>
    public void ToRail(int train_no, int rail, int rail_no, float p)
    {
        TrainOrg t = GetTrainOrg(train_no);
        if (t != null && mRailMgr != null)
        {
            RailLine line = mRailMgr.GetRailLine(rail, rail_no);
            if (line != null)
            {
                t.SetTopRail = line;
                t.SetRailPos = p;
                t.InitPos();
            }
            else
            {
                Debug.LogError("RailLine!!");
            }
        }
        else
        {
            // This branch also runs when only mRailMgr is missing, yet the message still mentions
            // the org.
            Debug.Log("ToRail " + rail + "/" + rail_no + " org Null!!");
        }
    }

    public TrainOrg GetTrainOrg(int train_no)
    {
        // Valid numbers run from 0 to Length-1. The log shows the requested number and the current
        // count, which is 0 when the array is null; for example, train_no 3 with two organizations
        // logs "3/2".
        if (mTrainOrg == null || train_no < 0 || train_no >= mTrainOrg.Length)
        {
            Debug.LogError("GetTrainOrg!! " + train_no + "/" + (mTrainOrg != null ? mTrainOrg.Length : 0));
            return null;
        }

        // Can still return null if that slot holds no organization.
        return mTrainOrg[train_no];
    }

    //屏気装置作る
    public void CreateYakei()
    {
        // The old sky object is destroyed first, so only one exists at a time. The new prefab is
        // created under this transform and becomes the camera's SkyObject.
        DestroyYakei();

        mMainCamera.SkyObject = CreateObject("Prefab/TQ_Yakei", transform);
        mYakei = mMainCamera.SkyObject.GetComponent<YakeiDoom>();
        mYakei.transform.localScale = yakei_scale;

        // Only entries with a negative rail_no are used here. Event types 100, 101 and 102 go to
        // SetCityPos, SetCityScale and SetMountPos, and any other type is ignored.
        for (int i = 0; i < mComicMgr.RainList.Count; i++)
        {
            //レールなしなら屏気装置のなんか
            if (mComicMgr.RainList[i].rail_no < 0)
            {
                if (mComicMgr.RainList[i].event_type == 100)
                {
                    mYakei.SetCityPos(mComicMgr.RainList[i]);
                }
                else if (mComicMgr.RainList[i].event_type == 101)
                {
                    mYakei.SetCityScale(mComicMgr.RainList[i]);
                }
                else if (mComicMgr.RainList[i].event_type == 102)
                {
                    mYakei.SetMountPos(mComicMgr.RainList[i]);
                }
            }
        }
    }

    //屏気装置消す
    public void DestroyYakei()
    {
        if (mMainCamera.SkyObject != null)
        {
            // DestroyImmediate removes the object at once, before CreateYakei makes a replacement
            // in the same call.
            DestroyImmediate(mMainCamera.SkyObject);
            mMainCamera.SkyObject = null;
        }

        // mYakei is cleared even when no sky object existed.
        mYakei = null;
    }

    //エフェクト外し
    public void ChangeCamEffect()
    {
        //サイバースペースのエフェクト
        if (mSaveData.IsLightEffect())
        {
            // All three effect cameras follow the save data's IsLightEffect setting together.
            mSceneMgr.LightCam.enabled = true;
            mSceneMgr.RefLightCam.enabled = true;
            mSceneMgr.DustCam.enabled = true;
        }
        else
        {
            mSceneMgr.LightCam.enabled = false;
            mSceneMgr.RefLightCam.enabled = false;
            mSceneMgr.DustCam.enabled = false;
        }
    }


    //trainフラグ(狭軌検査)
    public void SetNarrowTrack(bool flg)
    {
        // IsNarrow is read by LoadBtlTrainMdl and __CreateTrain to choose track model lists and
        // rail width.
        IsNarrow = flg;
    }
    public bool IsNarrowTrack()
    {
        return IsNarrow;
    }

    //trainフラグ(矩形)
    public void SetRectTrain(bool flg)
    {
        // The transitions to the menu and to the opening reset this flag to false.
        IsRectTrain = flg;
    }
    public bool IsTrainRect()
    {
        return IsRectTrain;
    }

    /// <summary>
    /// Forwards the asset's text to the string overload.
    /// </summary>
    public string[] ReadTblLine(TextAsset t)
    {
        return ReadTblLine(t.text);
    }

    /// <summary>
    /// Returns the non-comment lines of a table. A null input is logged and returns null.
    /// </summary>
    public string[] ReadTblLine(string t)
    {
        //データなかったら帰る
        if (t == null)
        {
            Debug.LogError("ReadTblLine Err!!");
            return null;
        }

        //csv読み込み
        string[] text_split = { "\r", "\n" };
        // Splitting on both "\r" and "\n" with RemoveEmptyEntries handles both CRLF and LF endings
        // without leaving blank entries.
        string[] test = t.Split(text_split, System.StringSplitOptions.RemoveEmptyEntries);
        List<string> result = new List<string>();
        for (int i = 0; i < test.Length; i++)
        {
            // Drops lines of one character or less and lines starting with "//". For example,
            // "a,b\r\n//x\r\n1\r\nc" yields {"a,b","c"}.
            if (test[i].Length > 1 && test[i].StartsWith("//") == false)
            {
                result.Add(test[i]);
            }
        }

        return result.ToArray();

    }

    /// <summary>
    /// Splits only on "\n", applies the same length and comment filter, then splits each kept row
    /// on "\r" and tab. The cells of all rows are flattened into one array, so row boundaries are
    /// lost: "a\tb\r\nc\td" yields {"a","b","c","d"}. A null input returns null without logging.
    /// </summary>
    public string[] ReadTbl(string t)
    {
        //データなかったら帰る
        if (t == null)
        {
            return null;
        }

        // 行で分ける
        var tes = t.Split('\n');

        List<string> spl = new List<string>();
        for (int j = 0; j < tes.Length; j++)
        {
            // 行が長いとき
            if (tes[j].Length > 1 && tes[j].StartsWith("//") == false)
            {
                // さらにタブで分ける
                string[] text_split = { "\r", "\t" };
                // A trailing "\r" is removed here, after the length check, so a line such as "x\r"
                // counts as two characters and is kept.
                var tdata = tes[j].Split(text_split, System.StringSplitOptions.RemoveEmptyEntries);

                // リストに入れる
                spl.AddRange(tdata);
            }
        }

        //メモリ上げる
        tes = null;

        return spl.ToArray();
    }

    /// <summary>
    /// Each field is checked, destroyed and set to null, so repeated calls are skipped for fields
    /// already cleared. TrainUI.Remove runs before its object is destroyed, and the train
    /// organizations are removed last.
    /// </summary>
    void DestroyGameObject()
    {
        if (StName != null)
        {
            Destroy(StName.gameObject);
            StName = null;
        }
        if (TrainUI != null)
        {
            TrainUI.Remove();
            Destroy(TrainUI.gameObject);
            TrainUI = null;
        }
        if (mRailMgr != null)
        {
            mRailMgr.Remove();
        }

        if (mMainCamera != null)
        {
            mMainCamera.RemoveEffectCamera();
        }

        if (mTrackBomPrefab != null)
        {
            DestroyImmediate(mTrackBomPrefab.gameObject);
            mTrackBomPrefab = null;
        }


        if (BodyHitParticle != null)
        {
            DestroyImmediate(BodyHitParticle.gameObject);
            BodyHitParticle = null;
        }

        if (BodyFireParticle != null)
        {
            DestroyImmediate(BodyFireParticle.gameObject);
            BodyFireParticle = null;
        }

        if (PantaSparkParticle != null)
        {
            DestroyImmediate(PantaSparkParticle.gameObject);
            PantaSparkParticle = null;
        }

        if (TrackFire_L != null)
        {
            DestroyImmediate(TrackFire_L.gameObject);
            TrackFire_L = null;
        }

        if (TrackFire_R != null)
        {
            DestroyImmediate(TrackFire_R.gameObject);
            TrackFire_R = null;
        }

        //残ってるものを削除
        RemoveInstantiateGameObject();

        DestroyYakei();

        RemoveGamePause();

        //trainAuraのマテリアル外す
        RemovedTrainAura();

        DestroyTrainOrg();
    }

    //ゲーム関係のオブジェクト削除
    void DestroyTrainOrg()
    {
        // The data manager's organization list is cleared before the objects are destroyed.
        // mTrainOrg becomes null, so GetTrainOrg logs an error until new organizations exist.
        mDataMgr.ClearBtlTrainOrg();
        if (mTrainOrg != null)
        {
            for (int i = 0; i < mTrainOrg.Length; i++)
            {
                if (mTrainOrg[i] != null)
                {
                    // Unity's Destroy takes effect at the end of the frame, unlike the
                    // DestroyImmediate calls used for the particle objects above.
                    Destroy(mTrainOrg[i].gameObject);
                }
            }
            mTrainOrg = null;
        }
    }

    void ReleaseComicRes()
    {
        // Releases the stage BGM before its name list is cleared.
        ReleaseStageBGM();

        StageBGMName.Clear();

        if (mStageTblMgr != null)
        {
            mStageTblMgr.Remove();
        }

        mComicMgr.Remove();
    }

    //ステージ変わるたびに削除
    void ReleaseGameRes()
    {
        // Resets flags, data, scene, rail and model managers, then destroys game objects.
        // ClearMover and the garbage collection run after those references are dropped.
        MgrFlg.Init();

        mDataMgr.Remove();
        mSceneMgr.Init();
        mRailMgr.DeleteKoukoku();
        mRailMgr.DeleteRailList();
        mAmbMgr.DeleteAmbList();
        mMdlMgr.DeleteMdlList();
        if (FVTMgr != null)
        {
            FVTMgr.Remove();
        }

        //ゲーム関係のオブジェクト削除
        DestroyGameObject();

        //一旦リフレッシュ
        if (mRailMgr.mRailBlockMgr != null)
        {
            mRailMgr.mRailBlockMgr.ClearMover();
        }

        System.GC.Collect();
    }

    /// <summary>
    /// Returns the three rain transforms to their parents' origin with no rotation, sets OutCamFlg
    /// and clears IsScriptRain.
    /// </summary>
    void InitRain()
    {
        OutCamFlg = true;
        mSceneMgr.RainTree.localPosition = Vector3.zero;
        mSceneMgr.RainTree.localRotation = Quaternion.identity;
        mSceneMgr.RainDirTree.localPosition = Vector3.zero;
        mSceneMgr.RainDirTree.localRotation = Quaternion.identity;
        mSceneMgr.RainRot.localPosition = Vector3.zero;
        mSceneMgr.RainRot.localRotation = Quaternion.identity;

        SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsScriptRain = false;
    }

    //メニューに変わるよ
    public void toMenu()
    {
        // no_pause is set before the transition coroutine starts and is cleared in CreateMenuComp
        // once the menu prefab exists.
        if (mLiveSplit != null)
        {
            mLiveSplit.StopStory();
        }

        no_pause = true;
        StartCoroutine(_tomenu());
    }

    IEnumerator _tomenu()
    {
        //フェードアウト
        if (!mFade.IsFade())
        {
            // Fades out instantly only if no fade is already running, then waits each frame until
            // the fade stops.
            FadeOut(0f);
        }
        while (mFade.IsFadeStop() == false)
        {
            yield return null;
        }

        //ゲームーメニュー
        MgrUpdatePer.Set(1f);

        // Restores normal time speed before the game scene is torn down.
        Time.timeScale = 1;
        mComicMgr.mScriptEngine.EndBlindAtk(0);

        cGameMgr.Instance.mLineWork.Per = 0;
        InitRain();

        //BGM/SE/ALL
        SoundMgr.AllStop();

        yield return null;

        //オープニング削除
        if (mOpening != null)
        {
            mOpening.Remove();
            DestroyImmediate(mOpening.gameObject);
            mOpening = null;
        }
        if (mStaffRoll != null)
        {
            mStaffRoll.Remove();
            DestroyImmediate(mStaffRoll.gameObject);
            mStaffRoll = null;
        }

        //リソース削除
        ReleaseComicRes();
        // Comic resources are released before game resources. The material manager then drops
        // materials, textures, sprites and asset bundles before Loader.UnLoadAll.
        ReleaseGameRes();

        mMaterialMgr.RemoveMat();
        mMaterialMgr.RemoveTex();
        mMaterialMgr.RemoveSprite();
        mMaterialMgr.RemoveAssetBundle();

        //開放処理
        Loader.UnLoadAll();

        // Resets the opening flag, the rect-train flag and TrainUpdate for the menu.
        IsOP = false;
        SetRectTrain(false);
        TrainUpdate = true;

        //霧
        InitFogDensity();

        // The rail block tree is moved back to the world origin.
        mRailMgr.BlockTree.position = Vector3.zero;

        System.GC.Collect();

        //音初期化
        mMsgWnd.SetMenuMode();
        StopTrainSound = true;

        //メニューセット
        mSceneMgr.mSkyObjectCam.ShowSkyBlackBox(false);
        cGameMgr.Instance.mSceneMgr.SetFar(2500f);

        //空削除処理
        Debug.Log("UnloadUnusedAssets Start");
        yield return null;
        // Waits one frame, then polls UnloadUnusedAssets every frame until it reports done, and
        // collects garbage afterwards.
        AsyncOperation unload_async = Resources.UnloadUnusedAssets();
        while (!unload_async.isDone)
        {
            yield return null;
        }

        System.GC.Collect();
        yield return null;

        //コルーチンの最後にスタートしないと、裏でまだ残ってしまう
        yield return StartCoroutine(CreateObjectAsync("Prefab/MenuScene", CreateMenuComp));
    }

    /// <summary>
    /// Completion callback for the menu prefab. It ends the no_pause window opened by toMenu,
    /// removes null textures and starts the menu's own Create coroutine.
    /// </summary>
    void CreateMenuComp(GameObject obj)
    {
        no_pause = false;
        //メニュースタート
        mMenuSceneMgr = obj.GetComponent<MenuSceneMgr>();

        mMaterialMgr.TexNullRemove();

        StartCoroutine(mMenuSceneMgr.Create());
    }

    public void MenuToOP()
    {
        // Ignored while a fade is running, so a second request cannot start another transition.
        if (mFade.IsFade())
        {
            return;
        }
        StartCoroutine(_MenuToOP());
    }

    IEnumerator _MenuToOP()
    {
        // Fades to the black sprite over 1 s and waits for the fade to finish. Sound is then
        // reset, the title call clip and bundle are removed, and the URL manager is deactivated
        // before the opening is built.
        ChangeFadeBKSprite();
        FadeOut(1f);
        while (mFade.IsFadeStop() == false)
        {
            yield return null;
        }

        InitSound();

        RemoveAudioClip(SoundMgr.TitleCallVo);
        RemoveAB(SoundMgr.TitleCall, true);

        DeActiveURLMgr();
        toOP();
    }

    /// <summary>
    /// Comic and game resources are released synchronously before the opening coroutine starts.
    /// </summary>
    public void toOP()
    {
        ReleaseComicRes();
        ReleaseGameRes();

        StartCoroutine(_toop());
    }

    IEnumerator _toop()
    {
        // The rail scene is built and awaited before the opening prefab loads. WaitOP is set just
        // before that prefab load.
        IsOP = true;

        InitRain();
        mSceneMgr.StopRain();
        SetRectTrain(false);
        mSceneMgr.mSkyObjectCam.ShowSkyBlackBox(false);
        StageBGMName.Clear();

        //レール情報とる
        yield return StartCoroutine(CreateRailScene());

        WaitOP = true;
        yield return StartCoroutine(CreateObjectAsync("Prefab/OP", CreateOPComp));
    }

    public void LoadOPRail()
    {
        mFade.ShowLoading();

        LoadStageComp = _OPLoadStageComp;
        LoadStage(Loader.LoadString("op_rail", "stagedata"));
    }

    void _OPLoadStageComp(bool flg)
    {
        // The callback is cleared first, so it runs only once per load. On failure, it logs and
        // stops; on success, it clears the rail, ambient and model lists and collects garbage. It
        // then starts stage creation with CreateOPTrain as the completion callback.
        LoadStageComp = null;
        if (!flg)
        {
            Debug.LogError("_LoadStageComp Err!!");
            return;
        }

        mRailMgr.DeleteRailList();
        mAmbMgr.DeleteAmbList();
        mMdlMgr.DeleteMdlList();
        System.GC.Collect();

        StageLoadCompCB = CreateOPTrain;
        StartCoroutine(_CreateStage());
    }

    void CreateOPComp(GameObject obj)
    {
        // The opening object is placed under TitleTree before its Opening component is created.
        InitTransform(TitleTree.transform, obj.transform);

        mOpening = obj.GetComponent<Opening>();
        mOpening.Create();
    }

    public void CreateStaffroll()
    {
        // The staff roll is instantiated only once and Prog is reset to 0 only then. Create runs
        // on every call.
        if (mStaffRoll == null)
        {
            mStaffRoll = CreateObject("Prefab/ED").GetComponent<StaffRoll>();
            InitTransform(TitleTree.transform, mStaffRoll.transform);
            mStaffRoll.Prog = 0;
        }
        mStaffRoll.Create();
    }

    public void GameEnd()
    {
        // AppEnd is set before the coroutine starts, so repeated calls cannot start a second quit.
        if (AppEnd)
        {
            return;
        }
        AppEnd = true;
        StartCoroutine(_GameEnd());
    }

    IEnumerator _GameEnd()
    {
        // The fade and the BGM stop both run over 1 s, and the application quits only after the
        // fade stops.
        FadeOut(1f);
        StopAllBGM(1f);

        while (mFade.IsFadeStop() == false)
        {
            yield return null;
        }

        Application.Quit();
    }
}
