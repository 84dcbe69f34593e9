/*
 * Drives one train's sounds in three phases: loading its vehicle-specific sounds once, updating
 * volume and playback on each call, and playing one-shot effects. LoadSound scans the selected
 * trains to decide which extra sounds (turbine, KQ, UV and others) the shared SoundMgr must load.
 * It activates the matching audio objects, requests rain when the story has it, and starts the
 * motor load, whose completion comes back through LoadEndMoter. UpdateSound then derives volumes
 * from speed, master volume and the bridge and rain ramps. Unless flag 0x4000 is set, it also
 * moves the motor loop to the current notch and chains running clips. Remove releases what
 * LoadSound acquired.
 */
using System;
using UnityEngine;

/// <summary>
/// Nearly every method reaches the SoundMgr on the cGameMgr singleton; most one-shot players return
/// silently when that SoundMgr is null.
/// </summary>
public class TrainSound : ClassBase
{

    /// <summary>
    /// UpdateRunSound queues the next running clip on this source only after the previous clip has
    /// finished, so its isPlaying state paces the clip chain.
    /// </summary>
    public AudioSource                  mAudio;       // 走行音
    public AudioSource                  mBridghAudio; // 鉄橋音
    public AudioSource                  mSEAudio;           // 効果音ＳＥ
    public AudioSource                  mClashAudio;           // 効果音ＳＥ
    /// <summary>
    /// Looped rain player; UpdateSound overrides its volume on every call, so RainSE only has to
    /// start it.
    /// </summary>
    public BGMPlayer                    mRainAudio;
    public BGM                          RainBGM;          // 雨音
    /// <summary>
    /// LoadSound activates EngineAudio, TarbinAudio and TarbinEndAudio only when they are needed;
    /// UpdateSound reads EngineAudio's active state to choose between turbine and UV volume
    /// handling.
    /// </summary>
    public BGMPlayer                    EngineAudio;
    public BGMPlayer                    TarbinAudio;
    public AudioSource                  TarbinEndAudio;
    public AudioSource                  KQAudio;
    AudioClip                           KQVVVF;          // ＶＶＶＦ音

    public AudioClip[]                  mClipList;
    /// <summary>
    /// Indexed with PlayClipNo, which is clamped only against mClipList, so this array needs at
    /// least as many entries as mClipList.
    /// </summary>
    public AudioClip[]                  mBridghClipList;

    /// <summary>
    /// Supplies the km value from which UpdateRunSound picks the running clip.
    /// </summary>
    public TrainUI                      mTrainUI;

    /// <summary>
    /// Set by LoadEndMoter once this object's own MoterSound has loaded; nothing in this class
    /// resets it.
    /// </summary>
    public bool                         IsMoter;          // モーター音が読み込まれたか

    public BGMPlayer                    MoterPlayer;      // モーター音声制御

    public float                        Vol;          // ボリューム値

    public float                        Speed;                // 速度
    /// <summary>
    /// Kept between calls, so PlayBridgh also uses the index left by the latest UpdateRunSound.
    /// </summary>
    public int                          PlayClipNo;           // 再生するクリップ

    [Button("StartRain", "雨音開始", new object[] { })] public int _rain_start;

    /// <summary>
    /// Each flag is recomputed by its ChkLoad method during LoadSound; UpdateSound and UpdateMoter
    /// read the turbine, KQ and UV flags afterwards.
    /// </summary>
    bool is_load_tarbine = false;
    bool is_load_kq = false;
    bool is_load_jr223 = false;
    bool is_load_musky = false;
    bool is_load_maroon = false;
    bool is_load_uv = false;
    bool is_load_h2300 = false;
    bool is_load_k800 = false;
    bool is_load_pano = false;
    bool is_load_ae86 = false;
    bool is_load_deki = false;
    /// <summary>
    /// Bridge flag from the previous UpdateSound call, used to detect the moment the train enters a
    /// bridge.
    /// </summary>
    bool old_bridgh;
    public float TarbineSoundVol;

