/*
 * Displays one row of a music database list window. Create links the row to its MusicDBWnd and
 * hides it. Set fills the row from a MusicDBData, places it by index, looks up its CD and DD
 * records, then rebuilds the coloured LS, BS, CS, RS and SP tags. ChkCD and ChkDD only ever switch
 * the five flags on, so Set clears them first, and ShowMusicLabel then lays out pooled labels for
 * the flags that remain on. The URL and detail buttons run their actions 0.1 seconds later through
 * UIBlockedCall.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicDBEntity : MonoBehaviour
{
    public int Index;

    public UILabel TitleLabel;
    public UI2DSprite Img;
    public UILabel MediaLabel;
    public UILabel AddMusicLabel;
    public UI_OverBtn URLBtn;
    public UI_OverBtn DetailBtn;

    public GameObject CDIcon;
    public GameObject DDIcon;

    /// <summary>
    /// Label pool grown on demand through MusicDBWnd.CreateAudioLabel. It never shrinks, and unused
    /// entries stay hidden.
    /// </summary>
    public List<MusicLabelEntity> mLabelEntity = new List<MusicLabelEntity>();

    private Vector3 v = Vector3.zero;
    private MusicDBWnd mMusicDBWnd;
    private MusicDBData mDB;
    private CD_Track_Info CD;
    private DD_Data DD;

    /// <summary>
    /// Which tags this entry shows; set by ChkCD and ChkDD.
    /// </summary>
    private bool is_ls;
    private bool is_bs;
    private bool is_cs;
    private bool is_rs;
    private bool is_sp;

    /// <summary>
    /// Hooks up both buttons. Their handlers ignore presses until Set has given this row its data.
    /// </summary>
    void Awake()
    {
        URLBtn.HoverChkPressEvent = OnURL;
        DetailBtn.HoverChkPressEvent = OnDetail;
    }

    void OnURL()
    {
        if (mDB == null) return;
        SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
        SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OpenURL);
    }

    void _OpenURL()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
        Application.OpenURL(mDB.url);
    }

    void OnDetail()
    {
        if (mDB == null) return;
        SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
        SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OnDetail);
    }

    /// <summary>
    /// Relabels the dialog buttons, then shows the CD title followed by a system message.
    /// </summary>
    void _OnDetail()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr.SetErrMsgFormat(0);
        SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr.ErrMsgWnd.ChangeBtnText(
            SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 6),
            SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 7));
        SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr.ShowErrMsg(mMusicDBWnd.GetCDTitle(mDB.cddb) + SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 69));
    }

    /// <summary>
    /// Must run before Set, which uses mMusicDBWnd for the sprite and the labels.
    /// </summary>
    public void Create(MusicDBWnd p)
    {
        mMusicDBWnd = p;
        gameObject.SetActive(false);
    }

    public void Set(int show_index, MusicDBData db_data, float size_y)
    {
        mDB = db_data;
        Index = show_index;
        Img.sprite2D = mMusicDBWnd.GetSprite(mDB.icon_str);
        Img.MakePixelPerfect();

        //座標
        v.y = (float)((Index) * -size_y);
        // Rows stack downward: index 3 with size_y 80 sits at y -240.
        transform.localPosition = v;
        // A URL of three characters or fewer counts as absent and hides the button.
        if (mDB.url != null && mDB.url.Length > 3)
        {
            URLBtn.BtnLabel.text = mDB.url;
            URLBtn.gameObject.SetActive(true);
        }
        else
        {
            URLBtn.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);

        // A negative cddb or dddb means no CD or DD. ChangeLangage uses these records to show the
        // icons.
        if (mDB.cddb >= 0)
        {
            CD = SingletonMonoBehaviour<cGameMgr>.Instance.GetCD_Data(mDB.cddb);
        }
        else
        {
            CD = null;
        }
        if (mDB.dddb >= 0)
        {
            DD = SingletonMonoBehaviour<cGameMgr>.Instance.GetDD_Data(mDB.dddb);
        }
        else
        {
            DD = null;
        }

        ChangeLangage();

        // The checks below only ever set flags to true, so the flags are cleared first.
        is_ls = false;
        is_bs = false;
        is_cs = false;
        is_rs = false;
        is_sp = false;

        if (mDB.cddb == 52 || mDB.cddb == 55)
        {
            Debug.LogError(mDB.cddb);
        }
        // CD flags are applied first, then DD flags are added on top.
        ChkCD(mDB.cddb);
        ChkDD(mDB.dddb);
        ShowMusicLabel();
    }

    public void ChangeLangage()
    {
        if (mDB != null)
        {
            // Language 0 selects the Japanese title; any other value selects the English one. A
            // row without data shows ???.
            if (SingletonMonoBehaviour<cGameMgr>.Instance.Langage == 0)
            {
                TitleLabel.text = mDB.title_jp;
            }
            else
            {
                TitleLabel.text = mDB.title_en;
            }
        }
        else
        {
            TitleLabel.text = "???";
        }

        //CD所持
        CDIcon.SetActive(CD != null);
        DDIcon.SetActive(DD != null);
        // Without a CD, the DD icon takes the CD icon's slot at x -320. Otherwise the CD icon sits
        // at -320 and the DD icon at -250.
        if (CD == null)
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(DDIcon.transform, -320f);
        else {
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(CDIcon.transform, -320f);
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(DDIcon.transform, -250f);
        }

        //プレスリリース
        MediaLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 67);
        //DL情報
        AddMusicLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 68);
    }



    void ShowMusicLabel()
    {
        int cnt = 0;
        if (is_ls) cnt++;
        if (is_bs) cnt++;
        if (is_cs) cnt++;
        if (is_rs) cnt++;
        if (is_sp) cnt++;

        // Grows the pool so there is one label per flag that is on.
        if (mLabelEntity.Count < cnt)
        {
            for (int i = mLabelEntity.Count; i < cnt; i++)
            {
                mLabelEntity.Add(mMusicDBWnd.CreateAudioLabel());
            }
        }

        // Every pooled label is hidden and reset against AddMusicLabel's transform before the
        // active ones are placed.
        for (int i = 0; i < mLabelEntity.Count; i++)
        {
            mLabelEntity[i].gameObject.SetActive(false);
            SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(AddMusicLabel.transform, mLabelEntity[i].transform);
        }

        // Tags run rightward from just past AddMusicLabel in LS, BS, CS, RS, SP order, 100 apart.
        // Example: a width of 200 with LS, CS and SP on gives x 260, 360 and 460.
        float x = AddMusicLabel.width + 60;
        int No = 0;
        if (is_ls)
        {
            mLabelEntity[No].gameObject.SetActive(true);
            mLabelEntity[No].BG.color = Define.LS_Color;
            mLabelEntity[No].Label.text = "LS";
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPos(mLabelEntity[No].transform, x, -16f, 0);
            x += 100;
            No++;
        }

        if (is_bs)
        {
            mLabelEntity[No].gameObject.SetActive(true);
            mLabelEntity[No].BG.color = Define.BS_Color;
            mLabelEntity[No].Label.text = "BS";
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPos(mLabelEntity[No].transform, x, -16f, 0);
            x += 100;
            No++;
        }

        if (is_cs)
        {
            mLabelEntity[No].gameObject.SetActive(true);
            mLabelEntity[No].BG.color = Define.CS_Color;
            mLabelEntity[No].Label.text = "CS";
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPos(mLabelEntity[No].transform, x, -16f, 0);
            x += 100;
            No++;
        }

        if (is_rs)
        {
            mLabelEntity[No].gameObject.SetActive(true);
            mLabelEntity[No].BG.color = Define.RS_Color;
            mLabelEntity[No].Label.text = "RS";
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPos(mLabelEntity[No].transform, x, -16f, 0);
            x += 100;
            No++;
        }

        if (is_sp)
        {
            mLabelEntity[No].gameObject.SetActive(true);
            mLabelEntity[No].BG.color = Define.SP_Color;
            mLabelEntity[No].Label.text = "SP";
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPos(mLabelEntity[No].transform, x, -16f, 0);
            x += 70;//SPは狭いので
            No++;

            // The detail button follows the SP tag 70 further on: 530 in the example above.
            SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPos(DetailBtn.transform, x, -16f, -10f);
        }
        ShowSPBtn(is_sp);
    }

    void ShowSPBtn(bool is_sp)
    {
        DetailBtn.gameObject.SetActive(is_sp);
    }

    /// <summary>
    /// cd_no is a CD index. is_sp is taken from the index before remapping, and is never cleared
    /// here.
    /// </summary>
    void ChkCD(int cd_no)
    {
        if (cd_no < 0) return;

        if (!is_sp)
        {
            is_sp = mMusicDBWnd.IsSP(cd_no);
        }

        switch (cd_no)
        {
            case 52: case 55:
                //特殊データ
                break;
            default:
                // Indices 27 and up, other than 52 and 55, are treated as 18, which falls to the
                // default and sets all four flags. Example: 30 becomes 18, which sets LS, BS, CS
                // and RS.
                if (cd_no >= 27) cd_no = 18;
                break;
        }

        switch (cd_no)
        {
            case 52: case 55:
                is_ls = true; is_bs = true; is_cs = true; is_rs = true;
                break;
            case 0:
                is_ls = true;
                break;
            case 1:
                is_bs = true;
                break;
            case 14:
                is_cs = true;
                break;
            case 15: case 16:
                is_rs = true;
                break;
            case 8: case 9:
                is_ls = true; is_bs = true; is_cs = true; is_rs = true;
                break;
            default:
                is_ls = true; is_bs = true; is_cs = true; is_rs = true;
                break;
        }
    }

    /// <summary>
    /// Maps a DD record's data_type to flags. Types 0 to 5 set fixed flags; any other type is
    /// passed to ChkCD as a CD index, which also checks SP. Example: type 14 sets CS only.
    /// </summary>
    void ChkDD(int dd_no)
    {
        if (dd_no < 0) return;
        DD_Data pData = SingletonMonoBehaviour<cGameMgr>.Instance.GetDD_Data(dd_no);
        // An unknown DD index adds no flags.
        if (pData == null) return;
        int cs_no = pData.data_type;

        switch (cs_no)
        {
            case 0:
                is_ls = true; is_bs = true; is_cs = true;
                break;
            case 1:
                is_ls = true;
                break;
            case 2:
                is_bs = true;
                break;
            case 3:
                is_cs = true;
                break;
            case 4:
                is_rs = true;
                break;
            case 5:
                is_ls = true; is_bs = true; is_cs = true; is_rs = true;
                break;
            case 52:
            case 9:
                ChkCD(cs_no);
                break;
            default:
                ChkCD(cs_no);
                break;
        }
    }
    public void Remove()
    {

    }
}
