/*
 * Reads keyboard, pad-axis and key-binding input each frame and turns it into train actions:
 * acceleration, braking, rail changes, sway, camera modes and special commands. ControllUpdate is
 * the per-frame entry point. It relies on UpdateAxis having filled mPadAxis, and on the put_x_none
 * latch carried between frames. SpCmd maps a special-command press to an action for each train
 * type, mostly by starting a script line looked up by a fixed id. Update_Sync steps the CPU
 * opponent that SetCPU creates, and ControllText lays out an icon and a label for on-screen
 * control hints.
 */
using System;
using UnityEngine;

#region // デバイス情報
public class PadBtn
{
    public ulong Put;                   // そのフレームにキーが押されているか（押したフレームは1,次フレームから0）
    public ulong Cnt;                   // 押されてるフレーム
    public ulong Pull;                  // 放したか

    // キーコード
    public KeyCode Speed;
    public KeyCode Breake;
    public KeyCode E_Breake;
    public KeyCode L_Drift;
    public KeyCode R_Drift;
}

public class PadAxis
{
    /// <summary>
    /// GetPutX and GetPutY take the first non-zero reading of Digital, then Left, then Right.
    /// </summary>
    public Vector2 Digital;
    public Vector2 Left;
    public Vector2 Right;
}
#endregion

#region // 主遊容器
public class Controll : ClassBase
{
    // キー情報
    public PadBtn[] mPadBtn = new PadBtn[2];
    public PadAxis[] mPadAxis = new PadAxis[2];

    public int KeyBordX;
    public int KeyBordY;
    public int KeyBord_Enter;
    public int KeyBord_Escape;
    public Vector2 Debug_Digital;
    public Vector2 Debug_Left;
    public Vector2 Debug_Right;
    public Vector2 Debug_Trigger;

    // CPU
    public CPURoot mCPURoot;
    /// <summary>
    /// put_x and put_y hold the last axis reading; put_x_none is a latch that turns on once X
    /// returns to zero, so a held stick triggers only one sway.
    /// </summary>
    float put_y;   // 入力
    float put_x;
    bool put_x_none;
    bool push_space;    // Space押した
    bool push_enter;    // Enter押した

    // 生成
    public void Create(cGameMgr mgr)
    {
        // Fills both pad slots; GetPutX, GetPutY and UpdateAxis dereference them, so this must run
        // before input is read.
        for (int i = 0; i < 2; ++i)
        {
            mPadBtn[i] = new PadBtn();
            mPadAxis[i] = new PadAxis();
        }
    }

    // CPU設定
    public void SetCPU()
    {
        // The CPU root is created once as a child of this object and reused on later calls; later
        // calls only reassign its trains.
        if (mCPURoot == null)
        {
            mCPURoot = cGameMgr.Instance.CreateObject("Prefab/CPURoot", transform).GetComponent<CPURoot>();
        }
        if (mCPURoot != null)
        {
            // Train 0 is treated as the player and train 1 as the CPU, whose control mode is set
            // to eCONT_CPU when that train exists.
            mCPURoot.PlayerTrain = cGameMgr.Instance.GetTrainOrg(0);
            mCPURoot.mCPUTrain = cGameMgr.Instance.GetTrainOrg(1);
            // 行動も同時に操作できない
            if (mCPURoot.mCPUTrain != null)
            {
                mCPURoot.mCPUTrain.mBtlTrain.m_Controll = global::BtlTrain.eControll.eCONT_CPU;
            }
            // Init runs after both trains are assigned, so it sees the current pair.
            mCPURoot.Init();
        }
    }

