/*
 * Types a message into a label, revealing characters over time as Sync is called each frame with
 * the frame time. SetMsg resets state through Init and loads the first segment. CopyStr asks
 * Tag.ChkStr for the next segment of MsgAll, appends it to mMsg and fills a TagCmd whose Put value
 * becomes EndCmd. When typing reaches the end of mMsg, Sync acts on EndCmd: it waits, scrolls,
 * changes speed or waits for a voice, then calls CopyStr to continue. Sync returns true only at an
 * end whose command it does not handle, and IsEnd reports that end once no wait remains.
 */
using UnityEngine;

/// <summary>
/// Holds the result of one Tag.ChkStr call: Put is the command found at the end of the segment, and
/// Param and FParam are its integer and float arguments.
/// </summary>
public class TagCmd
{
    public string DstStr;
    public int Put;
    public int Param;
    public float FParam;
    
    public void Init()
    {
        DstStr = "";
        Put = 0;
        Param = 0;
        FParam = 0;
    }
};


public class MsgWnd : ClassBase {
    public GameObject ViewTree;
    public UI2DSprite BG;
    public GameObject MsgOffset;
    public UILabel MsgText;
    public GameObject FVTTree;

    public MsgWnd_Over mOver;

    /// <summary>
    /// EndFlg is set once MsgPos reaches the end of mMsg. EndPut marks that PutEndCmd has already
    /// run for this end, so its wait is set only once.
    /// </summary>
    public bool EndFlg;
    public bool ShowFlg;
    /// <summary>
    /// Index into MsgAll where the next Tag.ChkStr call resumes.
    /// </summary>
    public int CopyPos;
    public bool EndPut;
    public int EndCmd;
    public int EndParam;
    public float End_F_Param;
    /// <summary>
    /// Number of characters of mMsg currently shown. MsgWait is the seconds left before the next
    /// step, and ShowWait is the per-character delay, which Init restores to 0.017.
    /// </summary>
    public int MsgPos;
    public float MsgWait;
    public float ShowWait = 0.017f;
    public bool PlayWaitFlg;  //音声再生よる待ち

    /// <summary>
    /// Vertical offset of the text, animated by AddPosY. While it moves, Sync only updates the
    /// label position and types nothing.
    /// </summary>
    cInter FontDrawY = new cInter();
    /// <summary>
    /// BR_Size is the line height used for scrolling. PageShowFont is the number of lines per page,
    /// used when padding and scrolling on a line-break command.
    /// </summary>
    public int BR_Size = 46;
    public int PageShowFont = 3;

    public string MsgAll = "";
    public string mMsg = "";

    Tag mTag = new Tag();

    TagCmd mTagCmd = new TagCmd();
    FVT VoiceWaitFVT;
    float VoiceTime;

    int ShakeFTV_No;
    bool ShakeFlg;

    /// <summary>
    /// Places the overlay at the window's local position and gives it the same visibility. Passing
    /// null just clears it.
    /// </summary>
    public void SetOver(MsgWnd_Over p)
    {
        mOver = p;
        if (mOver != null)
        {
            mOver.transform.localPosition = transform.localPosition;
            mOver.gameObject.SetActive(ShowFlg);
        }
    }


    /// <summary>
    /// Menu layout: the text is centred and the window is placed at y -440. It ends hidden, so a
    /// later SetMsg or Show brings it up.
    /// </summary>
    public void SetMenuMode()
    {
        ViewTree.SetActive(true);
        MsgOffset.transform.localPosition = Vector3.zero;
        MsgText.pivot = UIWidget.Pivot.Center;
        MsgText.transform.localPosition = Vector3.zero;
        MsgOffset.transform.localPosition = Vector3.zero;
        transform.localPosition = new Vector3(0, -440, 0);
        transform.localScale = Vector3.one;

        Hide();
    }

    /// <summary>
    /// Battle layout: the text is anchored top-left at offset (-590, 75) and the window is placed
    /// at x -350. Unlike SetMenuMode, this leaves the scale unchanged.
    /// </summary>
    public void SetBtlMode()
    {
        ViewTree.SetActive(true);
        MsgOffset.transform.localPosition = new Vector3(-590, 75, 0);
        MsgText.pivot = UIWidget.Pivot.TopLeft;
        MsgText.transform.localPosition = Vector3.zero;
        transform.localPosition = new Vector3(-250-100, -440, 0);
        Hide();
    }

