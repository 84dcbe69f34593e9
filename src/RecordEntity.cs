/*
 * Fills one row of the record list from a saved run and places the row by rank. Create must supply
 * the menu manager before Set, because Set looks up the train icon through it.
 */
using UnityEngine;

public class RecordEntity : MonoBehaviour
{
    public int Index;

    public UILabel IndexLabel;      //順位
    public UITexture Icon;          //アイコン
    public UILabel NameLabel;       //形式名
    public UILabel TimeLabel;       //タイム
    public UILabel DayLabel;        //日時
    MenuSceneMgr mMenuSceneMgr;


    public void Create(MenuSceneMgr mgr)
    {
        mMenuSceneMgr = mgr;
    }

    //アイテムのセットを行う
    public void Set(int index, int org, int min, float sec, string day , float ver, float size_y)
    {
        Index = index;
        IndexLabel.text = (Index + 1).ToString();
        Icon.mainTexture = mMenuSceneMgr.mTrainSelect.SearchTex(org);
        NameLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString((int)eSysMsg.Select02, 500 + org);
        // For min = 3 and sec = 7.5, the time reads 03:07.500.
        TimeLabel.text = min.ToString("D02") + ":" + sec.ToString("00.000");
        DayLabel.text = day + " RecVer:" + ver.ToString();

        // Rows stack downward: index 2 with size_y = 40 sits at y = -80, and its rank label shows
        // 3.
        v.y = (Index * -size_y);
        transform.localPosition = v;
        gameObject.SetActive(true);
        //番号のセット
        name = Index.ToString();
    }

    Vector3 v = Vector3.zero;

}