    // エンジン音再生開始
    public void PlayEngine()
    {
        // Returns early when the loop is already playing, so repeated calls do not restart it, and
        // also returns when no engine sound has been loaded.
        if (EngineAudio.IsPlay() ||
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.EngineSound == null)
        {
            return;
        }
        EngineAudio.Play(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.EngineSound.loop,
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.EngineSound.sound_table,
            true, 100.0f);
    }

    // 起動時初期化
    void Awake()
    {
        Init();
    }

    // 初期化
    public void Init()
    {
        // Both ramps start at zero, so bridge and rain stay silent until UpdateSound or RainSE
        // raises their targets.
        BridghVol.Set(0.0f);
        RainVol.Set(0.0f);
    }

    public void Remove()
    {
        // Mirrors LoadSound's cleanup, but the jr2000 asset bundle is unloaded whatever trains
        // were selected.
        SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RemoveTarbine();
        // 雨の音削除
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM(RainBGM);

        // モーター音削除
        if (mMoter != null)
        {
            mMoter.Release();
        }

        cGameMgr.Instance.Loader.UnloadAssetBundle("jr2000");

    }

    // 音読み込み開始
    public void LoadSound()
    {
        // Turbine and rain sounds from an earlier load are dropped first, so a new selection does
        // not keep the previous one's sounds.
        SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RemoveTarbine();

        // 雨の音削除
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM(RainBGM);

        // ジェットエンジン音読み込み
        ChkLoadTarbine();

        // ＫＱＶＶＶＦ
        ChkLoadKQ();

        // 223系
        ChkLoadJR223();

        // 551系
        ChkLoadMuSky();

        ChkLoadPano();

        // 初代マルーン
        ChkLoadMaroon();

        // 営団６０００
        ChkUV();

        // 京急K800
        ChkLoadK800();

        ChkLoadH2300();

        ChkLoadAE86();

        ChkLoadDeki();

        // These blocks read the flags that the ChkLoad calls above have just set, so the checks
        // must run first.
        if (is_load_tarbine)
        {
            // Stored here so the turbine level is valid before the first UpdateSound, which
            // recomputes it from the master volume.
            TarbineSoundVol = 
                SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol;
            EngineAudio.gameObject.SetActive(true);
            TarbinAudio.gameObject.SetActive(true);
            TarbinEndAudio.gameObject.SetActive(true);
            TarbinEndAudio.clip = 
                SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbinEndSE;

            UpdateTarbinVol(SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol);
        }
        if (is_load_kq)
        {
            KQAudio.gameObject.SetActive(true);
            KQAudio.clip = SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.KQVVVF;
            UpdateKQVol(SingletonMonoBehaviour<cGameMgr>.Instance.MasterKQVol);
        }
        // The UV motor is played through TarbinAudio by UV_Play, so only that object is activated;
        // EngineAudio stays inactive, which sends UpdateSound down its UV volume branch.
        if (is_load_uv)
        {
            TarbinAudio.gameObject.SetActive(true);

        }

        // 雨音読み込み
        StoryTbl story_tbl = SingletonMonoBehaviour<cGameMgr>.Instance.SearchStoryTbl(SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory);
        // With no story table, or an IsRain value of 0, no rain is requested; RainSE starts
        // playback only once RainBGM has been delivered through LoadEndBGM.
        if (story_tbl != null && story_tbl.IsRain > 0)
        {
            LoadStartBGM("rain_in");
        }

        // モーターの１つが読み込まれた時に実行する
        // デリゲート設定
        cGameMgr.Instance.LoadMoterComp = LoadEndMoter;
        // The completion delegate is assigned before the load starts so the notification reaches
        // LoadEndMoter; the motor table comes from the first selected train, with default names
        // when no table is found.
        TrainTbl tbl = SingletonMonoBehaviour<cGameMgr>.Instance.SearchTrainTbl(
            SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[0]);
        if(tbl != null){
            SingletonMonoBehaviour<cGameMgr>.Instance.LoadStartMoterSound(tbl.moter_asset, tbl.moter_tbl, tbl.moter_filename, mMoter);
        } else {
            SingletonMonoBehaviour<cGameMgr>.Instance.LoadStartMoterSound("moter", "MoterTbl", "Moter", mMoter);
        }
    }