    Vector3 msg_pos = Vector3.zero;
    /// <summary>
    /// Advances typing by frame time t. Returns false while still typing or while handling an end
    /// command.
    /// </summary>
    public bool Sync(float t)
    {
        if (!ShowFlg) return false;

        // While the scroll animation runs, only the Y position is applied and the frame ends here.
        if (!FontDrawY.IsStop())
        {
            FontDrawY.UpDate(t);
            msg_pos.y = FontDrawY.Get();
            MsgText.transform.localPosition = msg_pos;
            FontDrawY.IsStop();
            return false;
        }

        // Clamping MsgPos keeps the Substring below within range once the end is reached.
        if (MsgPos >= mMsg.Length)
        {
            MsgPos = mMsg.Length;
            if (EndFlg == false)
            {
                EndFlg = true;
            }
        }
        MsgText.text = mMsg.Substring(0, (MsgPos));
        //改行位置
        if (MsgText.text.Length >= 1 &&
            MsgText.text[MsgText.text.Length - 1] == '[')
        {
            // A trailing '[' means a bracketed tag has started. Up to 16 more characters are
            // revealed until ']' appears, so the tag is never shown half-typed.
            for (int i = 0; i < 16; i++)
            {
                MsgPos++;
                MsgText.text = mMsg.Substring(0, (MsgPos));
                if (MsgText.text[MsgText.text.Length - 1] == ']')
                {
                    break;
                }
            }

        }

        // Each handled command clears EndFlg. While a command is still waiting, the next frame
        // finds MsgPos at the end again and comes back here. EndPut keeps PutEndCmd from resetting
        // MsgWait on those repeat visits.
        if (EndFlg)
        {
            if (!EndPut)
            {
                PutEndCmd();
            }

            //ページめくり
            if (EndCmd == 1)
            {
                EndFlg = false;
                // Page turn: PutEndCmd set MsgWait from EndParam, so the next segment loads after
                // that many seconds.
                if (MsgWait > 0)
                {
                    MsgWait -= t;
                    return false;
                }
                CopyStr();
                return false;
            }
            //音声
            if (EndCmd == 5)
            {
                EndFlg = false;

                //音声再生
                if (IsPlayWait())
                {
                    if (VoiceWaitFVT == null)
                    {
                        Debug.LogError("VoiceWaitFVT Err!!");
                        return false;
                    }
                    //再生時間に達したら完了
                    float tt = Time.realtimeSinceStartup - VoiceWaitFVT.mVoTime;
                    if (tt < VoiceTime) return false;
                    SetWaitFlg(false);
                }

                if (PlayWaitFlg == true) return false;
                CopyStr();
                return false;
            }
            //改行
            if (EndCmd == 2)
            {
                // Line break: scrolls up PageShowFont+1 lines (4 × 46 = 184 with the defaults),
                // then loads the next segment. CopyStr has already padded mMsg with newlines for
                // this.
                EndFlg = false;
                AddPosY(PageShowFont + 1);
                CopyStr();
                return false;
            }
            //揺れ幅
            if (EndCmd == 4)
            {
                // Shake command: the shake was already started in CopyStr, so typing just
                // continues.
                EndFlg = false;
                CopyStr();
                return false;
            }
            //表示速度
            if (EndCmd == 8)
            {
                // Speed command: the float argument becomes the new per-character delay.
                EndFlg = false;
                ShowWait = End_F_Param;
                CopyStr();
                return false;
            }
            //ボタン入力スキップ
            else if (EndCmd == 6)
            {
                EndFlg = false;
                CopyStr();
                return false;
            }
            //スキップON
            else if (EndCmd == 7)
            {
                EndFlg = false;
                CopyStr();
                return false;
            }
        }

        // Any EndCmd not handled above leaves EndFlg true, so once the wait ends this call returns
        // true to the caller.
        if (MsgWait > 0)
        {
            MsgWait -= t;
            return false;
        }

        if (!FontDrawY.IsStop()) return false;

        if (EndFlg == false)
        {
            // Reveals at most one character per call, because a call that counts MsgWait down
            // returns without advancing.
            MsgPos++;
            MsgWait = ShowWait;
        }

        return EndFlg;
    }

    /// <summary>
    /// Null or empty text ends at once, with EndFlg set and the window left unshown. Otherwise
    /// MsgPos starts at 1 so the first character appears immediately.
    /// </summary>
    public void SetMsg(string msg)
    {
        Init();

        if (msg == null || msg.Length <= 0)
        {
            //メッセージが何もない
            EndFlg = true;
            return;
        }
        SetShowFlg(true);

        MsgPos = 1;
        MsgAll = msg;
        CopyStr();
    }

