/*
 * Shows a time ranking for each stage in the menu. Create builds seven stage tabs and a pool of
 * ten RecordEntity rows, then asks the menu manager to search for records. Show or a tab click
 * selects a stage, collects the record paths for it and starts a coroutine that loads them under a
 * loading bar and sorts them by time. The list is virtualised: only rows near the scroll position
 * are bound to pooled entities, the first and last records stay pinned to RecTop and RecBtm, and
 * LateUpdate or scroll momentum recomputes the top index and rebinds rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeRanking : MonoBehaviour
{
    MenuSceneMgr mMenuSceneMgr;

    public UI_TabBtn mTabBtn;
    public UI_OverBtn mTabBtnBase;
    public UIGrid mTabGrid;
    public UIScrollView mTabScroll;
    public BoxCollider2D ScrollCol;

    public UIScrollView mRecordScroll;

    public Transform RecTop;
    public Transform RecBtm;
    public BoxCollider2D RecScrollCol;

    public AssetBundle RankingAB;
    public List<Sprite> TabBtnSpriteList = new List<Sprite>();

    public List<RecordEntity> RecordEntityList = new List<RecordEntity>();
    public RecordEntity RecordEntityPrefab;

    public int ListShowCnt = 5;
    public float ScrollSizeY = 130f;
    public int ListTopIndex = 0;

    int SelectTab = -1;

    public int now_list_index;
    float old_scroll_y;
    List<string> find_string = new List<string>();
    public List<RecData> Find_RecDataList = new List<RecData>();

    bool is_loading;
    public void Create(MenuSceneMgr menu_scene_mgr)
    {
        mMenuSceneMgr = menu_scene_mgr;

        // Momentum callbacks also recompute the visible rows, so a flicked list updates while it
        // coasts.
        mRecordScroll.onMomentumMove = new UIScrollView.OnDragNotification(OnScreenMove);

        RankingAB = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle("ranking");
        // Without the ranking bundle no tabs or rows are created.
        if (RankingAB == null) return;

        // Tab i uses sprite "stage{i}btn" and BtnIndex i, which OnTab passes on as the stage
        // number.
        for (int i = 0; i < 7; ++i)
        {
            UI_OverBtn btn = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<UI_OverBtn>(mTabBtnBase);
            string key = "stage" + i + "btn";
            Sprite sp = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadSprite(RankingAB, key, FilterMode.Bilinear, Define.PIVOT_CENTER);
            btn.BGSprite.sprite2D = sp;
            btn.BGSprite.MakePixelPerfect();
            btn.OverSprite.sprite2D = sp;
            btn.OverSprite.MakePixelPerfect();
            btn.BtnIndex = i;
            btn.HoverChkPressEventBtn = OnTab;
            btn.gameObject.SetActive(true);
            SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(mTabGrid.transform, btn.transform);
            TabBtnSpriteList.Add(sp);
            mTabBtn.TabBtnList.Add(btn);
            mTabBtn.AddPos(btn.transform);
        }

        // The width spans seven cells minus 20; for example, a cell width of 100 gives 680.
        mTabBtn.OverLine.BaseLine.width = 6 * ((int)mTabGrid.cellWidth) + ((int)mTabGrid.cellWidth) - 20;
        mTabGrid.Reposition();
        mTabScroll.ResetPosition();

        // Ten pooled rows are all the list has; SetRecData logs NoSpace when every one is active.
        for(int i = 0; i < 10; ++i)
        {
            RecordEntity btn = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<RecordEntity>(RecordEntityPrefab);
            btn.Create(mMenuSceneMgr);
            SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(RecTop, btn.transform);
            RecordEntityList.Add(btn);
        }

        // A positive wait makes PlayTabSel silent, so the first stage selection after opening
        // makes no sound.
        mMenuSceneMgr.option_sound_wait = 0.1f;
        mMenuSceneMgr.SearchRecord();
    }

    public void Remove()
    {
        // Tabs are destroyed before their sprites and bundle are released.
        for (int i = 0; i < mTabBtn.TabBtnList.Count; ++i)
        {
            DestroyImmediate(mTabBtn.TabBtnList[i].gameObject);
        }
        SingletonMonoBehaviour<cGameMgr>.Instance.DestroySprite(TabBtnSpriteList);
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveAB(RankingAB, true);
    }

    public void ChangeLanguage()
    {
        mTabBtn.ChangeLanguage(Define.eSysMsgType.BookName, 30);
    }

    public void Show()
    {
        InitRecScroll();
        SelStage(0);
        ShowRecData(0);
    }

    void InitRecScroll()
    {
        ListTopIndex = 0;
        now_list_index = 0;
    }

    private void LateUpdate()
    {
        // Recheck when the user drags or when the scroll y has changed since the last frame.
        if (mRecordScroll.isDragging||(mRecordScroll.transform.localPosition.y!=old_scroll_y))
        {
            old_scroll_y = mRecordScroll.transform.localPosition.y;
            ChkIndex();
        }
    }
    void OnTab(UI_OverBtn btn)
    {
        // Re-clicking the current tab does not reload it.
        if (SelectTab == btn.BtnIndex) return;
        SelStage(btn.BtnIndex);
        ShowRecData(btn.BtnIndex);
    }

    void SelStage(int index)
    {
        SelectTab = index;

        PlayTabSel();
        // The wait is set after the sound, so a tab change plays one click and further selections
        // stay silent while the wait is positive.
        mMenuSceneMgr.option_sound_wait = 0.1f;
        mTabBtn.OverLine.ToPos(index, 0.3f);
    }

    /// <summary>
    /// 表示させる記録を探す
    /// </summary>
    /// <param name="stage"></param>
    void ShowRecData(int stage)
    {
        for (int i = 0; i < RecordEntityList.Count; ++i)
        {
            RecordEntityList[i].gameObject.SetActive(false);
            RecordEntityList[i].Index = -1;
        }
        FindRecData(stage);
    }
    void FindRecData(int stage)
    {
        is_loading = false;
        // Scrolling is disabled during the load and enabled again at the end of the coroutine.
        RecScrollCol.enabled = false;
        find_string.Clear();
        string key = "stage" + stage + "_";
        for (int i = 0; i < mMenuSceneMgr.RecordList.Count; ++i)
        {
            // For stage 2 the key is "stage2_"; IndexOf must be greater than 0, so a path that
            // starts with the key is not matched.
            if (mMenuSceneMgr.RecordList[i]!=null&&mMenuSceneMgr.RecordList[i].IndexOf(key) >0)
            {
                find_string.Add(mMenuSceneMgr.RecordList[i]);
            }
        }
        RecTop.localPosition = new Vector3(0f, 137f, 0f);
        // The bottom anchor sits (count-1) rows below the top; 5 records at 130 give y = -520 +
        // 137 = -383.
        RecBtm.localPosition = new Vector3(0f, -(find_string.Count - 1) * ScrollSizeY + 137f, 0f);
        StartCoroutine(_FindRecData(stage));
    }

    IEnumerator _FindRecData(int stage)
    {
        is_loading = true;
        float t = Time.realtimeSinceStartup;
        ClearFindRecData();
        SingletonMonoBehaviour<cGameMgr>.Instance.mFade.ShowLoading();
        SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.Set(0f, 0.1f);
        // Loads are time-sliced: once 16 ms pass in a frame, the bar is set to i/count and the
        // coroutine yields.
        for (int i = 0; i < find_string.Count; ++i)
        {
            RecData t_rec = LoadRecData(find_string[i]);
            if (t_rec != null)
                Find_RecDataList.Add(t_rec);
            if ((Time.realtimeSinceStartup - t) >= 0.016f)
            {
                SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.Set((float)i / (float)find_string.Count, 0.1f);
                yield return null;
                t = Time.realtimeSinceStartup;
            }
        }
        SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.Hide();
        SingletonMonoBehaviour<cGameMgr>.Instance.mFade.HideLoading();
        // Ascending by minutes then seconds puts the fastest time first.
        Find_RecDataList.Sort(Compare);
        InitRecScroll();
        // First and last records are bound before the middle rows so they stay on their anchors.
        SetRecData(0);
        SetRecData(Find_RecDataList.Count - 1);
        ShowRecEntity();
        mRecordScroll.ResetPosition();
        // Decided by the number of matching paths, not by the number of records that loaded.
        RecScrollCol.enabled = find_string.Count > 4;
        is_loading = false;
    }

    int Compare(RecData a, RecData b)
    {
        // Null entries count as equal to anything.
        if (a == null || b == null) return 0;
        if (a.min < b.min) return -1;
        else if (a.min > b.min) return 1;
        if (a.sec < b.sec) return -1;
        else if (a.sec > b.sec) return 1;
        return 0;
    }

    void ClearFindRecData()
    {
        for(int i = 0; i < Find_RecDataList.Count; ++i)
        {
            Find_RecDataList[i] = null;
        }
        Find_RecDataList.Clear();
    }
    void OnScreenMove()
    {
        ChkIndex();

    }

    void ChkIndex()
    {
        // Truncating division gives the top row; y 260 with 130 per row gives index 2.
        now_list_index = (int)(mRecordScroll.transform.localPosition.y / ScrollSizeY);
        if (now_list_index != ListTopIndex)
        {
            ListTopIndex = now_list_index;
            ShowRecEntity();
        }
    }

    void ShowRecEntity()
    {
        // Rows that scroll out of the window are freed first so the pool has space for the new
        // ones.
        HideUpRecEntity();
        HideBtmRecEntity();

        _ShowRecEntity();
    }

    void _ShowRecEntity()
    {
        int view_index = 0;
        for (int i = 0; i < ListShowCnt;++i)
        {
            view_index = ListTopIndex + i;
            // The first and last records are already pinned, and rows that are still bound are not
            // rebound.
            if (view_index == 0 || view_index == (Find_RecDataList.Count - 1)) continue;
            if (SearchRecEntity(view_index) != null) continue;
            SetRecData(view_index);
        }
    }
    /// <summary>
    /// 記録を表示する
    /// </summary>
    /// <param name="show_index"></param>
    void SetRecData(int show_index)
    {
        // Takes the first inactive entity; the last record is placed under RecBtm and every other
        // record under RecTop.
        RecordEntity t_org = SearchRecEntity();
        RecData t_data = GetRecData(show_index);
        if(t_org!=null&&t_data!=null)
        {
            if (show_index == (Find_RecDataList.Count - 1))
            {
                t_org.Set(show_index, t_data.org, t_data.min, t_data.sec, t_data.day, t_data.ver, ScrollSizeY);
                SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(RecBtm, t_org.transform);
                return;
            }
            SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(RecTop, t_org.transform);
            t_org.Set(show_index, t_data.org, t_data.min, t_data.sec, t_data.day, t_data.ver, ScrollSizeY);
            return;
        }
        else
        {
            // Also reached when show_index is out of range, for example index 0 and -1 on an empty
            // list.
            Debug.LogError("NoSpace");
        }
    }

    void HideUpRecEntity()
    {
        for(int i = 0; i < RecordEntityList.Count; ++i)
        {
            if(RecordEntityList[i].gameObject.activeInHierarchy)
            {
                // Index 0 is pinned and never freed here.
                if (RecordEntityList[i].Index == 0)
                {
                    RecordEntityList[i].gameObject.SetActive(true);
                }
                else if (RecordEntityList[i].Index < ListTopIndex)
                {
                    RecordEntityList[i].Index = -1;
                    RecordEntityList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void HideBtmRecEntity()
    {
        for(int i = 0; i < RecordEntityList.Count; ++i)
        {
            if(RecordEntityList[i].gameObject.activeInHierarchy)
            {
                if (RecordEntityList[i].Index == (Find_RecDataList.Count - 1))
                {
                    RecordEntityList[i].gameObject.SetActive(true);
                }
                else if(RecordEntityList[i].Index>(ListTopIndex+ListShowCnt))
                {
                    RecordEntityList[i].Index = -1;
                    RecordEntityList[i].gameObject.SetActive(false);
                }
            }
        }
    }
    RecData LoadRecData(string path)
    {
        RecData rec = new RecData();
        // LoadRecord fills ver, min, sec and org; day is not set here.
        if(SingletonMonoBehaviour<cGameMgr>.Instance.LoadRecord(path, ref rec.ver, ref rec.min, ref rec.sec, ref rec.org))
        {
            return rec;
        }
        else
        {
            rec = null;
            return null;
        }
    }

    RecData GetRecData(int index)
    {
        if (index < 0 || index >= Find_RecDataList.Count) return null;
        return Find_RecDataList[index];
    }

    /// <summary>
    /// An inactive entity counts as free.
    /// </summary>
    RecordEntity SearchRecEntity()
    {
        for(int i = 0; i < RecordEntityList.Count; ++i)
        {
            if (!RecordEntityList[i].gameObject.activeInHierarchy)
                return RecordEntityList[i];
        }
        return null;
    }
    RecordEntity SearchRecEntity(int index)
    {
        for (int i = 0; i < RecordEntityList.Count; ++i)
        {
            if (RecordEntityList[i].gameObject.activeInHierarchy)
            {
                if (RecordEntityList[i].Index == index) return RecordEntityList[i];
            }
        }
        return null;
    }

    void PlayTabSel()
    {
        // Silent while the shared wait is positive.
        if (mMenuSceneMgr.option_sound_wait > 0f) return;
        SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.SE_Player.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.UI_TglOn);
    }
}