    private void ChkLoadTarbine()
    {
        is_load_tarbine = false;
        // Any match among the selected trains is enough; Deki triggers the turbine load here and
        // also its own load in ChkLoadDeki.
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.JR2000 ||
                SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.Deki)
            {
                is_load_tarbine = true;
                break;
            }
        }
        if (is_load_tarbine)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadTarbine();
        }
    }

    private void ChkLoadKQ()
    {
        is_load_kq = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            // Either KQ variant loads the same VVVF clip.
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.KQ2199 ||
                SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.KQ21XX)
            {
                is_load_kq = true;
                break;
            }
        }
        if (is_load_kq)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadKQVVVF();
        }
    }

    private void ChkLoadJR223()
    {
        is_load_jr223 = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.JR223)
            {
                is_load_jr223 = true;
                break;
            }
        }
        if (is_load_jr223)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Load223Hone();
        }
    }

    private void ChkLoadMuSky()
    {
        is_load_musky = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.Mu2000)
            {
                is_load_musky = true;
                break;
            }
        }
        if (is_load_musky)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadMuHone();
        }
    }

    private void ChkLoadMaroon()
    {
        is_load_maroon = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.H7001)
            {
                is_load_maroon = true;
                break;
            }
        }
        if (is_load_maroon)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadMaroon();
        }
    }

    private void ChkUV()
    {
        is_load_uv = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.Arban21000R)
            {
                is_load_uv = true;
                break;
            }
        }
        if (is_load_uv)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadUV();
        }
    }

    private void ChkLoadH2300()
    {
        is_load_h2300 = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.H2300)
            {
                is_load_h2300 = true;
                break;
            }
        }
        if (is_load_h2300)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadH2300Hone();
        }
    }

    private void ChkLoadK800()
    {
        is_load_k800 = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            // Either of the two K800 identifiers triggers the same load.
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.K800 ||
                SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.K80)
            {
                is_load_k800 = true;
                break;
            }
        }
        if (is_load_k800)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadK800Hone();
        }
    }

    private void ChkLoadPano()
    {
        is_load_pano = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.Pano)
            {
                is_load_pano = true;
                break;
            }
        }
        if (is_load_pano)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadPanoHone();
        }
    }

    private void ChkLoadAE86()
    {
        is_load_ae86 = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.AE86)
            {
                is_load_ae86 = true;
                break;
            }
        }
        if (is_load_ae86)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadAE86();
        }
    }

    private void ChkLoadDeki()
    {
        is_load_deki = false;
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length; i++)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain[i] == Define.eOrg.Deki)
            {
                is_load_deki = true;
                break;
            }
        }
        if (is_load_deki)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LoadDeki();
        }
    }

    // デリゲート関数
    public void LoadEndMoter(string name, MoterSound moter)
    {
        // 自分の音を読み込んだ際にのみ実行
        if (moter != mMoter)
        {
            // The completion callback can report MoterSound instances that belong to other
            // objects; the reference comparison keeps IsMoter tied to this object's own motor.
            return;
        }
        IsMoter = true;
    }


    // 雨の音読み込みの通知を受け取る
    public override void LoadEndBGM(string bgm_name, BGM bgm)
    {
        // 雨音
        if(bgm_name=="rain_in"){
            // Unsubscribes once the rain sound arrives so later BGM completions are not handled
            // here; completions under other names are ignored and the subscription stays.
            SingletonMonoBehaviour<cGameMgr>.Instance.LoadBGMComp -= LoadEndBGM;
            RainBGM = bgm;
        }
    }

    // 雨の音を再生する
    public void RainSE(float vol, float t)
    {
        // The target is the requested level times the master rain volume, reached over time t by
        // the ramp, which UpdateSound advances.
        RainVol.Set(cInter.eInter.eSub, vol * SingletonMonoBehaviour<cGameMgr>.Instance.MasterRainVol, t);

        // Starts the loop only once; later calls only change the ramp target.
        if (!mRainAudio.IsPlay() && RainBGM != null)
        {
            mRainAudio.Play(RainBGM.loop, RainBGM.sound_table, true, 0.0f);
        }
    }

    // 雨の音を停止する
    public void StopRain(float t)
    {
        mRainAudio.Stop(t);

    }

    // 走行音の更新
    public void UpdateSound(float update_speed, TrainOrg train)
    {
        if (train == null)
        {
            return;
        }

        // Train speed is used directly as the running volume and is clamped to the range 0 to 1
        // below.
        Vol = train.GetSpeed();
        // Flag 0x4000 mutes the running volume here and also ends the update early, before the
        // motor and running-clip steps.
        if (train.mBtlTrain.ChkFlg(0x4000))
        {
            Vol = 0;
        }

        // 爆散中かクラッシュ中ならボリューム０
        if (train.GetTopTrainBody().ChkBtlFlg(
            TrainBody.eTrailBtlFlg.eTBF_DOSAN_SKY,
            TrainBody.eTrailBtlFlg.eTBF_CLASH_STOP,
            TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY))
        {
            Vol = 0;
        }

        // 鉄橋走行中
        if (train.mBtlTrain.ChkFlg(0x400))
        {
            // On a bridge the bridge ramp is driven toward full volume; off a bridge it is driven
            // back toward silence.
            BridghVol.MathChangeEnd(cInter.eInter.eSub, 1.0f, 0.0f, false);
            // On entering a bridge, PlayBridgh runs at once instead of waiting for the current
            // running clip to finish.
            if (!old_bridgh)
            {
                PlayBridgh();
            }
            old_bridgh = true;
        }
        else
        {
            BridghVol.MathChangeEnd(cInter.eInter.eSub, 0.0f, 1.0f, false);
            old_bridgh = false;
        }

        // Both ramps advance on every call by update_speed, even though RainSE is the only code
        // that sets the rain target.
        BridghVol.UpDate(update_speed);
        RainVol.UpDate(update_speed);

        // ボリューム
        if (Vol < 0)
        {
            Vol = 0;
        }
        if (Vol >= 1.0f)
        {
            Vol = 1.0f;
        }

        mgr_vol = SingletonMonoBehaviour<cGameMgr>.Instance.SoundVol();
        // With TrainUpdate off, every channel scaled by mgr_vol goes silent, including effects and
        // clash sounds.
        if (!SingletonMonoBehaviour<cGameMgr>.Instance.TrainUpdate)
        {
            mgr_vol = 0;
            Vol = 0;
        }

        // Worked example: with mgr_vol 0.8 and Vol 0.5, small_vol is 0.64, sound_vol is 0.4, the
        // running volume is 0.32 and the bridge volume is 0.4 times the bridge ramp.
        small_vol = mgr_vol * mgr_vol;
        sound_vol = (Vol) * mgr_vol;

        mAudio.volume = sound_vol * mgr_vol;    // 走行音
        mSEAudio.volume = mgr_vol;    // ＳＥ
        mClashAudio.volume = mgr_vol
            * SingletonMonoBehaviour<cGameMgr>.Instance.GetClashVol();
        mBridghAudio.volume = sound_vol * BridghVol.Get();

        // Motor and rain follow only the squared master volume, not the train speed.
        MoterPlayer.OverRideVol(small_vol);

        mRainAudio.OverRideVol(
            SingletonMonoBehaviour<cGameMgr>.Instance.GetRainVol() *RainVol.Get() * small_vol);
                
        // エンジンが有効か？
        if (EngineAudio.gameObject.activeInHierarchy)
        {
            if (is_load_tarbine)
            {
                // TarbineSoundVol keeps the linear master level, while the turbine channels
                // themselves receive the squared one.
                TarbineSoundVol = (mgr_vol) * SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol;
                UpdateTarbinVol((small_vol) * SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol);
            }
        }
        else if (is_load_uv)
        {
            // The UV sound is scaled by the linear master volume, whereas the turbine uses the
            // squared one.
            TarbinAudio.OverRideVol((mgr_vol) * SingletonMonoBehaviour<cGameMgr>.Instance.MasterUVVol, true);
        }
                

        // ＫＱ
        if (KQAudio.gameObject.activeInHierarchy)
        {
            if (is_load_kq)
            {
                UpdateKQVol((small_vol) * SingletonMonoBehaviour<cGameMgr>.Instance.MasterKQVol);
            }
        }

        // Checked again after the volume update so that muted volumes are still applied before the
        // motor and running clips are skipped.
        if (train.mBtlTrain.ChkFlg(0x4000))
        {
            return;
        }

        // モーター音の更新
        UpdateMoter(train);

        UpdateRunSound(train);

    }

    private void UpdateTarbinVol(float vol)
    {
        // All three turbine channels share one level, so the end sound matches the loop it
        // follows.
        EngineAudio.OverRideVol(vol, true);
        TarbinAudio.OverRideVol(vol, true);
        TarbinEndAudio.volume = vol;
    }

    private void UpdateKQVol(float vol)
    {
        KQAudio.volume = vol;
    }

    private void UpdateMoter(TrainOrg train)
    {

        // ノッチが変わったか
        if (train.mBtlTrain.Notch > 0 && train.mBtlTrain.PlaySENotch != train.mBtlTrain.OrgInfo.Sound(train.mBtlTrain.Notch) + 1)
        {
            // The old loop is stopped only if one was actually playing.
            if (train.mBtlTrain.PlaySENotch > 0)
            {
                MoterPlayer.Loop_Player.Stop();
            }

            // ジェットエンジン音再生ならここで再生開始
            if (train.mBtlTrain.OrgInfo.Org == Define.eOrg.JR2000 ||
                train.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
            {
                // The turbine starts only when power is applied from idle (PlaySENotch 0 or less),
                // not on each later notch change.
                if (is_load_tarbine && 
                    SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbinSound != null &&
                    train.mBtlTrain.IsGasTarbin() &&
                    train.mBtlTrain.PlaySENotch <= 0)
                {
                    TarbinEndAudio.Stop();
                    TarbinAudio.Play(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbinSound.loop,
                        SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbinSound.sound_table,
                        true, 100.0f);

                }
            }

            // ＫＱ再生ならここで再生開始
            if (train.mBtlTrain.OrgInfo.Org == Define.eOrg.KQ2199 || train.mBtlTrain.OrgInfo.Org == Define.eOrg.KQ21XX)
            {
                // The KQ sound starts only at near-standstill (speed 0.5 or less), from idle, and
                // when the speed is not script-driven.
                if (is_load_kq && train.GetSpeed() <= 0.5f 
                    && train.mBtlTrain.PlaySENotch <= 0 
                    && !train.mBtlTrain.IsScriptSpeed())
                {
                    KQAudio.Play();

                    // ＫＱはモーター音が鳴った時に発車
                    if (train.TrainNo == 0 && cGameMgr.Instance.IsKQSound() && !cGameMgr.Instance.PlayedBGM)
                    {
                        // Only train number 0 can start the stage BGM, and PlayedBGM keeps this
                        // from happening more than once.
                        cGameMgr.Instance.PlayStageBGM(0);
                    }
                }
            }

            // ６０００はジェット音
            if (train.mBtlTrain.OrgInfo.Org == Define.eOrg.Arban21000R) {

                // The check compares the stored PlaySENotch (below 5) with the raw Notch (above
                // 4), so the UV sound starts when the notch moves past 4 from a lower sound.
                if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UV_Moter != null &&
                    train.mBtlTrain.IsGasTarbin() &&
                    train.mBtlTrain.PlaySENotch < 5 && train.mBtlTrain.Notch > 4)
                {
                    UV_Play();
                }
            }


            // The value is stored before the bounds check, so an out-of-range index logs one error
            // per notch change rather than one on every call.
            train.mBtlTrain.PlaySENotch = train.mBtlTrain.OrgInfo.Sound(train.mBtlTrain.Notch) + 1;

            // The index must be valid in both moter_clip and moter_tbl.
            if (0 <= train.mBtlTrain.PlaySENotch - 1 && train.mBtlTrain.PlaySENotch - 1 < mMoter.moter_clip.Length
                && train.mBtlTrain.PlaySENotch - 1 < mMoter.moter_tbl.Length)
            {
                MoterPlayer.Play(mMoter.moter_clip[train.mBtlTrain.PlaySENotch - 1],
                    mMoter.moter_tbl[train.mBtlTrain.PlaySENotch - 1],
                    true, (mgr_vol)* 100.0f);
            } else {
                Debug.LogError( "UpdateMoter!!");            
            }
        }
        else if (train.mBtlTrain.Notch <= 0 && train.mBtlTrain.PlaySENotch > 0)
        {
            // ノッチを初期化
            train.mBtlTrain.PlaySENotch = train.mBtlTrain.Notch;
            // PlaySENotch was just reset to Notch, which is 0 or less, so the PlaySENotch checks
            // below pass and the turbine and UV sounds can stop.
            MoterPlayer.Loop_Player.Stop();

            // ＫＱソレノイド停止
            if (train.mBtlTrain.OrgInfo.Org == Define.eOrg.KQ2199 || train.mBtlTrain.OrgInfo.Org == Define.eOrg.KQ21XX)
            {
                if (is_load_kq)
                {
                    KQAudio.Stop();
                }
            }

            // ジェットエンジン音停止
            if (train.mBtlTrain.OrgInfo.Org == Define.eOrg.JR2000 ||
                train.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
            {
                if (is_load_tarbine && 
                    SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbinSound != null && 
                    train.mBtlTrain.IsGasTarbin() &&
                    train.mBtlTrain.PlaySENotch <= 0)
                {
                    TarbinAudio.Stop(0);
                    // After the loop is cut, the one-shot turbine end clip assigned in LoadSound
                    // is played.
                    TarbinEndAudio.Play();
                }
            }

            // ジェットエンジン音停止
            if (train.mBtlTrain.OrgInfo.Org == Define.eOrg.Arban21000R)
            {
                if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UV_Moter != null &&
                    train.mBtlTrain.IsGasTarbin() &&
                    train.mBtlTrain.PlaySENotch <= 0)
                {
                    TarbinAudio.Stop(0);
                }
            }
        }
    }

    // 走行音を更新する
    private void UpdateRunSound(TrainOrg train)
    {
        // オーディオが再生中ならリターン
        if (mAudio.isPlaying)
        {
            return;
        }

        // 速度から再生クリップを割り出す
        Speed = mTrainUI.km;
        // Speeds under 15 are raised to 15, which maps to clip 0.
        if (Speed < 15.0f)
            Speed = 15.0f;

        // Worked example: at 47 km, 47 / 5 gives 9.4, truncated to 9, minus 3 gives clip 6.
        PlayClipNo = (int)(Speed / 5.0f) - 3;
        if (PlayClipNo < 0)
            PlayClipNo = 0;

        // Speeds beyond the last clip reuse the highest clip.
        if (PlayClipNo >= mClipList.Length)
            PlayClipNo = mClipList.Length - 1;

        // 鉄橋走行中
        if (train.mBtlTrain.ChkFlg(0x400))
        {
            // On a bridge the bridge pair replaces the plain running clip.
            PlayBridgh();
        }
        else
        {
            mAudio.PlayOneShot(mClipList[PlayClipNo]);
        }
    }

    // 鉄橋音の再生
    public void PlayBridgh()
    {
        // The running clip and the bridge clip share the same index, so both layers match the
        // speed band.
        mAudio.PlayOneShot(mClipList[PlayClipNo]);
        mBridghAudio.PlayOneShot(mBridghClipList[PlayClipNo]);
    }

    // 後部ドリフト
    public void PlayBackDrift()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null)
        {
            return;
        }
        mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BackDrift);
    }
    // ブレーキアウト
    public void PlayBreakeOut()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null ||
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BrakeOut.Length == 0)
        {
            return;
        }
        // Random.Range with int bounds excludes the maximum, so n runs from 0 to Length - 1; the
        // Length check above keeps an empty array from being indexed.
        var n = UnityEngine.Random.Range(0, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BrakeOut.Length);
        mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.BrakeOut[n]);
    }
    // 車両同士衝突音
     public void PlayClash(float vol)
    {
        // A volume of 0 or less plays nothing; any other value is passed to PlayOneShot as its
        // volume scale.
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null ||
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Clash.Length == 0 ||
            vol <= 0)
        {
            return;
        }
        var n = UnityEngine.Random.Range(0, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Clash.Length);
        mClashAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Clash[n], vol);
    }
    // 雷フルノッチ
    public void PlayLightningFullNotch()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null ||
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LFull.Length == 0)
        {
            return;
        }
        var n = UnityEngine.Random.Range(0, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LFull.Length);
        mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LFull[n]);
    }
    // 正面衝突音
    public void PlayOneClash()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null || 
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneClash.Length == 0)
        {
            return;
        }
        var n = UnityEngine.Random.Range(0, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneClash.Length);
        mClashAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneClash[n]);
    }
    public void PlayBodyHit_S()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null || 
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_s.Length == 0)
        {
            return;
        }
        var n = UnityEngine.Random.Range(0, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_s.Length);
        mClashAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_s[n]);
    }
    public void PlayBodyHit_M(int org_no)
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null ||
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_m.Length == 0)
        {
            return;
        }
        var n = UnityEngine.Random.Range(0, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_m.Length);

        // org_no 0 plays at full scale; every other value plays at half.
        switch (org_no)
        {
            case 0:
                mClashAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_m[n]);
                break;
            default:
                mClashAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AmbHit_m[n], 0.5f);
                break;
        }
    }

    // 降車雨音
     public void PlayRainHit(int org)
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null || 
            SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RainHit.Length == 0)
        {
            return;
        }
        var n = UnityEngine.Random.Range(0, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RainHit.Length);

        // org 0 plays at full scale; every other value plays at half.
        switch (org)
        {
            case 0:
                mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RainHit[n]);
                break;
            default:
                mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.RainHit[n], 0.5f);
                break;
        }
    }

    // ジャンプ音
	public void PlayJump() {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null)
        {
            return;
        }
        mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Jump);
	}

    // 両手レバーオン
    public void PlayLideOn()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null)
        {
            return;
        }
        mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.LideOn);
    }

    // 片手レバーオン
    public void PlayOneLideOn()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null)
        {
            return;
        }
        mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneLideOn);
    }

    // 片手レバーオン
    public void PlayOneWheel()
    {
        if (SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr == null)
        {
            return;
        }
        mSEAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.OneTrack);
    }

    public void UV_Play()
    {
        // Plays the UV motor loop through TarbinAudio, which is why LoadSound activates that
        // object for UV; UpdateMoter checks UV_Moter for null before calling this.
        TarbinAudio.Play(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UV_Moter.loop, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UV_Moter.sound_table, true, 100.0f);
    }

    public void UV_Stop()
    {
        TarbinAudio.Stop(0);
    }

    // モーター音
    public MoterSound mMoter = new MoterSound();

    // 音量
    cInter BridghVol = new cInter();
    /// <summary>
    /// Ramp multiplied into the rain volume on every UpdateSound; RainSE sets its target.
    /// </summary>
    cInter RainVol = new cInter();
    /// <summary>
    /// Speed-scaled running volume from the latest UpdateSound, also applied to the bridge channel.
    /// </summary>
    public float sound_vol = 1.0f;

    /// <summary>
    /// Cached by UpdateSound before UpdateMoter runs, which uses it when starting a new motor loop.
    /// </summary>
    float mgr_vol = 1.0f;
    float small_vol = 1.0f;
}
