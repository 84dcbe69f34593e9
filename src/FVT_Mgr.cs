/*
 * Owns every face cut-in: it parses the fvt_data table into FVTData rows, optionally overrides
 * their messages from a mod table, loads the sprites and voice clips a scene needs, and clones one
 * FVT per requested number from a hidden template. Create must run first to build the template and
 * the table; LoadFVT then loads assets and calls AddFVT for each number. Callers start and stop
 * cut-ins by number, poll IsStop until voice and message are done, and call UpdateFVT each frame.
 * Remove, also run from OnDestroy, destroys the clones, drops loaded assets and unloads the four
 * asset bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One table row: a negative r width or height means the whole texture, Effect 4 means shake,
/// VoiceNo is -1 when its column is absent, and Str has &lt;BR&gt; turned into line breaks.
/// </summary>
public class FVTData
{
    public int FVTNo = 0;
    public int FaceNo = 0;
    public Rect r;
    public int Effect = 0;
    public int VoiceNo = 0;
    public string Str = null;
}

/// <summary>
/// Pairs a loaded face sprite with its face number for SearchFaceSprite; SP stays null for a
/// negative face number.
/// </summary>
public class FVTSprite
{
    public Sprite SP;
    public int FaceNo;
    ~FVTSprite()
    {
        if (this.SP != null)
        {
            UnityEngine.Object.DestroyImmediate(this.SP);
            this.SP = null;
        }
    }
}

public class FVT_Mgr : ClassBase
{
    public enum _eFVT
    {
        Norm,
        Shake,
        Btm,
        Btm_Left
    };
    public MsgWnd mMsgWnd;
    /// <summary>
    /// Single-bit values combined in FVT.m_FTV_Flg, so each can be set and tested on its own.
    /// </summary>
    public const ulong FTV_FLG_NONE = 0x00;
    public const ulong FTV_FLG_START = 0x01;
    public const ulong FTV_FLG_END = 0x02;
    public const ulong FTV_FLG_END_WAIT = 0x04;
    public const ulong FTV_FLG_INHERIT_WAIT = 0x08;
    public const ulong FTV_FLG_INHERIT = 0x10;
    public const ulong FTV_FLG_SHAKE = 0x20;
    public const ulong FTV_FLG_TIMESCALE = 0x40;
    /// <summary>
    /// Live clones searched by FVT number; AddFVT keeps at most one per number.
    /// </summary>
    public List<FVT> FVTList = new List<FVT>();
    public Transform FVTTree;
    /// <summary>
    /// Template cloned by CreateFVT; it is kept inactive and never added to FVTList.
    /// </summary>
    public FVT mFVT;

    public List<int> debug_fvt_list = new List<int>();
    [Button("DebugLoadStart", "読込開始")]
    public int loadstart;
    private void DebugLoadStart()
    {
        this.StartCoroutine(this._DebugLoadStart());
    }
    private IEnumerator _DebugLoadStart()
    {
        yield return this.StartCoroutine(this.LoadFVT(this.debug_fvt_list));
    }

    public FVT OldFVT;
    public int debug_fvt_no = 0;
    [Button("DebugStart", "カットイン")]
    public int debugstart;
    /// <summary>
    /// Debug cut-in at depth 30 with a 0.5 cut-in time, chained from OldFVT when that is set.
    /// </summary>
    private void DebugStart()
    {
        this.AddFVT(0, this.debug_fvt_no);
        this.StartFVT(this.debug_fvt_no, 0.5f, this.OldFVT);
    }
    [Button("DebugEnd", "消去")]
    public int debugend;
    /// <summary>
    /// Every active cut-in moves out over 0.5 and the message window is hidden.
    /// </summary>
    private void DebugEnd()
    {
        for (int i = 0; i < this.FVTList.Count; ++i)
        {
            if (this.FVTList[i].gameObject.activeSelf)
            {
                this.FVTList[i].EndFVT(false, 0.5f);
            }
        }
        SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.Hide();
    }
    public FVTData[] mFVTData;
    /// <summary>
    /// Linear search, first match wins; null when no row has the number.
    /// </summary>
    private FVTData SearchFVTData(int fvt_no)
    {
        for (int i = 0; i < this.mFVTData.Length; ++i)
        {
            if (this.mFVTData[i].FVTNo == fvt_no) { return this.mFVTData[i]; }
        }
        return null;
    }
    public List<FVTSprite> FaceSprite = new List<FVTSprite>();
    /// <summary>
    /// Returns the first sprite for the face number, or null when there is none.
    /// </summary>
    private Sprite SearchFaceSprite(int face_no)
    {
        for (int i = 0; i < this.FaceSprite.Count; ++i)
        {
            if (this.FaceSprite[i].FaceNo == face_no) { return this.FaceSprite[i].SP; }
        }
        return null;
    }
    /// <summary>
    /// Destroys each loaded face sprite before emptying the list.
    /// </summary>
    private void ClearFace()
    {
        for (int i = 0; i < this.FaceSprite.Count; ++i)
        {
            if (this.FaceSprite[i] != null)
            {
                GameObject.DestroyImmediate(this.FaceSprite[i].SP);
                this.FaceSprite[i] = null;
            }
        }
        this.FaceSprite.Clear();
    }

    // ボイス
    public List<FVTVoice> VoiceList = new List<FVTVoice>();
    /// <summary>
    /// First match wins; LoadFVT does not clear VoiceList, so the earliest clip for a number is
    /// returned.
    /// </summary>
    private AudioClip SearchVoice(int voice_no)
    {
        for (int i = 0; i < this.VoiceList.Count; ++i)
        {
            if (this.VoiceList[i].VoiceNo == voice_no) { return this.VoiceList[i].Vo; }
        }
        return null;
    }
    /// <summary>
    /// Only drops references; no clip is destroyed here.
    /// </summary>
    private void ClearVoice()
    {
        for (int i = 0; i < this.VoiceList.Count; ++i)
        {
            if (this.VoiceList[i] != null)
            {
                if (this.VoiceList[i].Vo != null)
                {
                    this.VoiceList[i] = null;
                }
            }
        }
        this.VoiceList.Clear();
    }

    /// <summary>
    /// Clones go first, then sprites and voice references, then the bundles; the bundle step is
    /// skipped when the game manager or its loader is absent.
    /// </summary>
    public void Remove()
    {
        // プレハブ削除
        for (int i = 0; i < this.FVTList.Count; ++i)
        {
            if (this.FVTList[i] != null)
            {
                this.FVTList[i].Remove();
                GameObject.DestroyImmediate(this.FVTList[i].gameObject);
                this.FVTList[i] = null;
            }
        }
        this.FVTList.Clear();
        this.ClearFace();
        this.ClearVoice();
        if (SingletonMonoBehaviour<cGameMgr>.Instance != null)
        {
            if (SingletonMonoBehaviour<cGameMgr>.Instance.Loader != null)
            {
                SingletonMonoBehaviour<cGameMgr>.Instance.Loader.UnloadAssetBundle("face");
                SingletonMonoBehaviour<cGameMgr>.Instance.Loader.UnloadAssetBundle("face2");
                SingletonMonoBehaviour<cGameMgr>.Instance.Loader.UnloadAssetBundle("vo");
                SingletonMonoBehaviour<cGameMgr>.Instance.Loader.UnloadAssetBundle("vo2");
            }
        }
    }

    void OnDestroy()
    {
        this.Remove();
    }

    /// <summary>
    /// Spreads work over frames: mat holds the real time of the last yield, and after each face,
    /// voice and AddFVT it yields once more than 0.016 s has passed.
    /// </summary>
    public IEnumerator LoadFVT(List<int> fvt_list)
    {
        float mat = Time.realtimeSinceStartup;
        // Sprites from an earlier load are destroyed; voices and existing clones are kept.
        this.ClearFace();

        // An empty list returns before any bundle is fetched.
        if (fvt_list.Count <= 0) { yield break; }

        var face_asset = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle("face");
        var face2_asset = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle("face2");
        var vo_asset = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle("vo");
        var vo2_asset = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle("vo2");

        for (int i = 0; i < fvt_list.Count; ++i)
        {
            FVTData fvt_data = this.SearchFVTData(fvt_list[i]);
            if (fvt_data == null)
            {
                Debug.LogError("fvt_data null!! " + fvt_list[i]);
            }
            else
            {
                {
                    FVTSprite fs = new FVTSprite();
                    fs.FaceNo = fvt_data.FaceNo;
                    // Faces below 3500 come from face2, the rest from face or a direct load when
                    // that bundle is missing; names pad to three digits, so 42 gives face042. A
                    // negative face still adds an entry with a null sprite.
                    if (0 <= fvt_data.FaceNo)
                    {
                        if (fvt_data.FaceNo < 3500)
                        {
                            fs.SP = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadSprite(face2_asset, "face" + fvt_data.FaceNo.ToString("D3"), FilterMode.Point, Define.PIVOT_CENTER);
                        }
                        else
                        {
                            if (face_asset != null)
                            {
                                fs.SP = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadSprite(face_asset, "face" + fvt_data.FaceNo.ToString("D3"), FilterMode.Point, Define.PIVOT_CENTER);
                            }
                            else
                            {
                                fs.SP = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadSprite_Direct("face", "face" + fvt_data.FaceNo.ToString("D3"), FilterMode.Point, Define.PIVOT_CENTER);
                            }
                        }
                    }
                    this.FaceSprite.Add(fs);
                    if ((Time.realtimeSinceStartup - mat) > 0.016f)
                    {
                        yield return null;
                        mat = Time.realtimeSinceStartup;
                    }

                    FVTVoice fv = new FVTVoice();
                    fv.VoiceNo = fvt_data.VoiceNo;
                    // Loaded only when the vo bundle exists: 2319 from vo, numbers below 3500 and
                    // 3922 to 3924 from vo2, all others from vo. Negative numbers add no entry.
                    if (0 <= fv.VoiceNo)
                    {
                        if (vo_asset != null)
                        {
                            if (fvt_data.VoiceNo == 2319)
                            {
                                fv.Vo = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip(vo_asset, "vo" + fvt_data.VoiceNo.ToString("D3"));
                            }
                            else if (fvt_data.VoiceNo < 3500 || fvt_data.VoiceNo == 3922 || fvt_data.VoiceNo == 3923 || fvt_data.VoiceNo == 3924)
                            {
                                fv.Vo = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip(vo2_asset, "vo" + fvt_data.VoiceNo.ToString("D3"));
                            }
                            else
                            {
                                fv.Vo = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip(vo_asset, "vo" + fvt_data.VoiceNo.ToString("D3"));
                            }
                            this.VoiceList.Add(fv);
                        }
                    }

                    if ((Time.realtimeSinceStartup - mat) > 0.016f)
                    {
                        yield return null;
                        mat = Time.realtimeSinceStartup;
                    }
                }
            }
        }
        // Unload(false) frees the bundles but keeps the sprites and clips already loaded from
        // them, which AddFVT uses next.
        if (face_asset != null) { face_asset.Unload(false); }
        if (face2_asset != null) { face2_asset.Unload(false); }
        if (vo_asset != null) { vo_asset.Unload(false); }
        if (vo2_asset != null) { vo2_asset.Unload(false); }
        for (int i = 0; i < fvt_list.Count; ++i)
        {
            // List position sets draw depth 30, 31 and so on, so later entries draw above earlier
            // ones.
            this.AddFVT(i, fvt_list[i]);
            if ((Time.realtimeSinceStartup - mat) > 0.016f)
            {
                yield return null;
                mat = Time.realtimeSinceStartup;
            }
        }
    }

    public void AddFVT(int index, int fvt_no)
    {
        // A number that already has a clone is ignored, so repeated loads add no duplicate.
        if (this.SearchFVT(fvt_no) != null) { return; }

        FVTData fvt_data = this.SearchFVTData(fvt_no);
        if (fvt_data == null)
        {
            Debug.LogError("fvt_data null!! " + fvt_no);
        }
        else
        {
            // A missing sprite or voice is passed as null.
            FVT fvt = this.CreateFVT();
            fvt.Create(fvt_data, this.SearchFaceSprite(fvt_data.FaceNo), this.SearchVoice(fvt_data.VoiceNo));
            fvt.FaceTex.depth = 30 + index;
            this.FVTList.Add(fvt);
        }
    }

    public FVT SearchFVT(int fvt_no)
    {
        // Negative numbers mean none and return null without searching.
        if (fvt_no < 0) { return null; }

        for (int i = 0; i < this.FVTList.Count; ++i)
        {
            if (this.FVTList[i].FvtNo == fvt_no) { return this.FVTList[i]; }
        }
        return null;
    }

    /// <summary>
    /// Clears VoPlayer on every started, un-ended cut-in holding the same AudioSource as p while it
    /// is not playing, including the one just started, so IsPlayVoice stops waiting on it.
    /// </summary>
    private void SearchStopAudio(AudioSource p)
    {
        for (int i = 0; i < this.FVTList.Count; i++)
        {
            if (FVTList[i].ChkFlg(FTV_FLG_START)
                 && FVTList[i].ChkFlg(FTV_FLG_END) == false)
            {
                if (FVTList[i].VoPlayer != null)
                {
                    if (FVTList[i].VoPlayer.isPlaying == false)
                    {
                        if (FVTList[i].VoPlayer.Equals(p))
                        {
                            FVTList[i].VoPlayer = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Negative prev_no starts without a predecessor; a non-negative number with no clone logs and
    /// starts nothing.
    /// </summary>
    public void StartFVT(int fvt_no, int prev_no)
    {
        FVT prev = null;
        if (0 <= prev_no)
        {
            prev = this.SearchFVT(prev_no);
            if (prev == null)
            {
                Debug.LogError(prev_no + " StartFVT!!");
                return;
            }
        }
        this.StartFVT(fvt_no, 0.5f, prev);
    }
    public void StopFVT(int fvt_no, bool flg)
    {
        // Negative fvt_no ends every started, un-ended cut-in at once, or parks it for inheritance
        // when flg is true; a single number ends over 0.5.
        if (fvt_no < 0)
        {
            for (int i = 0; i < this.FVTList.Count; ++i)
            {
                if (this.FVTList[i].ChkFlg(FTV_FLG_START) && this.FVTList[i].ChkFlg(FTV_FLG_END) == false)
                {
                    this.FVTList[i].EndFVT(flg, 0);
                }
            }
        }
        else
        {
            var fvt = this.SearchFVT(fvt_no);
            if (fvt == null)
            {
                Debug.LogError("StopFVT!!");
                return;
            }
            fvt.EndFVT(flg, 0.5f);
        }
    }
    /// <summary>
    /// Polled until true: false while the voice plays; with a message the first call opens the
    /// window and returns false, later calls return its IsEnd. Missing or unstarted numbers log and
    /// return false.
    /// </summary>
    public bool IsStop(int fvt_no)
    {
        FVT fvt = this.SearchFVT(fvt_no);
        if (fvt == null) { Debug.LogError("IsStop!!"); return false; }
        if (fvt.ChkFlg(FTV_FLG_START) == false) { Debug.LogError(fvt.FvtNo + " NoStart"); return false; }
        if (fvt.IsPlayVoice()) { return false; }
        if (fvt.Msg != null && 0 < fvt.Msg.Length)
        {
            if (mMsgWnd.ShowFlg == false)
            {
                mMsgWnd.Show();
                return false;
            }
            return mMsgWnd.IsEnd();
        }
        return true;
    }

    private void StartFVT(int fvt_no, float cutin_speed, FVT prev)
    {
        FVT fvt = this.SearchFVT(fvt_no);
        if (fvt == null) { Debug.LogError("FVT Null!!" + fvt_no); return; }

        fvt.StartFVT(cutin_speed, prev);
        // Set on every start, even when the message is null.
        mMsgWnd.SetMsg(fvt.Msg);

        if (fvt.VoPlayer != null)
        {
            this.SearchStopAudio(fvt.VoPlayer);
        }
    }

    public void SetNoTimeScale(int fvt_no)
    {
        FVT fvt = this.SearchFVT(fvt_no);
        if (fvt == null) { Debug.LogError("FVT Null!!" + fvt_no); return; }

        fvt.SetNoTimeScale();
    }

    /// <summary>
    /// OpenModFVT must follow OpenFVT because it edits rows already in mFVTData.
    /// </summary>
    public void Create(cGameMgr mgr)
    {
        this.mMsgWnd = SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd;
        if (this.mFVT == null)
        {
            this.mFVT = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/FVT").GetComponent<FVT>();
            SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(this.FVTTree, this.mFVT.transform);
            this.mFVT.gameObject.SetActive(false);
        }
        this.OpenFVT();
        if (SingletonMonoBehaviour<cGameMgr>.Instance.IsUseMod) { this.OpenModFVT(); }

    }

    private FVT CreateFVT()
    {
        FVT prog = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<FVT>(this.mFVT);
        SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(this.FVTTree, prog.transform);
        return prog;
    }

    public void UpdateFVT(float t)
    {
        for (int i = 0; i < this.FVTList.Count; ++i)
        {
            // Inactive cut-ins are skipped.
            if (this.FVTList[i] != null && this.FVTList[i].gameObject.activeSelf)
            {
                this.FVTList[i].UpdateFVT(t);
            }
        }
    }

    #region データ読み込み系
    public void OpenFVT()
    {
        string file = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadString("fvt", "fvt_data");
        string[] line = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTblLine(file);
        int num = -1;
        for (int i = 0; i < line.Length; ++i)
        {
            // The first line containing fvt_cnt: is the header; its second field is the row count,
            // and rows follow it directly.
            if (line[i].Contains("fvt_cnt:"))
            {
                num = i;
                break;
            }
        }
        string[] tbl = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[num]);
        int max = int.Parse(tbl[1]);
        // A mismatch is only logged; exactly max rows after the header are read.
        if (max != line.Length - 1)
        { Debug.LogError("fvt_cnt:" + max + "line:" + (line.Length - 1)); }
        this.mFVTData = new FVTData[max];
        int tbl_i = 0;
        for (int i = 0; i < max; ++i)
        {
            tbl_i = 0;
            this.mFVTData[i] = new FVTData();
            tbl = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[num + 1 + i]);
            // Six required columns: fields 12, 3, 0, 0, -1, -1, 4, 5, A<BR>B give FVT 12, face 3
            // at full texture size, shake, voice 5 and message A, line break, B.
            this.mFVTData[i].FVTNo = int.Parse(tbl[tbl_i++]);
            this.mFVTData[i].FaceNo = int.Parse(tbl[tbl_i++]);
            this.mFVTData[i].r.x = float.Parse(tbl[tbl_i++]);
            this.mFVTData[i].r.y = float.Parse(tbl[tbl_i++]);
            this.mFVTData[i].r.width = float.Parse(tbl[tbl_i++]);
            this.mFVTData[i].r.height = float.Parse(tbl[tbl_i++]);
            try
            {
                // A missing Effect is logged and stays 0, a missing VoiceNo becomes -1 and a
                // missing message stays null; a parse error is logged and keeps what was read.
                if (tbl_i < tbl.Length) { this.mFVTData[i].Effect = int.Parse(tbl[tbl_i++]); }
                else { Debug.LogError(i + "Err"); }
                if (tbl_i < tbl.Length) { this.mFVTData[i].VoiceNo = int.Parse(tbl[tbl_i++]); }
                else { this.mFVTData[i].VoiceNo = -1; }
                if (tbl_i < tbl.Length)
                {
                    this.mFVTData[i].Str = tbl[tbl_i++];
                    this.mFVTData[i].Str = this.mFVTData[i].Str.Replace("<BR>", "\n");
                }
            }
            catch
            {
                Debug.LogError(i + "Err");
            }
        }
    }
    public void OpenModFVT()
    {
        try
        {
            // Each mod row is an FVT number and an optional message replacing that row's Str;
            // unknown numbers are skipped, and any exception shows system message 204.
            string file = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadString("mod", "fvt_data");
            string[] line = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTblLine(file);
            int num = -1;
            for (int i = 0; i < line.Length; ++i)
            {
                if (line[i].Contains("fvt_cnt:"))
                {
                    num = i;
                    break;
                }
            }
            string[] tbl = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[num]);
            int max = int.Parse(tbl[1]);
            if (max != line.Length - 1)
            { Debug.LogError("fvt_cnt:" + max + "line:" + (line.Length - 1)); }
            int tbl_i = 0;
            for (int i = 0; i < max; ++i)
            {
                tbl_i = 0;
                tbl = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[num + 1 + i]);

                int no = int.Parse(tbl[tbl_i++]);/*No*/
                FVTData fvt_data = this.SearchFVTData(no);
                if (fvt_data != null)
                {
                    if (tbl_i < tbl.Length)
                    {
                        fvt_data.Str = null;
                        fvt_data.Str = tbl[tbl_i++];
                        fvt_data.Str = fvt_data.Str.Replace("<BR>", "\n");
                    }
                }
            }
        }
        catch
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 204);
        }
    }
    #endregion
}