    /// <summary>
    /// Loads the next segment and arms its end command. MsgPos is not reset, so mMsg grows and the
    /// text already shown stays visible.
    /// </summary>
    void CopyStr()
    {
        // ChkStr appends into mMsg through ref and returns the position to resume from.
        CopyPos = mTag.ChkStr(MsgAll, ref mMsg, CopyPos, mTagCmd);

        // Clearing EndPut lets PutEndCmd run again for this new end.
        EndPut = false;
        EndCmd = mTagCmd.Put;
        EndParam = mTagCmd.Param;
        End_F_Param = mTagCmd.FParam;

        //音声再生待ち状態にする
        if (EndCmd == 5)
        {
            SetWaitParam(EndParam, End_F_Param);
            SetWaitFlg(true);
        }
        //表示揺れ待ち状態にする
        else if (EndCmd == 4)
        {
            SetShakeParam(EndParam);
            SetShakeFlg(true);
        }
        else if (EndCmd == 2)
        {
            int w = MsgText.height;
            // Number of lines the label currently holds; newlines are added to fill the page to
            // PageShowFont+2 lines. Example: height 150, fontSize 40 and spacingY 10 give 3 lines,
            // so 3+2-3 = 2 newlines are added. A negative count adds none.
            int lnNum = (int)w / (MsgText.fontSize + MsgText.spacingY);

            int magSizeNum = PageShowFont + 2 - lnNum;
            for(int i=0 ; i < magSizeNum ; i++)
            {
                mMsg += "\n";
            }
        }
        MsgText.text = mMsg.Substring(0, MsgPos);

        //改行位置
        if (MsgText.text.Length >= 1 &&
            MsgText.text[MsgText.text.Length - 1] == '[')
        {
            // Same bracketed-tag skip as in Sync.
            for (int i = 0; i < 16; i++)
            {
                MsgPos++;
                MsgText.text = mMsg.Substring(0, (MsgPos));
                if (MsgText.text[MsgText.text.Length - 1] == ']')
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Called first by SetMsg. Resets typing state, returns the scroll to its start and empties all
    /// text. SetShakeFlg(false) stops the shake on the previous ShakeFTV_No before that number is
    /// cleared.
    /// </summary>
    public void Init()
    {
        EndFlg = false;
        MsgPos = 0;
        MsgWait = 0;
        ShowWait = 0.017f;
        PlayWaitFlg = false;

        FontDrawY.Set();
        msg_pos.y = FontDrawY.Get();
        MsgText.transform.localPosition = msg_pos;

        //音声再生待ち状態
        SetWaitFlg(false);
        //揺れ状態
        SetShakeFlg(false);
        CopyPos = 0;
        mMsg = "";
        MsgText.text = "";
        MsgAll = "";
    }

    /// <summary>
    /// Shows the whole of mMsg at once; the next Sync then sets EndFlg.
    /// </summary>
    public void SetEnd()
    {
        MsgPos = mMsg.Length;
        MsgText.text = mMsg;
    }

    /// <summary>
    /// True once the end command has been put and any MsgWait has run out.
    /// </summary>
    public bool IsEnd()
    {
        if (MsgWait > 0) return false;
        if (EndFlg == false) return false;
        return EndPut;
    }


    //移動
    public void AddPosY(int cnt)
    {
        // Passes cnt*BR_Size and 0.3 to FontDrawY.AddEnd. Sync plays the motion while IsStop is
        // false.
        FontDrawY.AddEnd(cInter.eInter.eAddSub, cnt * BR_Size, 0.3f);
    }

    public void Show()
    {
        SetShowFlg(true);
    }
    public void Hide()
    {
        SetShowFlg(false);
    }

    /// <summary>
    /// The window and its overlay are always toggled together.
    /// </summary>
    void SetShowFlg(bool f)
    {
        ShowFlg = f;
        gameObject.SetActive(ShowFlg);

        if (mOver!=null)
        {
            mOver.gameObject.SetActive(ShowFlg);
        }
    }

    public bool IsPlayWait() { return PlayWaitFlg; }
    public float GetVoiceTime() { return VoiceTime; }
    /// <summary>
    /// Looks up the FVT whose mVoTime Sync measures from; t is the wait length in seconds.
    /// </summary>
    void SetWaitParam(int fvt_no, float t)
    {
        VoiceWaitFVT = SingletonMonoBehaviour<cGameMgr>.Instance.FVTMgr.SearchFVT(fvt_no);
        VoiceTime = t;
    }

    /// <summary>
    /// Clearing the flag also drops the FVT and sets VoiceTime to -1.
    /// </summary>
    void SetWaitFlg(bool f)
    {
        PlayWaitFlg = f;
        if (PlayWaitFlg == false)
        {
            VoiceWaitFVT = null;
            VoiceTime = -1.0f;
        }
    }

    /// <summary>
    /// 揺れの設定
    /// </summary>
    void SetShakeFlg(bool f)
    {
        // Starts or stops the shake on the FVT numbered ShakeFTV_No, if one is found. Stopping
        // resets the number to -1, so SetShakeParam must run before starting.
        ShakeFlg = f;

        FVT p = SingletonMonoBehaviour<cGameMgr>.Instance.FVTMgr.SearchFVT(ShakeFTV_No);
        if (p != null) p.Shake(ShakeFlg);

        if (!ShakeFlg) ShakeFTV_No = -1;
    }

    void SetShakeParam(int fvt_no)
    {
        ShakeFTV_No = fvt_no;
    }
    public int GetShakeFTVNo()
    {
        return ShakeFTV_No;
    }
    public bool IsShake()
    {
        return ShakeFlg;
    }

    /// <summary>
    /// Marks the end command as put. For a page turn, its integer argument becomes the wait in
    /// seconds.
    /// </summary>
    void PutEndCmd()
    {
        EndPut = true;
        if (EndCmd == 1)
        {
            MsgWait = EndParam;
        }
    }
}