    // 更新
    public void ControllUpdate(float update_frame)
    {
        // スクリーンショット
        if (Input.GetKeyDown(KeyCode.SysReq) || Input.GetKeyDown(KeyCode.Print))
        {
            cGameMgr.Instance.mScreeenCapture.IsCap = true;
        }
        // When a GUI event is current, a KeyUp of the same capture keys also requests a capture,
        // so either path sets the same flag.
        if (Event.current != null && Event.current.type == EventType.KeyUp)
        {
            if (Event.current.keyCode == KeyCode.SysReq || Event.current.keyCode == KeyCode.Print)
            {
                cGameMgr.Instance.mScreeenCapture.IsCap = true;
            }
        }

        // 動作してない
        if (!cGameMgr.Instance.FlgChk(2u))
        {
            // While flag 2u is clear, no train is driven; only the first human's F1–F5 camera keys
            // work, and only while flag 32768u is set.
            if (cGameMgr.Instance.FlgChk(32768u))
            {
                for (int i = 0; i < cGameMgr.Instance.HumanCnt; ++i)
                {
                    if (i == 0)
                    {
                        // カメラ遷移
                        for (int j = (int)KeyCode.F1; j <= (int)KeyCode.F5; ++j)
                        {
                            if (Input.GetKeyDown((KeyCode)j))
                            {
                                // F1 to F5 map to camera modes 0 to 4 by their offset from F1, so
                                // F3 gives 2; the break stops at the first key pressed.
                                cGameMgr.Instance.mTrainOrg[i].CamModeChange(j - (int)KeyCode.F1);
                                break;
                            }
                        }
                    }
                }
            }

            // Returning here skips all driving input for the frame.
            return;
        }

        // キー
        push_space = Input.GetKeyDown(KeyCode.Space);
        // Space and Enter are captured once before the loop; SpCmd reads push_enter to tell the
        // two apart.
        push_enter = (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter));

