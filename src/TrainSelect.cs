/*
 * Builds and runs a menu in which up to four slots (player, CPU and two NPCs) each pick a train
 * from a grid of icons; the first two slots also get character art and a 3D model preview.
 * CreateTrainSelect loads the assets and the select_list table, then CreateTrainIcon lays out one
 * icon per opened train and fills two model preview lists, spreading the work over frames. Init
 * runs last, and IsCreate keeps Update idle until building ends. Key handlers move slot CurNow's
 * Cur entry through the grid, and Show and SetTrainName refresh the cursor, art, model and label.
 * Cur, OldCur, IsRev and BodyColor are parallel per-slot arrays rebuilt by InitCur.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Input arrives through the UIInputTree overrides below; each handler first forwards to ChildTree
/// when one is set, and returns false while the mode is inactive.
/// </summary>
public class TrainSelect : UIInputTree
{
    /// <summary>
    /// Receives the final choice through SelectTrain, the back step through PrevMode, and the
    /// per-slot label text through mPlayMsg.
    /// </summary>
    public MenuSceneMgr mMenuMgr;
    public GameObject TrainIconTree;
    /// <summary>
    /// CreateTrainIcon replaces this with a freshly created IconBox object, clones it once per
    /// opened train, then destroys it.
    /// </summary>
    public GameObject TrainIconPrefab;
    /// <summary>
    /// CreateTrainIcon also replaces this at runtime; CreateIconUser clones it four times, once per
    /// slot cursor.
    /// </summary>
    public IconUser IconUserPrefab;
    public Texture2D PlayerTex;
    public Texture2D CPUTex;
    /// <summary>
    /// Slots 2 and 3 both use this texture and differ only in the tint given to CreateIconUser.
    /// </summary>
    public Texture2D NPCTex;
    /// <summary>
    /// Show and Hide touch only entries 0 and 1, while HideChara loops over the whole array.
    /// </summary>
    public CharaSelChara[] mCharaSelChara;

    /// <summary>
    /// Slot the keys currently act on, 0 to 3; OnReturn lowers it, and InitCur resets it to 0.
    /// </summary>
    public int CurNow;
    /// <summary>
    /// Train index per slot, which equals IconRot.Index and the table row; -1 means nothing is
    /// chosen.
    /// </summary>
    public int[] Cur;
    /// <summary>
    /// Train the slot held before its last move; Show uses it to hide that model, and MoveIconY
    /// uses it to step back to the same column.
    /// </summary>
    public int[] OldCur;
    /// <summary>
    /// Nonzero switches slots 0 and 1 to their alternate art; OnBtn with button 2 toggles it.
    /// </summary>
    public int[] IsRev;
    /// <summary>
    /// Zero-based body colour per slot, kept inside the model's ColorCnt by ChkBodyColorIndex and
    /// shown plus one in the label.
    /// </summary>
    public int[] BodyColor;
    /// <summary>
    /// Size of every per-slot array, one entry per slot from player to NPC2.
    /// </summary>
    const int MaxSel = 4;

    public Transform[] CharaPos;
    /// <summary>
    /// Entries 0 and 1 parent the 1P and 2P preview lists; Update drives only their local z.
    /// </summary>
    public Transform[] TrainPos;

    //--- Aciotn ---
    [Button("Show1P", "1P車両")]
    public int show_1P;
    [Button("Show2P", "2P車両")]
    public int show_2P;

    /// <summary>
    /// Filled in layout order, so icons in each line appear with rising LineIndex; SearchIconX
    /// relies on that order.
    /// </summary>
    public List<IconRot> IconList = new List<IconRot>();
    /// <summary>
    /// Four cursor markers, indexed by slot and created in CreateTrainIcon.
    /// </summary>
    public List<IconUser> IconUserList = new List<IconUser>();
    /// <summary>
    /// Entry 0 holds the 1P preview models and entry 1 the 2P copies.
    /// </summary>
    public List<SelectTrainMgr> TrainSelectList = new List<SelectTrainMgr>();

    /// <summary>
    /// Story-mode assignment per slot, set by SetCurPos(p) and cleared by InitCur; OnEnter lets a
    /// locked train through for a slot above 0 only when it matches this list.
    /// </summary>
    public List<Define.eOrg> StoryTrainList = new List<Define.eOrg>();

    /// <summary>
    /// Three-segment interpolator created by Init; Show1P and Hide1P load its segments and Update
    /// copies its value into TrainPos[0].
    /// </summary>
    public cListInter TrainPosZ_1P = new cListInter();
    public cListInter TrainPosZ_2P = new cListInter();
    /// <summary>
    /// Reused for every frame; only z is ever written, so the preview parent's x and y are held at
    /// zero.
    /// </summary>
    Vector3 train_z1P = Vector3.zero;
    Vector3 train_z2P = Vector3.zero;

    /// <summary>
    /// Icon textures tagged with their train index and looked up by SearchTex; hatena_tex carries
    /// index -1 and marks trains that cannot be used.
    /// </summary>
    List<IndexTex> TexList = new List<IndexTex>();
    IndexTex hatena_tex;
    /// <summary>
    /// NameList, P1List and P2List get one entry per table row for the first 35 rows, so a train
    /// index works directly as a list index.
    /// </summary>
    public List<Sprite> NameList = new List<Sprite>();

    /// <summary>
    /// An entry is null where the table gives an image name shorter than three characters, which
    /// keeps the lists aligned with the rows.
    /// </summary>
    List<Sprite> P1List = new List<Sprite>();
    List<Sprite> P2List = new List<Sprite>();
    /// <summary>
    /// Extra sprites loaded in CreateTrainSelect and used by Show for the alternate art of a few
    /// specific train indices.
    /// </summary>
    public Sprite KogaMain;
    public Sprite KogaEye;
    public Sprite Miki2P;
    public Sprite Saiga;
    public Sprite Okakin;
    public Sprite TukaB;
    public Sprite TukaC;
    public Sprite TukaD;
    public Sprite TukaE;
    public Sprite TukaF;
    public Sprite Ani;
    public Sprite Imo;

    /// <summary>
    /// Flash objects gathered from every preview model body at the end of CreateTrainIcon.
    /// </summary>
    public List<FlashObject> train_flash = new List<FlashObject>();

    /// <summary>
    /// Number of icons in each full row: the count of opened trains, capped at 9.
    /// </summary>
    public int OneLineBoxCnt;

    /// <summary>
    /// Highlight colour GetOverCol returns for its fourth group of trains.
    /// </summary>
    Color rs_orange = new Color(1.0f, 0.6f, 0.0f);
    
    //--------------
    public void HideChara()
    {
        // Hides every character panel, including those Show never fills.
        for (int t = 0; t < mCharaSelChara.Length; t++)
        {
            mCharaSelChara[t].Hide();
        }
    }
    //--------------
    public void HideTrainMdl()
    {
        for (int t = 0; t < TrainSelectList.Count; t++)
        {
            TrainSelectList[t].Hide();
        }
    }

    /// <summary>
    /// Resets selection state: no story list, all cursors hidden, icon flags cleared, and each slot
    /// with Cur and OldCur at -1, IsRev at 0 and BodyColor at 0.
    /// </summary>
    public void InitCur()
    {
        if (StoryTrainList != null)
        {
            StoryTrainList = null;
        }

        // Cursor markers are hidden here and shown again only by the ShowNP methods.
        for (int t = 0; t < IconUserList.Count; t++)
        {
            IconUserList[t].gameObject.SetActive(false);
        }

        for (int t = 0; t < IconList.Count; t++)
        {
            IconList[t].InitFlg();
        }

        CurNow = 0;
        if (Cur != null)
        {
            Cur = null;
        }
        if (OldCur != null)
        {
            OldCur = null;
        }
        if (IsRev != null)
        {
            IsRev = null;
        }

        if (BodyColor != null)
        {
            BodyColor = null;
        }

        // Fresh arrays are allocated on every call, so any outside code keeping a reference to the
        // old arrays will not see the reset.
        Cur = new int[MaxSel];
        OldCur = new int[MaxSel];
        IsRev = new int[MaxSel];
        BodyColor = new int[MaxSel];
        for (int n = 0; n < MaxSel; n++)
        {
            Cur[n] = -1;
            OldCur[n] = -1;
            IsRev[n] = 0;
            BodyColor[n] = 0;
        }
    }

    /// <summary>
    /// Default entry point: clears everything, then puts only the 1P cursor on the icon whose Index
    /// is 0, if such an icon exists.
    /// </summary>
    public void SetCurPos()
    {
        DisableIcon();
        InitCur();
        HideChara();

        IconRot icon = SearchTrainIcon(0);
        if (icon != null)
        {
            Cur[0] = icon.Index;
            Show1P(icon, Cur[0]);
        }
    }

    /// <summary>
    /// Story-mode entry: p[i] becomes slot i's train for up to four entries, and the list is kept
    /// for OnEnter. With is_show false, Cur is filled but no icon, cursor or model changes.
    /// </summary>
    public void SetCurPos(List<Define.eOrg> p, bool is_show = true)
    {
        if (is_show)
        {
            for (int t = 0; t < IconUserList.Count; t++)
            {
                IconUserList[t].gameObject.SetActive(false);
            }
            DisableIcon();
        }

        InitCur();
        HideChara();

        // Stored after InitCur on purpose, because InitCur sets StoryTrainList to null.
        StoryTrainList = p;

        {
            // The eOrg value is used as the train index; for example, an entry whose value is 5
            // selects the icon with Index 5.
            IconRot icon = SearchTrainIcon((int)p[0]);
            if (icon != null)
            {
                Cur[0] = icon.Index;
                if (is_show)
                {
                    Show1P(icon, Cur[0]);
                }
            }
        }

        // Each later slot is filled only when the list is long enough, so a one-entry list leaves
        // slots 1 to 3 at -1.
        if (p.Count > 1)
        {
            IconRot i1 = SearchTrainIcon((int)p[1]);
            if (i1 != null)
            {
                Cur[1] = i1.Index;
                if (is_show)
                {
                    Show2P(i1, Cur[1]);
                }
            }
        }

        if (p.Count > 2)
        {
            IconRot i1 = SearchTrainIcon((int)p[2]);
            if (i1 != null)
            {
                Cur[2] = i1.Index;
                if (is_show)
                {
                    Show3P(i1, Cur[2]);
                }
            }
        }

        if (p.Count > 3)
        {
            IconRot i1 = SearchTrainIcon((int)p[3]);
            if (i1 != null)
            {
                Cur[3] = i1.Index;
                if (is_show)
                {
                    Show4P(i1, Cur[3]);
                }
            }
        }
    }

    /// <summary>
    /// Builds the slot's label from a colour-tagged prefix, the system message numbered 500 plus
    /// the train index, and the one-based colour number. For example, Cur 3 with BodyColor 0 gives
    /// message 503 and "Color:1".
    /// </summary>
    void SetTrainName(int index)
    {
        // Out-of-range slots and empty slots are ignored, so the label of an unchosen slot keeps
        // its old text.
        if (index < 0 || index >= Cur.Length)
        {
            return;
        }

        if (Cur[index] < 0)
        {
            return;
        }

        string body_color_show = "";
        switch (index)
        {
            // The tag colours match the cursor tints in CreateTrainIcon; for example, 0.3 of 255
            // is about 0x4C for NPC1's blue.
            default: body_color_show = "[FFFF00]PLAYER:[-]"; break;
            case 1: body_color_show = "[00FFFF]CPU:[-]"; break;
            case 2: body_color_show = "[004CFF]NPC1:[-]"; break;
            case 3: body_color_show = "[FF0000]NPC2:[-]"; break;
        }

        // ChkBodyColorIndex clamps the entry of slot CurNow, not the entry of index.
        if (index > 1)
        {
            ChkBodyColorIndex();
        }
        body_color_show = body_color_show + cGameMgr.Instance.SearchSysMsgString(2, 500 + Cur[index]) + " Color:" + (BodyColor[index]+ 1);
        mMenuMgr.mPlayMsg.SetSelectTrain(index, body_color_show);
    }

    /// <summary>
    /// Linear scan for the icon whose Index equals the train index. A negative index returns null
    /// quietly, which is how an unset Cur or OldCur of -1 is handled; an index that is not found is
    /// logged.
    /// </summary>
    public IconRot SearchTrainIcon(int index)
    {
        //正解の車両検索
        if (index < 0)
        {
            return null;
        }
        for (int t = 0; t < IconList.Count; t++)
        {
            if (IconList[t].Index == index)
            {
                return IconList[t];
            }
        }

        Debug.LogError("NoIconIndex!!");
        return null;
    }

    /// <summary>
    /// Horizontal step inside one line. Moving right returns the first icon after the current
    /// LineIndex and wraps to the line's first icon at the end. Moving left from LineIndex 0 wraps
    /// to the line's last icon; otherwise it looks for LineIndex minus one.
    /// </summary>
    public IconRot SearchIconX(int now_line, int now_line_index, int dir)
    {
        IconRot res = null;
        //右に移動
        if (dir > 0)
        {
            //検索
            for (int t = 0; t < IconList.Count; t++)
            {
                if (IconList[t].Line == now_line)
                {
                    if (res == null)
                    {
                        // Remembers the line's first icon in list order, which serves as the wrap
                        // target when nothing lies to the right.
                        res = IconList[t];
                    }

                    if (IconList[t].LineIndex > now_line_index)
                    {
                        return IconList[t];
                    }
                }
            }
            // A dir of 0 falls through to the final return with res still null.
            return res;
        }

        //左に移動
        else if (dir < 0)
        {
            //行の先頭なら分注
            if (now_line_index <= 0)
            {
                return SearchIcon(now_line, -1);
            }
            //検索
            for (int t = 0; t < IconList.Count; t++)
            {
                if (IconList[t].Line == now_line && IconList[t].LineIndex == now_line_index - 1)
                {
                    return IconList[t];
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Vertical step: gathers every icon on line Line plus dir and picks the one nearest in world
    /// position. An empty target line returns null, so vertical moves stop at the top and bottom
    /// rows without wrapping.
    /// </summary>
    public IconRot SearchIconY(IconRot now_icon, int dir)
    {
        int dest_line = (int)now_icon.Line + dir;
        //指定した行にある車両を収集
        List<IconRot> line_icon = new List<IconRot>();
        for (int t = 0; t < IconList.Count; t++)
        {
            if (IconList[t].Line == dest_line)
            {
                line_icon.Add(IconList[t]);
            }
        }

        if (line_icon.Count <= 0)
        {
            return null;
        }

        //行内で現在位置から距離が最も近いローカル座標のIconRotを返す
        IconRot res = null;
        // Placeholder only; the first candidate always replaces it before any comparison.
        float near_pos = 9999;
        for (int t = 0; t < line_icon.Count; t++)
        {
            if (res == null)
            {
                res = line_icon[t];
                near_pos = Vector3.Distance(now_icon.transform.position, line_icon[t].transform.position);
            }
            else
            {
                float pos = Vector3.Distance(now_icon.transform.position, line_icon[t].transform.position);
                // A strict less-than keeps the earlier icon on a tie, such as two icons at the
                // same distance on either side.
                if (pos < near_pos)
                {
                    near_pos = pos;
                    res = line_icon[t];
                }
            }

        }
        return res;
    }

    /// <summary>
    /// Looks up an icon by line and LineIndex; a negative line_index means the highest LineIndex in
    /// that line, and an empty line gives null.
    /// </summary>
    public IconRot SearchIcon(int line, int line_index)
    {
        IconRot res = null;
        //指定した列見検索
        //-----
        if (line_index < 0)
        {
            //最後を返す
            for (int t = 0; t < IconList.Count; t++)
            {
                if (IconList[t].Line == line)
                {
                    if (res == null)
                    {
                        res = IconList[t];
                    }
                    else
                    {
                        if (IconList[t].LineIndex > res.LineIndex)
                        {
                            res = IconList[t];
                        }
                    }
                }
            }

            return res;
        }

        //------
        //指定
        for (int t = 0; t < IconList.Count; t++)
        {
            if (IconList[t].Line == line)
            {
                if (IconList[t].LineIndex == line_index)
                {
                    return IconList[t];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Must run after CreateTrainIcon has filled IconList; it creates the two three-segment
    /// interpolators, turns the mode off, resets the cursors and hides every icon at once.
    /// </summary>
    public void Init()
    {
        TrainPosZ_1P.Create(3);
        TrainPosZ_2P.Create(3);

        DeActiveMode();
        InitCur();
        for (int t = 0; t < IconList.Count; t++)
        {
            IconList[t].HideNow();
        }
    }

    /// <summary>
    /// Frees what CreateTrainSelect loaded: icon textures, the per-row sprite lists, the special
    /// sprites, and the four asset bundles it added by name.
    /// </summary>
    public override void Remove()
    {
        base.Remove();
        cGameMgr.Instance.DestroyTex(TexList);
        cGameMgr.Instance.DestroySprite(NameList);
        cGameMgr.Instance.DestroySprite(P1List);
        cGameMgr.Instance.DestroySprite(P2List);
        cGameMgr.Instance.DestroySprite(KogaMain);
        cGameMgr.Instance.DestroySprite(KogaEye);
        cGameMgr.Instance.DestroySprite(Miki2P);
        cGameMgr.Instance.DestroySprite(Saiga);
        cGameMgr.Instance.DestroySprite(Okakin);
        cGameMgr.Instance.DestroySprite(Ani);
        cGameMgr.Instance.DestroySprite(Imo);
        cGameMgr.Instance.DestroySprite(TukaB);
        cGameMgr.Instance.DestroySprite(TukaC);
        cGameMgr.Instance.DestroySprite(TukaD);
        cGameMgr.Instance.DestroySprite(TukaE);
        cGameMgr.Instance.DestroySprite(TukaF);

        MaterialMgr.Instance.RemoveAssetBundle("select_icon");
        MaterialMgr.Instance.RemoveAssetBundle("chara_img");
        MaterialMgr.Instance.RemoveAssetBundle("chara_img2");
        MaterialMgr.Instance.RemoveAssetBundle("chara_name");
    }

    /// <summary>
    /// Loads the three segments that bring the 1P preview in, picked by train index: 30, 20 and 15
    /// have their own values, 31 and 32 share one set, and every other index uses the default set.
    /// It then restarts the interpolator so Update begins moving TrainPos[0].
    /// </summary>
    public void Show1P(int train_index)
    {
        if (train_index == 30)
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub,-14.0f, 16.0f+0.0f, 1.0f+0.0f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, 16.0f + 0.0f, 16.0f + 0.0f, 1.0f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, 16.0f + 0.0f, 16.0f + 0.0f, 1.0f);
        }
        else if (train_index == 20)
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub, -14.0f, 8.0f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, 8.0f + 0.0f, 8.0f + 0.0f, 1.5f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, 8.0f + 0.0f, 5.0f, 3.0f);
        }
        else if (train_index == 15)
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub, -14.0f, 5.0f, 1.0f + 0.0f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, 5.0f, 5.0f + 0.0f, 1.0f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, 5f, 5.0f + 0.0f, 1.0f);
        }
        else if (train_index == 31)
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub, 0.00f, 19.75f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
        }
        else if (train_index == 32)
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub, 0.00f, 19.75f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
        }
        else
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub, -14.0f, 8.0f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, 8.0f + 0.0f, 8.0f + 0.0f, 1.0f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, 8.0f + 0.0f, 8.0f + 0.0f, 1.0f);
        }

        // The restart must follow the three Set calls, or Update would keep playing the previous
        // segments.
        TrainPosZ_1P.ReStart();
        Show(0);
    }

    /// <summary>
    /// Same segment table as Show1P, applied to the 2P interpolator and TrainPos[1].
    /// </summary>
    public void Show2P(int train_index)
    {
        if (train_index == 30)
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, -14.0f, 16.0f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, 16.0f + 0.0f, 16.0f + 0.0f, 1.0f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, 16.0f + 0.0f, 16.0f + 0.0f, 1.0f);
        }
        else if (train_index == 20)
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, -14.0f, 8.0f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, 8.0f + 0.0f, 8.0f + 0.0f, 1.5f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, 8.0f + 0.0f, 5.0f, 3.0f);
        }
        else if (train_index == 15)
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, -14.0f, 5f, 1.0f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, 5.0f, 5.0f + 0.0f, 1.0f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, 5f, 5.0f + 0.0f, 1.0f);
        }
        else if (train_index == 31)
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, 0.00f, 19.75f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
        }
        else if (train_index == 32)
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, 0.00f, 19.75f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, 19.75f + 0.0f, 19.75f + 0.0f, 1.0f);
        }
        else
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, -14.0f, 8.0f + 0.0f, 1.0f + 0.0f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, 8.0f + 0.0f, 8.0f + 0.0f, 1.0f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, 8.0f + 0.0f, 8.0f + 0.0f, 1.0f);
        }

        TrainPosZ_2P.ReStart();
        Show(1);
    }

    /// <summary>
    /// Redraws the art and model of slot 0 or 1; slots 2 and 3 have neither, so they are skipped.
    /// Cur[index] must already be a valid row index, because the sprite lists are indexed with it
    /// before any check.
    /// </summary>
    void Show(int index)
    {
        //列車・1P画像表示
        int now = Cur[index];
        int old = OldCur[index];
        if (index < 2)
        {
            //1P 2P 両方表示
            if (IsRev[index] > 0)
            {
                // In alternate mode, indices 19, 20, 17 and 16 get composite art from the extra
                // sprites; any other index uses its P2List sprite.
                if (now == 19)
                {
                    mCharaSelChara[index].SetKoga(KogaMain, KogaEye, NameList[now]);
                }
                else if (now == 20)
                {
                    mCharaSelChara[index].SetMiki(Miki2P, Saiga, Okakin, NameList[now]);
                }
                else if (now == 17)
                {
                    mCharaSelChara[index].SetTuka(
                     P1List[now], TukaB, TukaC, TukaD, TukaE, TukaF, NameList[now]);
                }
                else if (now == 16)
                {
                    mCharaSelChara[index].SetOreimo(
                     P1List[now], Ani, Imo, NameList[now]);
                }
                else
                {
                    mCharaSelChara[index].SetSprite(P2List[now], NameList[now]);
                }
            }
            else
            {
                mCharaSelChara[index].SetSprite(P1List[now], NameList[now]);
            }
          

            mCharaSelChara[index].Takumisan(now == 31);

            // The model of the previous train is turned off and told SelectEnd before the new
            // model is turned on, so only one model per slot stays visible.
            if (old >= 0)
            {
                SelectTrain old_mdl = TrainSelectList[index].Search(old);
                if (old_mdl != null)
                {
                    old_mdl.gameObject.SetActive(false);
                    old_mdl.SelectEnd();
                }
            }

            if (now >= 0)
            {
                SelectTrain mdl = TrainSelectList[index].Search(now);
                if (mdl != null)
                {
                    mdl.gameObject.SetActive(true);
                    mdl.Select();
                }
            }
        }
    }

    /// <summary>
    /// Loads segments that move the 1P preview away; indices 14 and 15 use values 3 lower than the
    /// others. It then restarts the interpolator and hides the 1P character panel.
    /// </summary>
    public void Hide1P(int train_index)
    {
        if (train_index == 15 || train_index == 14)
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub, -14.0f - 3.0f, 0.5f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, -14.0f - 3.0f, -14.0f - 3.0f, 0.0f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, -14.0f - 3.0f, -14.0f - 3.0f, 0.0f);
        }
        else
        {
            TrainPosZ_1P.Set(0, cInter.eInter.eAddSub, -14.0f, 0.5f);
            TrainPosZ_1P.Set(1, cInter.eInter.eAddSub, -14.0f, -14.0f, 0.0f);
            TrainPosZ_1P.Set(2, cInter.eInter.eAddSub, -14.0f, -14.0f, 0.0f);
        }
        TrainPosZ_1P.ReStart();
        Hide(0);
    }
    /// <summary>
    /// Same as Hide1P for the 2P interpolator and panel.
    /// </summary>
    public void Hide2P(int train_index)
    {
        if (train_index == 15 || train_index == 14)
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, -14.0f - 3.0f, 0.5f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, -14.0f - 3.0f, -14.0f - 3.0f, 0.0f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, -14.0f - 3.0f, -14.0f - 3.0f, 0.0f);
        }
        else
        {
            TrainPosZ_2P.Set(0, cInter.eInter.eAddSub, -14.0f, 0.5f);
            TrainPosZ_2P.Set(1, cInter.eInter.eAddSub, -14.0f, -14.0f, 0.0f);
            TrainPosZ_2P.Set(2, cInter.eInter.eAddSub, -14.0f, -14.0f, 0.0f);
        }
        TrainPosZ_2P.ReStart();
        Hide(1);
    }

    void Hide(int index)
    {
        //キャラ・1P画像消す
        mCharaSelChara[index].Hide();
    }

    /// <summary>
    /// Returns the first sprite in P1List and then P2List whose name matches exactly, skipping null
    /// entries; it gives null when nothing matches.
    /// </summary>
    Sprite SearchCharaTex(string sp_name)
    {
        for (int t = 0; t < P1List.Count; t++)
        {
            if (P1List[t] == null)
            {
                continue;
            }

            if (P1List[t].name.CompareTo(sp_name) == 0)
            {
                return P1List[t];
            }
        }
        for (int t = 0; t < P2List.Count; t++)
        {
            if (P2List[t] == null)
            {
                continue;
            }

            if (P2List[t].name.CompareTo(sp_name) == 0)
            {
                return P2List[t];
            }
        }
        return null;
    }

    /// <summary>
    /// Coroutine that loads icon textures and the sprites for the first 35 table rows, plus the
    /// extra sprites. It unloads the bundles while keeping the loaded assets, then waits for
    /// CreateTrainIcon and calls Init.
    /// </summary>
    public IEnumerator CreateTrainSelect()
    {
        AssetBundle select_icon = MaterialMgr.Instance.AddAssetBundle("select_icon");
        AssetBundle chara_img   = MaterialMgr.Instance.AddAssetBundle("chara_img");
        AssetBundle chara_ex    = MaterialMgr.Instance.AddAssetBundle("chara_img2");
        string[] n = chara_img.GetAllAssetNames();
        AssetBundle chara_name  = MaterialMgr.Instance.AddAssetBundle("chara_name");
        // Must come before the loop, because the loop reads mTrainIconList; the table needs at
        // least 35 rows.
        LoadTrainList();

        hatena_tex = new IndexTex(-1, cGameMgr.Instance.Loader.LoadTex(select_icon, "ICON_HATENA", FilterMode.Bilinear));
        
        // Every row gets one entry in TexList, NameList, P1List and P2List, so all four stay
        // aligned with the train index.
        for (int t = 0; t < 35; t++)
        {
            TexList.Add(new IndexTex(t, cGameMgr.Instance.Loader.LoadTex(select_icon, mTrainIconList[t].icon, FilterMode.Bilinear)));
            NameList.Add(MaterialMgr.Instance.LoadSprite(mTrainIconList[t].chara_name, FilterMode.Bilinear));

            if (mTrainIconList[t].image1P_name.Length < 3)
            {
                P1List.Add(null);
            }
            else
            {
                P1List.Add(MaterialMgr.Instance.LoadSprite(mTrainIconList[t].image1P_name, FilterMode.Bilinear));
            }

            if (mTrainIconList[t].image2P_name.Length < 3)
            {
                P2List.Add(null);
            }
            else
            {
                P2List.Add(MaterialMgr.Instance.LoadSprite(mTrainIconList[t].image2P_name, FilterMode.Bilinear));
            }
        }
        KogaMain = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "kai2p", FilterMode.Bilinear, Define.PIVOT_CENTER);
        KogaEye = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "kai2p_b", FilterMode.Bilinear, Define.PIVOT_CENTER);
        Miki2P = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "miki2p", FilterMode.Bilinear, Define.PIVOT_CENTER);
        Saiga = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "miki2p_a", FilterMode.Bilinear, Define.PIVOT_CENTER);
        Okakin = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "miki2p_b", FilterMode.Bilinear, Define.PIVOT_CENTER);
        Ani   = cGameMgr.Instance.Loader.LoadSprite(chara_img, "wataru_d3_2p_w", FilterMode.Bilinear, Define.PIVOT_CENTER);
        Imo = cGameMgr.Instance.Loader.LoadSprite(chara_img, "wataru_d3_2p_k", FilterMode.Bilinear, Define.PIVOT_CENTER);

        TukaB = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "tuka_b", FilterMode.Bilinear, Define.PIVOT_BTM);
        TukaC = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "tuka_c", FilterMode.Bilinear, Define.PIVOT_BTM);
        TukaD = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "tuka_d", FilterMode.Bilinear, Define.PIVOT_BTM);
        TukaE = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "tuka_e", FilterMode.Bilinear, Define.PIVOT_BTM);
        TukaF = cGameMgr.Instance.Loader.LoadSprite(chara_ex, "tuka_f", FilterMode.Bilinear, Define.PIVOT_BTM);

        // Unload(false) releases the bundle data but leaves the textures and sprites already taken
        // from it alive; Remove frees those later.
        chara_img.Unload(false);
        chara_ex.Unload(false);
        chara_name.Unload(false);
        select_icon.Unload(false);

        yield return StartCoroutine(CreateTrainIcon());
        Init();
    }

    /// <summary>
    /// Moves the 1P cursor: deselects the icon slot 0 held, selects this icon, starts the preview,
    /// places cursor marker 0 on the icon's ScaleTree, raised by half a unit per line, and
    /// refreshes the label.
    /// </summary>
    public void Show1P(IconRot icon, int no)
    {
        DisableIcon(0);
        icon.Select(0, true);
        Show1P(no);
        IconUserList[0].OffsetY = icon.Line * 0.5f;
        cGameMgr.Instance.InitTransform(icon.ScaleTree, IconUserList[0].transform);
        IconUserList[0].gameObject.SetActive(true);
        SetTrainName(0);
    }

    public void Show2P(IconRot icon, int no)
    {
        DisableIcon(1);
        icon.Select(1, true);
        Show2P(no);
        IconUserList[1].OffsetY = icon.Line * 0.5f;
        cGameMgr.Instance.InitTransform(icon.ScaleTree, IconUserList[1].transform);
        IconUserList[1].gameObject.SetActive(true);
        SetTrainName(1);
    }

    /// <summary>
    /// Slots 2 and 3 move only the icon selection, cursor marker and label; they have no preview or
    /// art, and no is unused here.
    /// </summary>
    public void Show3P(IconRot icon, int no)
    {
        DisableIcon(2);
        icon.Select(2, true);
        IconUserList[2].OffsetY = icon.Line * 0.5f;
        cGameMgr.Instance.InitTransform(icon.ScaleTree, IconUserList[2].transform);
        IconUserList[2].gameObject.SetActive(true);
        SetTrainName(2);
    }

    public void Show4P(IconRot icon, int no)
    {
        DisableIcon(3);
        icon.Select(3, true);
        IconUserList[3].OffsetY = icon.Line * 0.5f;
        cGameMgr.Instance.InitTransform(icon.ScaleTree, IconUserList[3].transform);
        IconUserList[3].gameObject.SetActive(true);
        SetTrainName(3);
    }

    /// <summary>
    /// Clears slot np's mark from every icon that has it, leaving the marks of other slots alone.
    /// </summary>
    void DisableIcon(int np)
    {
        for (int t = 0; t < IconList.Count; t++)
        {
            if (IconList[t].IsChk(np))
            {
                IconList[t].Select(np, false);
            }
        }
    }

    /// <summary>
    /// Clears the cursor state of every icon for all slots at once.
    /// </summary>
    void DisableIcon()
    {
        for (int t = 0; t < IconList.Count; t++)
        {
            IconList[t].DisableCur();
        }
    }

    /// <summary>
    /// Turns the mode on, hides the shared message window and shows all icons; Hide does the
    /// opposite in the reverse order.
    /// </summary>
    public void Show()
    {
        StartMode();
        cGameMgr.Instance.mMsgWnd.Hide();
        for (int t = 0; t < IconList.Count; t++)
        {
            IconList[t].Show();
        }
    }

    public void Hide()
    {
        DeActiveMode();
        cGameMgr.Instance.mMsgWnd.Show();
        for (int t = 0; t < IconList.Count; t++)
        {
            IconList[t].Hide();
        }
    }

    public TrainIconList[] mTrainIconList;
    /// <summary>
    /// Reads the select_list table into mTrainIconList, one entry per line. The columns are the
    /// model name, icon, name sprite and 1P image, plus an optional 2P image that defaults to the
    /// 1P image.
    /// </summary>
    public void LoadTrainList()
    {
        string hash = cGameMgr.Instance.Loader.LoadString("tbl", "select_list");
        List<string> line = cGameMgr.Instance.GetTbl(hash);

        mTrainIconList = new TrainIconList[line.Count];
        for (int t = 0; t < line.Count; t++)
        {
            string[] data = cGameMgr.Instance.ReadTbl(line[t]);
            mTrainIconList[t] = new TrainIconList();
            mTrainIconList[t].mdl_name = data[0];
            mTrainIconList[t].icon = data[1];
            mTrainIconList[t].chara_name = data[2];
            mTrainIconList[t].image1P_name = data[3];
            if (data.Length > 4)
            {
                mTrainIconList[t].image2P_name = data[4];
            }
            else
            {
                mTrainIconList[t].image2P_name = mTrainIconList[t].image1P_name;
            }
        }

        line = null;
        hash = null;
    }

    /// <summary>
    /// Each frame, advances each preview interpolator that has not ended and writes its value into
    /// the z of TrainPos[0] or TrainPos[1]; nothing runs before the game manager is initialised and
    /// IsCreate is set.
    /// </summary>
    public void Update()
    {
        if (!cGameMgr.Instance.IsInit || !IsCreate)
        {
            return;
        }

        {
            if (TrainPosZ_1P.IsEnd() == false)
            {
                TrainPosZ_1P.UpDate(cGameMgr.Instance.MgrUpdate);

                train_z1P.z = TrainPosZ_1P.Get();
                TrainPos[0].localPosition = train_z1P;
            }
        }

        {
            if (TrainPosZ_2P.IsEnd() == false)
            {
                TrainPosZ_2P.UpDate(cGameMgr.Instance.MgrUpdate);
                train_z2P.z = TrainPosZ_2P.Get();
                TrainPos[1].localPosition = train_z2P;
            }
        }
    }

    /// <summary>
    /// Set only on the last step of CreateTrainIcon, so Update waits until every model exists.
    /// </summary>
    bool IsCreate = false;
    /// <summary>
    /// Coroutine that builds the icon grid, the four cursor markers and the two preview lists for
    /// opened trains. It yields whenever a step has used too much real time since the last yield,
    /// which keeps frames responsive.
    /// </summary>
    public IEnumerator CreateTrainIcon()
    {
        //グローバル変数・車両の所持データ初期値から読み出し
        cGameMgr.Instance.mSaveData.SetDefaultData();

        // With no opened trains it logs an error and stops before IsCreate is set, so Update never
        // runs.
        int cnt = cGameMgr.Instance.mSaveData.GetOpenTrainCnt();
        if (cnt <= 0)
        {
            Debug.LogError("CreateTrainIcon Err!!");
            yield break;
        }


        float st_time = Time.realtimeSinceStartup;

        //生成
        int max_line = 9;
        OneLineBoxCnt = cnt;
        if (OneLineBoxCnt>max_line)
        {
            OneLineBoxCnt = max_line;
        }
        float offset = 1.6f;
        float offset_z = 1.6f;
        // Centres the first row: with 9 per row, left_pos is -1.6 times 4, which is -6.4, so x
        // runs from -6.4 to 6.4. An even count such as 4 adds half a step, giving -2.4, -0.8, 0.8
        // and 2.4.
        float left_pos = -offset * (OneLineBoxCnt/2);
        if (OneLineBoxCnt % 2 == 0)
        {
            left_pos += offset*0.5f;
        }

        // Template objects created here are cloned in the loops and destroyed at the end.
        TrainIconPrefab = cGameMgr.Instance.CreateObject("Prefab/IconBox");
        cGameMgr.Instance.InitTransform(this.transform, TrainIconPrefab.transform);

        SelectTrain ts = cGameMgr.Instance.CreateObject("Prefab/SelectTrain").GetComponent<SelectTrain>();
        cGameMgr.Instance.InitTransform(this.transform, ts.transform);

        //車両選択メッシュ
        IconUserPrefab = cGameMgr.Instance.CreateObject("Prefab/IconUser").GetComponent<IconUser>();
        IconUserPrefab.gameObject.SetActive(false);
        cGameMgr.Instance.InitTransform(this.transform, IconUserPrefab.transform);

        //生成
        IconUser user1 = CreateIconUser(PlayerTex, Color.yellow, 0.0f - 0.015f);
        IconUser user2 = CreateIconUser(CPUTex, Color.cyan, 0.0f);
        IconUser user3 = CreateIconUser(NPCTex, new Color(0.0f, 0.3f, 1.0f), 0.0f + 0.015f);
        IconUser user4 = CreateIconUser(NPCTex, new Color(1.0f, 0.0f, 0.0f), 0.0f + 0.03f);
        IconUserList.Add(user1);
        IconUserList.Add(user2);
        IconUserList.Add(user3);
        IconUserList.Add(user4);



        //車両プレビューリスト
        SelectTrainMgr tmgr   = cGameMgr.Instance.CreateObject("Prefab/SelectTrainMgr").GetComponent<SelectTrainMgr>();
        cGameMgr.Instance.InitTransform(TrainPos[0], tmgr.transform);
        TrainSelectList.Add(tmgr);

        //1P使っているならもう一つ用意しておく
        SelectTrainMgr tmgr2P = cGameMgr.Instance.MgrInstantiate<SelectTrainMgr>(TrainSelectList[0]);
        cGameMgr.Instance.InitTransform(TrainPos[1], tmgr2P.transform);
        TrainSelectList.Add(tmgr2P);
        //-------------



        if ((Time.realtimeSinceStartup - st_time) >= 0.016f)
        {
            yield return null;
            st_time = Time.realtimeSinceStartup;
        }
        //---
        int index = 0;
        int line  = 0;
        int line_index = 0;
        // Integer division then halving: 12 opened trains give 12/10 = 1, so the first row sits at
        // z -0.5.
        float pos_z = -(cnt / (max_line + 1)) * 0.5f;
        for (int box = 0; box < mTrainIconList.Length; box++)
        {
            //開放されているか
            if (cGameMgr.Instance.mSaveData.IsOpenTrain(box) == false)
            {
                continue;
            }

            //アイコン
            IconRot icon = cGameMgr.Instance.MgrInstantiate(TrainIconPrefab).GetComponent<IconRot>();

            //色設定
            Texture2D tex = null;
            Color col     = Color.black;

            // Usable trains get their own texture and group colour; opened but unusable ones get
            // hatena_tex with black.
            if (cGameMgr.Instance.mSaveData.IsUseTrain(box) == true)
            {
                tex = SearchTex(box);
                col = GetOverCol((Define.eOrg)box);
            }
            else
            {
                tex = hatena_tex.tex;
            }
            
            for (int n = 0; n < icon.Img.Length; n++)
            {
                icon.Img[n].material.SetColor(Define.Shader_Color, col);
                icon.Img[n].material.SetTexture(Define.Shader_MainTex, tex);
            }

            //座標設定
            cGameMgr.Instance.InitTransform(TrainIconTree.transform, icon.transform);
            icon.transform.localPosition = new Vector3(left_pos + line_index*offset, 0.0f, pos_z);
            icon.Index     = box;
            icon.Line      = line;
            icon.LineIndex = line_index;
            // Index, Line and LineIndex must be set before SetUp, and they are what every search
            // method in this class reads.
            icon.SetUp();
            //アイコンリスト格納
            IconList.Add(icon);

            //次の配置
            index++;
            line_index++;
            // After a full row the layout moves up by offset_z. If fewer than a row's worth
            // remain, the last row is recentred: with 12 trains, 3 remain after 9, giving left_pos
            // -1.6 and x values -1.6, 0 and 1.6.
            if (line_index >= OneLineBoxCnt)
            {
                line_index = 0;
                line++;
                pos_z += offset_z;

                //最終行は中央基準へ
                if ((cnt - (index)) < OneLineBoxCnt)
                {
                    int last_in_cnt = cnt - (index);
                    left_pos = -offset * (last_in_cnt / 2);
                    if (last_in_cnt % 2 == 0)
                    {
                        left_pos += offset * 0.5f;
                    }
                }
            }

            //ここから選択一覧
            //1P
            yield return StartCoroutine(AddTrain(tmgr.transform, ts, TrainSelectList[0], box));
            
            //ダミー 時間割
            if (Time.realtimeSinceStartup - st_time > 0.05f)
            {
                yield return null;
                st_time = Time.realtimeSinceStartup;
            }
        }

        //2P
        for (int box = 0; box < mTrainIconList.Length; box++)
        {
            if (cGameMgr.Instance.mSaveData.IsOpenTrain(box) == false)
            {
                continue;
            }

            yield return StartCoroutine(AddTrain(tmgr2P.transform, ts, TrainSelectList[1], box));

            //ダミー 時間割
            if (Time.realtimeSinceStartup - st_time > 0.05f)
            {
                yield return null;
                st_time = Time.realtimeSinceStartup;
            }
        }

        for (int t = 0; t < TrainSelectList.Count; t++)
        {
            for (int n = 0; n < TrainSelectList[t].TrainList.Count; n++)
            {
                train_flash.AddRange(TrainSelectList[t].TrainList[n].Body.mTrainBodyData.mFlashObject);
            }
        }

        //生成プレハブ削除
        Object.Destroy(TrainIconPrefab.gameObject);
        Object.Destroy(ts.gameObject);
        yield return null;
        // Set after one more frame has passed since the destroys.
        IsCreate = true;
    }

    //-----------
    public Texture2D SearchTex(int index)
    {
        for (int n = 0; n < TexList.Count; n++)
        {
            if (TexList[n].index == index)
            {
                return TexList[n].tex;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a train to one of four group colours for its icon tint; any value not listed gives
    /// black.
    /// </summary>
    public Color GetOverCol(Define.eOrg index)
    {
        switch (index)
        {
            //京成
            case Define.eOrg.H2300:
            case Define.eOrg.JR223:
            case Define.eOrg.K800:
            case Define.eOrg.H7001:
            case Define.eOrg.K80:
                return Color.red;

            //北総
            case Define.eOrg.K8000:
            case Define.eOrg.Arban21000R:
            case Define.eOrg.H8008:
            case Define.eOrg.KQ2199:
                return Color.blue;

            //JR他
            case Define.eOrg.H2800:
            case Define.eOrg.H9000:
            case Define.eOrg.KQ21XX:
            case Define.eOrg.JR2000:
            case Define.eOrg.Rapit:
                return Color.green;

            //私鉄他
            case Define.eOrg.Pano:
            case Define.eOrg.Mu2000:
            case Define.eOrg.T50000:
            case Define.eOrg.T200:
            case Define.eOrg.DRC:
                return rs_orange;

        }

        return Color.black;
    }

    /// <summary>
    /// Refreshes icons after usable trains change: each opened and usable train with a texture gets
    /// its real texture, and its models in both preview lists move to the TrainMdl layer, away from
    /// the layer AddTrain gives to locked trains.
    /// </summary>
    public void UpdateUseChara()
    {
        int layer = LayerMask.NameToLayer("TrainMdl");
        for (int t = 0; t < IconList.Count; t++)
        {
            int  index = IconList[t].Index;

            if (cGameMgr.Instance.mSaveData.IsOpenTrain(index))
            {
                Texture2D tex = null;
                //使う
                if (cGameMgr.Instance.mSaveData.IsUseTrain(index))
                {
                    tex = SearchTex(index);
                    if (tex != null)
                    {
                        for (int n = 0; n < IconList[t].Img.Length; n++)
                        {
                            IconList[t].Img[n].material.SetTexture(Define.Shader_MainTex, tex);
                        }

                        for (int n = 0; n < TrainSelectList.Count; n++)
                        {
                            SelectTrain train = TrainSelectList[n].Search(index);
                            if (train == null)
                            {
                                continue;
                            }

                            train.Body.ChangeLayer(layer);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Clones the cursor prefab under the icon tree and gives its material the same texture and
    /// colour for both the base and emission slots.
    /// </summary>
    IconUser CreateIconUser(Texture2D tex, Color col, float offset)
    {
        IconUser user = cGameMgr.Instance.MgrInstantiate<IconUser>(IconUserPrefab);
        cGameMgr.Instance.InitTransform(TrainIconTree.transform, user.transform);
        user.OffsetZ = offset;
        user.mMesh.material.SetTexture(Define.Shader_MainTex, tex);
        user.mMesh.material.SetTexture(Define.Shader_EmissionMap, tex);
        user.mMesh.material.SetColor(Define.Shader_Color, col);
        user.mMesh.material.SetColor(Define.Shader_EmissionColor, col);
        return user;
    }

    /// <summary>
    /// Clones the SelectTrain template under tree and loads the model named in the table into it,
    /// waiting for that load. It leaves the model inactive, moves locked trains to the BlindScene
    /// layer, and appends it to sel_mgr.TrainList in creation order.
    /// </summary>
    IEnumerator AddTrain(Transform tree, SelectTrain ts, SelectTrainMgr sel_mgr, int box)
    {
        SelectTrain tr = cGameMgr.Instance.MgrInstantiate<SelectTrain>(ts);
        tr.name = mTrainIconList[box].mdl_name;
        tr.Index = box;
        cGameMgr.Instance.InitTransform(tree, tr.transform);
        yield return StartCoroutine(cGameMgr.Instance.CreateMenuTrain(mTrainIconList[box].mdl_name, tr));
        tr.gameObject.SetActive(false);
        //灰色マテリアルに
        if (!cGameMgr.Instance.mSaveData.IsUseTrain(box))
        {
            tr.Body.ChangeLayer(LayerMask.NameToLayer("BlindScene"));
        }
        sel_mgr.TrainList.Add(tr);
    }

    /// <summary>
    /// [Key]左に移動
    /// </summary>
    public override bool OnLeft()
    {

        if (ChildTree != null)
        {
            return ChildTree.OnLeft();
        }


        if (IsActiveMode() == false)
        {
            return false;
        }

        IconRot icon = SearchTrainIcon(Cur[CurNow]);
        if (icon == null)
        {
            Debug.LogError("Icon None!!");
            return false;
        }

        IconRot next_icon = SearchIconX(icon.Line, icon.LineIndex, -1);
        if (next_icon == null)
        {
            Debug.LogError("Icon None!!");
            return false;
        }

        Show(icon, next_icon);
        cGameMgr.Instance.PlaySelectSE();
        return true;
    }

    /// <summary>
    /// [Key]右に移動
    /// </summary>
    public override bool OnRight()
    {

        if (ChildTree != null)
        {
            return ChildTree.OnRight();
        }
       
        if (IsActiveMode() == false)
        {
            return false;
        }

        IconRot icon = SearchTrainIcon(Cur[CurNow]);
        if (icon == null)
        {
            Debug.LogError("Icon None!!");
            return false;
        }

        IconRot next_icon = SearchIconX(icon.Line, icon.LineIndex, +1);
        if (next_icon == null)
        {
            Debug.LogError("Icon None!!");
            return false;
        }

        Show(icon, next_icon);
        cGameMgr.Instance.PlaySelectSE();
        return true;
    }

    /// <summary>
    /// Records the move for slot CurNow, carries over the colour the new model reports (keeping the
    /// old colour when it reports -1), and redraws through the matching ShowNP method.
    /// </summary>
    void Show(IconRot icon, IconRot next_icon)
    {
        if (IsActiveMode() == false)
        {
            return;
        }

        // OldCur takes the icon being left, which MoveIconY later uses to step back to the same
        // place.
        OldCur[CurNow] = icon.Index;
        Cur[CurNow] = next_icon.Index;

        //色合わせ
        int old_in = BodyColor[CurNow];
        BodyColor[CurNow] = GetSelTrainColorIndex(CurNow);
        if (BodyColor[CurNow] < 0)
        {
            BodyColor[CurNow] = old_in;
        }

        if (CurNow == 0)
        {
            Show1P(next_icon, Cur[CurNow]);
        }
        else if (CurNow == 1)
        {
            Show2P(next_icon, Cur[CurNow]);
        }
        else if (CurNow == 2)
        {
            Show3P(next_icon, Cur[CurNow]);
        }
        else if (CurNow == 3)
        {
            Show4P(next_icon, Cur[CurNow]);
        }

        SetTrainName(CurNow);
    }

    /// <summary>
    /// Moves slot CurNow up or down a line. If the previously held icon lies on the target line it
    /// goes back there, which keeps the column after a down-then-up move; otherwise it picks the
    /// nearest icon on that line and does nothing at the edges.
    /// </summary>
    void MoveIconY(int dir)
    {
        if (IsActiveMode() == false)
        {
            return;
        }
        //-----
        //車両検索
        IconRot icon = SearchTrainIcon(Cur[CurNow]);
        if (icon == null)
        {
            Debug.LogError("Icon None!!");
            return;
        }

        //覚えていたら同じ位置の列車に戻る
        IconRot old_icon = SearchTrainIcon(OldCur[CurNow]);
        if (old_icon != null)
        {
            if (old_icon.Line == icon.Line + dir)
            {
                Show(icon, old_icon);
                cGameMgr.Instance.PlaySelectSE();
                return;
            }
        }

        IconRot next_icon = SearchIconY(icon, dir);
        if (next_icon == null)
        {
            return;
        }

        Show(icon, next_icon);
        cGameMgr.Instance.PlaySelectSE();
        return;
    }

    /// <summary>
    /// [Key]上に移動
    /// </summary>
    public override bool OnUp()
    {
        if (ChildTree != null)
        {
            return ChildTree.OnUp();
        }

        if (IsActiveMode() == false)
        {
            return false;
        }
        MoveIconY(1);
        return true;
    }

    /// <summary>
    /// [Key]下に移動
    /// </summary>
    public override bool OnDown()
    {
        if (ChildTree != null)
        {
            return ChildTree.OnDown();
        }

        if (IsActiveMode() == false)
        {
            return false;
        }
        MoveIconY(-1);
        return true;
    }

    /// <summary>
    /// [Key]キャンセル
    /// </summary>
    public override bool OnReturn()
    {
        if (ChildTree != null)
        {
            return ChildTree.OnReturn();
        }

        if (IsActiveMode() == false)
        {
            return false;
        }

        cGameMgr.Instance.PlayCanselSE();
        if (CurNow > 0)
        {
            CurNow--;
            return true;
        }


        DeActiveMode();

        Hide();
        Hide1P(Cur[0]);
        Hide2P(Cur[1]);
        mMenuMgr.PrevMode(1);
        return true;
    }
    

    /// <summary>
    /// [Key]決定
    /// </summary>
    public override bool OnEnter()
    {
        if (ChildTree != null)
        {
            return ChildTree.OnEnter();
        }

        if (IsActiveMode() == false)
        {
            return false;
        }

        IconRot icon = SearchTrainIcon(Cur[CurNow]);

        //使えない列車
        if (cGameMgr.Instance.mSaveData.IsUseTrain(Cur[CurNow]) == false)
        {
            //ストーリーのときのみ、1P以外で有効
            if (CurNow > 0)
            {
                if (StoryTrainList != null)
                {
                    if (StoryTrainList.Count > CurNow)
                    {
                        if ((int)StoryTrainList[CurNow] == Cur[CurNow])
                        {
                            SelectTrain(icon);
                            return true;
                        }
                    }
                }
            }

            cGameMgr.Instance.PlayAssertSE();
            if (icon != null)
            {
                icon.CanselScale();
            }
            return true;
        }

        SelectTrain(icon);
        return true;
    }
    
    /// <summary>
    /// Plays the confirm sound and scale on the icon when there is one, then hands over to the menu
    /// manager.
    /// </summary>
    void SelectTrain(IconRot icon)
    {
        cGameMgr.Instance.PlayEnterSE();
        if (icon != null)
        {
            icon.EnterScale();
        }
        mMenuMgr.SelectTrain();
    }

    /// <summary>
    /// [Key]ボタン
    /// </summary>
    public override bool OnBtn(int btn_index)
    {

        if (ChildTree != null)
        {
            return ChildTree.OnReturn();
        }

        if (IsActiveMode() == false)
        {
            return false;
        }

        cGameMgr.Instance.PlaySelectSE();

        if (btn_index == 2)
        {
            if (IsRev[CurNow] > 0)
            {
                IsRev[CurNow] = 0;
            }
            else
            {
                IsRev[CurNow] = 1;
            }

            Show(CurNow);
        }
        else if (btn_index == 3)
        {
            InqBodyColor(-1);
            SetTrainName(CurNow);
        }
        else if (btn_index == 4)
        {
            InqBodyColor(+1);
            SetTrainName(CurNow);
        }

        return true;
    }

    /// <summary>
    /// Adds the step, wraps it into range, then applies the colour to the slot's model, falling
    /// back to a position in TrainList when Search finds none.
    /// </summary>
    void InqBodyColor(int add_body_color)
    {
        if (IsActiveMode() == false)
        {
            return;
        }

        BodyColor[CurNow] += add_body_color;
        ChkBodyColorIndex();

        if (CurNow < TrainSelectList.Count)
        {
            SelectTrain train = TrainSelectList[CurNow].Search(Cur[CurNow]);
            if (train != null)
            {
                train.Body.mParentOrg.SetBodyColor(BodyColor[CurNow]);
            }
            else
            {
                if (Cur[CurNow] < TrainSelectList[CurNow].TrainList.Count)
                {
                    TrainSelectList[CurNow].TrainList[Cur[CurNow]].Body.mParentOrg.SetBodyColor(BodyColor[CurNow]);
                }
            }
        }
    }

    /// <summary>
    /// Wraps BodyColor of slot CurNow into 0 to ColorCnt minus 1, reading the count from the 1P
    /// list. With ColorCnt 3, a value of 3 becomes 0 and -1 becomes 2; a model with no colour data
    /// forces 0.
    /// </summary>
    void ChkBodyColorIndex()
    {
        if (IsActiveMode() == false)
        {
            return;
        }
        //車種最大枚数
        BodyColor body_color = null;
        SelectTrain train    = TrainSelectList[0].Search(Cur[CurNow]);
        if (train != null)
        {
            body_color = train.Body.mParentOrg.mBodyColor;
        }
        else
        {
            body_color = TrainSelectList[0].TrainList[Cur[CurNow]].Body.mParentOrg.mBodyColor;
        }

        if (body_color != null)
        {
            if (BodyColor[CurNow] >= body_color.ColorCnt)
            {
                BodyColor[CurNow] = 0;
            }
            else if (BodyColor[CurNow] < 0)
            {
                BodyColor[CurNow] = body_color.ColorCnt - 1;
            }
        }
        else
        {
            BodyColor[CurNow] = 0;
        }

    }

    /// <summary>
    /// Returns the colour index the slot's model currently reports, or -1 when the mode is inactive
    /// or no model is found; Show treats -1 as keeping the previous colour.
    /// </summary>
    public int GetSelTrainColorIndex(int body_index)
    {
        if (IsActiveMode() == false)
        {
            return -1;
        }

        if (body_index < TrainSelectList.Count)
        {
            SelectTrain train = TrainSelectList[body_index].Search(Cur[body_index]);
            if (train != null)
            {
                return train.Body.mParentOrg.BodyColorIndex;
            }

            if (Cur[body_index] < TrainSelectList[body_index].TrainList.Count)
            {
                return TrainSelectList[body_index].TrainList[Cur[body_index]].Body.mParentOrg.BodyColorIndex;
            }
        }
        return -1;
    }
}
