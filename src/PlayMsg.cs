/*
 * Drives a centered message bar, train-name labels and a museum stage selector. SetText fills
 * ControllText items with an image and a string, and Show lays every item out around x = 0 and
 * shows the background and, if asked, SelectTree. Create builds the stage selector, and its change
 * callback stores the chosen index in the game manager. Remove frees the stage sprites that Create
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayMsg : MonoBehaviour
{
    /// <summary>
    /// Indexed by the integer value of eMsgImg, so it needs an entry for each value SetText
    /// receives.
    /// </summary>
    public Sprite[] Sp;
    public UI2DSprite BG;
    public UILabel VerLabel;

    public List<ControllText> TextList = new List<ControllText>();
    /// <summary>
    /// Parallel to SelectTrainBG. SetSelectTrain checks the index only against this list, so the
    /// background list must be at least as long.
    /// </summary>
    public List<UILabel> SelectTrainList = new List<UILabel>();
    public List<UI2DSprite> SelectTrainBG = new List<UI2DSprite>();

    //Mute操作
    public GameObject SelectTree;

    //MuseumMode
    public UI_TreeSel MuseumStageTree;         //ステージ選択のオブジェクト
    public List<SelectEntity> StageList = new List<SelectEntity>();


    private void SetSelTree(List<SelectEntity> list, int param)
    {
        //リストに項目設定
        SelectEntity e = new SelectEntity();
        e.Param.Add(param);
        list.Add(e);
    }

    /// <summary>
    /// Registered in Create as the tree's change callback, so it runs each time a new stage is
    /// picked.
    /// </summary>
    private void OnChangeMuseumStage()
    {
        //ディレクターモードのステージ会カラの変更
        //数値的にはステージ値を0始まりにするだけ
        SingletonMonoBehaviour<cGameMgr>.Instance.MuseumStage = MuseumStageTree.SelIndex;
    }


    //メニュー表示用
    public void ShowMuseumMode()
    {
        MuseumStageTree.gameObject.SetActive(true);//ソートを見せる
        MuseumStageTree.UpdateClum();
    }

    public void Create()
    {
        //ディレクターモードのメニューの作成
        //MuseumStageTree
        //ステージ選択
        for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr.mMuseamBase.StageCnt; i++)
        {
            // Unless IsKB is set, only stages 0 and 1 are added. Neither list is cleared first, so
            // calling Create again appends another set of entries.
            if (SingletonMonoBehaviour<cGameMgr>.Instance.IsKB == false)
            {
                if (i >= 2) { break; }
            }
            // For example, stage 3 loads museum_stage3. Remove destroys these sprites again.
            MuseumStageTree.SpriteList.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite("museum_stage" + i.ToString(), FilterMode.Bilinear));
            SetSelTree(StageList, 2500);
        }
        MuseumStageTree.Create(StageList);
        MuseumStageTree.Init(OnChangeMuseumStage, 0, 0, 601, 600);
    }

    //SYSMsgの動的設定
    public void ChangeLanguage()
    {
        MuseumStageTree.ChangeLangage();
    }

    //破棄要求
    public void Remove()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.DestroySprite(MuseumStageTree.SpriteList);
    }


    //全部隠す
    public void AllHide(bool is_hide_trainlabel = true)
    {
        BG.gameObject.SetActive(false);
        for (int i = 0; i < TextList.Count; i++)
        {
            TextList[i].Hide();
        }

        if (is_hide_trainlabel)
        {
            HideTrainLabel();
        }
        SelectTree.SetActive(false);
        MuseumStageTree.gameObject.SetActive(false);    //開いていたら閉じる
    }

    public void SetText(int index, eMsgImg img, string str)
    {
        if ((index < 0) || (index >= TextList.Count))
        {
            Debug.LogError( "No Index!");
            return;
        }
        TextList[index].Set(Sp[(int)img], str);
        TextList[index].gameObject.SetActive(true);
    }


    //登録されているテキストを表示する
    public void Show(bool show_bgm_sel = false)
    {
        BG.gameObject.SetActive(true);

        //文字列の全体の横幅を算出する
        int w = 0;
        for (int i = 0; i < TextList.Count; i++)
        {
            w += TextList[i].W;
        }

        //左上の座標を算出する
        int set_x = -w / 2;
        int set_y = 0;

        // set_y holds the running x offset. Widths 100, 60 and 40 give w = 200 and set_x = -100,
        // which places the items at x = -100, 0 and 60. Items that SetText never activated are
        // counted and placed too.
        for (int i = 0; i < TextList.Count; i++)
        {
            TextList[i].transform.localPosition = new Vector3(set_x + set_y, 0);
            set_y += TextList[i].W;
        }

        SelectTree.SetActive(show_bgm_sel);
    }

    //鉄道ロゴラベルなど
    public void HideTrainLabel()
    {
        for (int i = 0; i < SelectTrainList.Count; i++)
        {
            SelectTrainList[i].gameObject.SetActive(false);
        }
    }

    public void SetSelectTrain(int index, string str)
    {
        if ((index < 0) || (index >= SelectTrainList.Count))
        {
            return;
        }
        SelectTrainList[index].gameObject.SetActive(true);
        SelectTrainList[index].text = str;
        // The background ends up 20 units wider than the label's width after the new text is set.
        SelectTrainBG[index].width = SelectTrainList[index].width + 20;
    }

    //メッセージに表示する画像
    public enum eMsgImg
    {
        key_le = 0,
        key_all = 1,
        btn_a = 2,
        btn_b = 3,
        btn_c = 4,
        btn_l = 5,
        btn_r = 6,
    }
}