        // Each human-controlled train is handled by index; the breaks below end the whole loop, so
        // every later human is skipped too.
        for (int i = 0; i < cGameMgr.Instance.HumanCnt; ++i)
        {
            if (cGameMgr.Instance.mTrainOrg == null || cGameMgr.Instance.mTrainOrg.Length <= i)
            {
                break;
            }

            // ポーズ中
            if (cGameMgr.Instance.mPauseUI != null && cGameMgr.Instance.mPauseUI.gameObject.activeInHierarchy)
            {
                // While the pause UI is shown, no train gets input, not even a brake release.
                break;
            }

            // 初期化
            cGameMgr.Instance.mTrainOrg[i].InitInput();

            // A brake or emergency-brake press on this frame sets the front suspension and starts
            // the BTrack_Suspention change.
            if (Input.GetKeyDown(cGameMgr.Instance.mKeyData[i].Breake) ||
                Input.GetKeyDown(cGameMgr.Instance.mKeyData[i].EBreake))
            {
                cGameMgr.Instance.mTrainOrg[i].SetFrontSuspention();
                cGameMgr.Instance.mTrainOrg[i].BTrack_Suspention.Set(cInter.eInter.eSub, 0f, 0.3f);
            }
            // Releases are handled per key. The normal brake is checked first, so if both keys are
            // released on the same frame, only the normal release (false) is reported; the
            // emergency release passes true.
            if (Input.GetKey(cGameMgr.Instance.mKeyData[i].Breake) == false &&
                Input.GetKeyUp(cGameMgr.Instance.mKeyData[i].Breake))
            {
                cGameMgr.Instance.mTrainOrg[i].BreakeRelease(update_frame, false);
            }
            else if (Input.GetKey(cGameMgr.Instance.mKeyData[i].EBreake) == false &&
                Input.GetKeyUp(cGameMgr.Instance.mKeyData[i].EBreake))
            {
                cGameMgr.Instance.mTrainOrg[i].BreakeRelease(update_frame, true);
            }

            // Brake presses and releases above are handled even when TrainUpdate is false;
            // acceleration, camera, commands and steering below are not.
            if (cGameMgr.Instance.TrainUpdate == false)
            {
                break;
            }

            // Exactly one lengthwise action runs per frame, by priority: speed-up, then brake,
            // then emergency brake, otherwise Speed. Holding speed-up and brake together only
            // accelerates.
            if (Input.GetKey(cGameMgr.Instance.mKeyData[i].SpeedUp))
            {
                cGameMgr.Instance.mTrainOrg[i].SpeedAdd(update_frame);
            }
            else if (Input.GetKey(cGameMgr.Instance.mKeyData[i].Breake))
            {
                cGameMgr.Instance.mTrainOrg[i].Breake(update_frame, 0f);
            }
            else if (Input.GetKey(cGameMgr.Instance.mKeyData[i].EBreake))
            {
                cGameMgr.Instance.mTrainOrg[i].BreakeSP(update_frame);
            }
            else
            {
                cGameMgr.Instance.mTrainOrg[i].Speed(update_frame);
            }

            // カメラ遷移
            if (i == 0)
            {
                // Camera keys and special commands apply to the first human only.
                for (int j = (int)KeyCode.F1; j <= (int)KeyCode.F5; ++j)
                {
                    if (Input.GetKeyDown((KeyCode)j))
                    {
                        cGameMgr.Instance.mTrainOrg[i].CamModeChange(j - (int)KeyCode.F1);
                        break;
                    }
                }

                // 特殊コマンド(Enterでもいけるように修正)
                if (push_space || push_enter)
                {
                    // The IsScCam result is passed so SpCmd can choose a different script line, or
                    // none, for that camera state.
                    SpCmd(i, cGameMgr.Instance.IsScCam());
                }
            }

            // A held drift key reads the vertical axis and checks a rail change on that side; the
            // right key wins if both are held. X input, and with it the sway latch, is sampled
            // only when neither key is held.
            if (Input.GetKey(cGameMgr.Instance.mKeyData[i].RDrift))
            {
                // Y軸
                GetPutY(i);
                cGameMgr.Instance.mTrainOrg[i].ChkRight_Rail(0, put_y, false, -1);
            }
            else if (Input.GetKey(cGameMgr.Instance.mKeyData[i].LDrift))
            {
                // Y軸
                GetPutY(i);
                cGameMgr.Instance.mTrainOrg[i].ChkLeft_Rail(0, put_y, false, -1);
            }
            else
            {
                // X軸
                GetPutX(i);
                // A sway fires only after X has been zero once. With X readings 0, -1, -1, 0, 1,
                // this calls HurikoR on the second frame, nothing on the third, and HurikoL on the
                // fifth.
                if (put_x_none)
                {
                    if (put_x < 0)
                    {
                        cGameMgr.Instance.mTrainOrg[i].HurikoR();
                        put_x_none = false;
                    }
                    else if (put_x > 0)
                    {
                        cGameMgr.Instance.mTrainOrg[i].HurikoL();
                        put_x_none = false;
                    }
                }
            }
        }
    }

    //  スペシャルコマンド
    void SpCmd(int org, bool is_sc_cam)
    {
        // The action depends on the train's org type; types not listed here do nothing.
        Define.eOrg org_type = cGameMgr.Instance.mTrainOrg[org].mBtlTrain.OrgInfo.Org;

        switch (org_type)
        {

            // 90系
            case Define.eOrg.K9:
            case Define.eOrg.AE86:
                {
                    // Toggles blind attack on the train and in the script engine together, with
                    // 0.5f for both, so the two stay in step.
                    if (!cGameMgr.Instance.mTrainOrg[org].IsBlind)
                    {
                        cGameMgr.Instance.mTrainOrg[org].BlindAtk(true, 0.5f);
                        cGameMgr.Instance.mComicMgr.mScriptEngine.StartBlindAtk(0.5f);
                    }
                    else
                    {
                        cGameMgr.Instance.mTrainOrg[org].BlindAtk(false, 0.5f);
                        cGameMgr.Instance.mComicMgr.mScriptEngine.EndBlindAtk(0.5f);
                    }
                    break;
                }

            // 223系
            case Define.eOrg.JR223:
                {
                    cGameMgr.Instance.Play223Hone(org);
                    break;
                }
            // 近車
            case Define.eOrg.H4050:
                {
                    ScriptLine sl = null;
                    if (cGameMgr.Instance.mTrainOrg[org].mBtlTrain.IsGasTarbin())
                    {
                        if (is_sc_cam == true)
                        {
                            sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36996);
                        }
                        else
                        {
                            sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36997);
                        }

                        // A line is started, or restarted, when it has not started or has already
                        // ended; a line still running is left alone.
                        if ((sl != null && sl.IsStart == false)
                            || (sl != null && sl.IsStart == true && sl.IsEnd == true))
                        {
                            sl.StartScript();
                        }
                    }
                    else
                    {
                        if (is_sc_cam == true)
                        {
                            sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36999);
                            if ((sl != null && sl.IsStart == false)
                                || (sl != null && sl.IsEnd == true))
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36996);

                                if ((sl != null && sl.IsStart == false)
                                    || (sl != null && sl.IsStart == true && sl.IsEnd == true))
                                {
                                    sl.StartScript();
                                }
                            }
                        }
                        else
                        {
                            sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36999);

                            if ((sl != null && sl.IsStart == false))
                            {
                                sl.StartScript();
                            }
                        }
                    }
                    break;
                }
            // 検測
            case Define.eOrg.Mu2000:
                {
                    // SpCmd is reached by Space or Enter; here only Enter drives the door lines,
                    // and Space goes to Play223Hone instead.
                    if (push_enter)
                    {
                        // ドアが閉まってるか（嘘）
                        if (cGameMgr.Instance.mTrainOrg[org].GetTopTrainBody().mTrainBodyData.IsDoorEnd())
                        {
                            ScriptLine sl = null;

                            if (cGameMgr.Instance.mTrainOrg[org].GetTopTrainBody().mTrainBodyData.IsDoorOpen() == true)
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36993);
                            }
                            else
                            {
                                if (is_sc_cam == true)
                                {
                                    sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36994);
                                }
                                else
                                {
                                    sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(36995);
                                }
                            }

                            if ((sl != null && sl.IsStart == false)
                                || (sl != null && sl.IsStart == true && sl.IsEnd == true))
                            {
                                sl.StartScript();
                            }
                        }
                    }
                    else
                    {
                        cGameMgr.Instance.Play223Hone(org);
                    }

                    break;
                }

            // パノ
            case Define.eOrg.Pano:
                {
                    cGameMgr.Instance.Play223Hone(org);
                    break;
                }

            // 800系・80系
            case Define.eOrg.K800:
            case Define.eOrg.K80:
                {
                    cGameMgr.Instance.Play223Hone(org);
                    break;
                }

            // H8300
            case Define.eOrg.H2300:
                {
                    cGameMgr.Instance.Play223Hone(org);
                    break;
                }
            // w-5000
            case Define.eOrg.JR2000:
                {
                    // With the camera flag set, this type and several below do nothing; return
                    // leaves SpCmd at once.
                    if (is_sc_cam == true)
                    {
                        return;
                    }

                    ScriptLine sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(3997);
                    if ((sl != null && sl.IsStart == false))
                    {
                        sl.StartScript();
                    }
                    break;
                }

            // 21000系
            case Define.eOrg.Arban21000R:
                {
                    if (is_sc_cam == true)
                    {
                        return;
                    }

                    if (cGameMgr.Instance.mTrainOrg[org].mBtlTrain.IsGasTarbin())
                    {
                        return;
                    }

                    ScriptLine sl = null;
                    // No line is chosen while TrainUI is missing or mUVFire is cooling. BombCnt
                    // values 0, 1 and 2 select a line, with different ids for story mode and other
                    // modes; any other count leaves sl null, so nothing starts.
                    if (cGameMgr.Instance.TrainUI != null && !cGameMgr.Instance.TrainUI.mUVFire.IsCooling)
                    {
                        if (cGameMgr.Instance.IsStoryMode())
                        {
                            if (cGameMgr.Instance.TrainUI.mUVFire.BombCnt == 0)
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21006);
                            }
                            else if (cGameMgr.Instance.TrainUI.mUVFire.BombCnt == 1)
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21008);
                            }
                            else if (cGameMgr.Instance.TrainUI.mUVFire.BombCnt == 2)
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21010);
                            }
                        }
                        else
                        {
                            if (cGameMgr.Instance.TrainUI.mUVFire.BombCnt == 0)
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21000);
                            }
                            else if (cGameMgr.Instance.TrainUI.mUVFire.BombCnt == 1)
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21003);
                            }
                            else if (cGameMgr.Instance.TrainUI.mUVFire.BombCnt == 2)
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21005);
                            }
                        }
                    }

                    if (sl != null && sl.IsStart == false)
                    {
                        sl.StartScript();
                    }
                    break;
                }

            // 近キンQ21XX系
            case Define.eOrg.KQ21XX:
            case Define.eOrg.KQ2199:
                {
                    if (is_sc_cam == true)
                    {
                        return;
                    }

                    ScriptLine sl = null;
                    if (cGameMgr.Instance.IsStoryMode())
                    {
                        sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21992);
                    }
                    else
                    {
                        sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(21990);
                    }

                    if (sl != null && sl.IsStart == false)
                    {
                        sl.StartScript();
                    }
                    break;
                }
            // MH
            case Define.eOrg.H7001:
                {
                    // マル急ブレーキ！
                    cGameMgr.Instance.mTrainOrg[org].UseMaroonStar();
                    break;
                }
            // Deki2
            case Define.eOrg.Deki:
                {
                    if (is_sc_cam == true)
                    {
                        return;
                    }

                    ScriptLine sl = null;
                    // The first use of each ability (IsFirstGN, then IsFirstTransam) picks a line
                    // by mode; the later ready states pick shared lines. The chain stops at the
                    // first check that is true.
                    if (cGameMgr.Instance.mTrainOrg[org].IsFirstGN())
                    {
                        if (cGameMgr.Instance.IsStoryMode())
                        {
                            if (cGameMgr.Instance.Is8200Btl())
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37002);
                            }
                            else
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37001);
                            }
                        }
                        else // チュートリアル
                        {
                            sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37000);
                        }
                    }
                    else if (cGameMgr.Instance.mTrainOrg[org].IsFirstTransam())
                    {
                        if (cGameMgr.Instance.IsStoryMode())
                        {
                            if (cGameMgr.Instance.Is8200Btl())
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37007);
                            }
                            else
                            {
                                sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37006);
                            }
                        }
                        else // チュートリアル
                        {
                            sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37005);
                        }
                    }
                    else if (cGameMgr.Instance.mTrainOrg[org].IsGNOK())
                    {
                        sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37022);
                    }
                    else if (cGameMgr.Instance.mTrainOrg[org].IsTransamOK())
                    {
                        sl = cGameMgr.Instance.mComicMgr.SearchScriptLine(37020);
                    }

                    // Unlike the other cases, this starts the line without checking whether it is
                    // already running.
                    if (sl != null)
                    {
                        sl.StartScript();
                    }
                    break;
                }
        }
    }

    // X軸入力取得
    void GetPutX(int axis_no)
    {
        // Takes the first non-zero X among Digital, Left and Right: with Digital 0, Left 0.4 and
        // Right -1, the result is 0.4.
        put_x = 0f;
        if (mPadAxis[axis_no].Digital.x != 0f)
        {
            put_x = mPadAxis[axis_no].Digital.x;
        }
        else if (mPadAxis[axis_no].Left.x != 0f)
        {
            put_x = mPadAxis[axis_no].Left.x;
        }
        else if (mPadAxis[axis_no].Right.x != 0f)
        {
            put_x = mPadAxis[axis_no].Right.x;
        }

        // 一度ニュートラルに戻ったか
        if (!put_x_none)
        {
            // The latch only turns on here; the caller turns it off after a sway fires.
            put_x_none = (put_x == 0f);
        }
    }

    // Y軸入力取得
    void GetPutY(int axis_no)
    {
        // Same priority as GetPutX, but with no latch.
        put_y = 0f;
        if (mPadAxis[axis_no].Digital.y != 0f)
        {
            put_y = mPadAxis[axis_no].Digital.y;
        }
        else if (mPadAxis[axis_no].Left.y != 0f)
        {
            put_y = mPadAxis[axis_no].Left.y;
        }
        else if (mPadAxis[axis_no].Right.y != 0f)
        {
            put_y = mPadAxis[axis_no].Right.y;
        }
    }

    // 同期が合わないと危険のためUpdateで
    public void Update_Sync(float update_frame)
    {
        // The CPU steps only while flag 2u is set and TrainUpdate is true, the same gates that let
        // driving input through in ControllUpdate.
        if (cGameMgr.Instance.FlgChk(2u))
        {
            if (cGameMgr.Instance.TrainUpdate)
            {
                // CPUによる自動操作
                if (mCPURoot != null) mCPURoot.UpdateCPURoot(update_frame);
            }
        }
    }

    // どれかキーが押されたか
    public KeyCode ChkInput()
    {
        // Scans key codes 0 to 999 and returns the first one held, skipping JoystickButton0 to
        // JoystickButton19; with nothing held it returns 0, which is KeyCode.None.
        if (Input.anyKey)
        {
            try
            {
                for (int i = 0; i <= 999; i++)
                {
                    if (i < (int)KeyCode.JoystickButton0 || i > (int)KeyCode.JoystickButton19)
                    {
                        if (Input.GetKey((KeyCode)i))
                        {
                            return (KeyCode)i;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the scan, and the method falls through to return 0.
                Debug.LogError(ex);
            }
        }
        return 0;
    }

    // 入力軸更新
    public void UpdateAxis()
    {
        // Only pad 0 is refreshed from the input axes.
        for (int i = 0; i < 1; ++i)
        {
            GetAxis(i, mPadAxis[i]);
        }
        // KeyBordX and KeyBordY use GetKeyDown, so they are non-zero only on the frame of the
        // press; Left wins over Right, and Up wins over Down.
        if (Input.GetKeyDown(KeyCode.LeftArrow)) KeyBordX = -1;
        else if (Input.GetKeyDown(KeyCode.RightArrow)) KeyBordX = 1;
        else KeyBordX = 0;
        if (Input.GetKeyDown(KeyCode.UpArrow)) KeyBordY = 1;
        else if (Input.GetKeyDown(KeyCode.DownArrow)) KeyBordY = -1;
        else KeyBordY = 0;

        // Held arrows then overwrite the Digital value read above: Up sets y to -1 and Down sets
        // it to 1, the opposite sign of KeyBordY. Without arrows, the value from GetAxis stays.
        if (Input.GetKey(KeyCode.UpArrow)) mPadAxis[0].Digital.y = -1f;
        else if (Input.GetKey(KeyCode.DownArrow)) mPadAxis[0].Digital.y = 1f;
        if (Input.GetKey(KeyCode.LeftArrow)) mPadAxis[0].Digital.x = -1f;
        else if (Input.GetKey(KeyCode.RightArrow)) mPadAxis[0].Digital.x = 1f;

        if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) KeyBord_Enter = 1;
        else KeyBord_Enter = 0;
        if (Input.GetKey(KeyCode.Escape)) KeyBord_Escape = 1;
        else KeyBord_Escape = 0;

        // UI・コミック表示切り替え
        if ((Input.GetKey(KeyCode.LeftShift)) && Input.GetKeyDown(KeyCode.RightShift))
        {
            // Holding Left Shift and pressing Right Shift toggles the menu UI and the comic's
            // visibility, then shows message 230 or 231 for the new state.
            if (cGameMgr.Instance.mMenuSceneMgr != null)
            {
                cGameMgr.Instance.mMenuSceneMgr.ChangeShowUI();
            }
            cGameMgr.Instance.SetShowComic(!cGameMgr.Instance.ShowComic);
            if (cGameMgr.Instance.ShowComic)
            {
                cGameMgr.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 230);
            }
            else
            {
                cGameMgr.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 231);
            }
        }

        // Copies pad 0's final axes into the public debug fields.
        Debug_Digital = mPadAxis[0].Digital;
        Debug_Left = mPadAxis[0].Left;
        Debug_Right = mPadAxis[0].Right;
    }
    public void GetAxis(int pad_index, PadAxis axis)
    {
        if ( axis == null ) return;
        // Each of the three axis groups is read only if its Is...Key setting is on and is zeroed
        // otherwise; the matching _Rev settings flip the sign of x and y separately.
        if (cGameMgr.Instance.IsDigitalKey){
            axis.Digital = GetAxis("DPad_XAxis", "DPad_YAxis");
            if (cGameMgr.Instance.DigitalX_Rev)
            {
                axis.Digital.x *= -1;
            }
            if (cGameMgr.Instance.DigitalY_Rev)
            {
                axis.Digital.y *= -1;
            }
        }

        else axis.Digital = Vector2.zero;
        if (cGameMgr.Instance.IsLeftKey){
            axis.Left = GetAxis("L_XAxis", "L_YAxis");
            if (cGameMgr.Instance.LeftX_Rev)
            {
                axis.Left.x *= -1;
            }
            if (cGameMgr.Instance.LeftY_Rev)
            {
                axis.Left.y *= -1;
            }
        }
        else axis.Left = Vector2.zero;
        if (cGameMgr.Instance.IsRightKey){
            axis.Right = GetAxis("R_XAxis", "R_YAxis");
            if (cGameMgr.Instance.RightX_Rev)
            {
                axis.Right.x *= -1;
            }
            if (cGameMgr.Instance.RightY_Rev)
            {
                axis.Right.y *= -1;
            }
        }
        else axis.Right = Vector2.zero;
    }
    Vector2 GetAxis(string x_name, string y_name)
    {
        Vector2 vec = Vector2.zero;
        // Input.GetAxis throws for an axis name that is not set up in the input settings; the
        // error is logged, and any component not yet read stays zero.
        try
        {
            vec.x = Input.GetAxis(x_name);
            vec.y = Input.GetAxis(y_name);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

        return vec;
    }
}
#endregion

#region // 操作説明テキスト
public class ControllText : MonoBehaviour
{
    public int W;
    public UI2DSprite Img;
    public UILabel Label;

    // 隠す
    public void Hide()
    {
        W = 0;
        Img.sprite2D = null;
        Label.text = "";

        this.gameObject.SetActive(false);
    }

    // セット
    public void Set(Sprite sp, string str)
    {
        Img.sprite2D = sp;
        Label.text = str;
        // Width is recomputed on every Set, since both the sprite and the text change it.
        MathW();
    }

    // 幅計算
    public void MathW()
    {
        // Sizes the image to its sprite, places it at the origin and the label right after it, so
        // W is the total width: an image 40 wide and a label 100 wide put the label at x 40 and
        // give W 140.
        Img.MakePixelPerfect();
        Img.transform.localPosition = Vector3.zero;
        W = Img.width;
        Label.transform.localPosition = new Vector3(W, 0);
        W += Label.width;
    }
}
#endregion
