/*
 * Shows a modal window with a star icon and a close button, and reports its closing through the
 * callback passed to Show. Closing plays a sound and waits 0.1 seconds through the manager's
 * blocked call. It then hides the window, sets the script engine's InqWait flag and invokes the
 * callback.
 */
using UnityEngine;

public class RecordWnd : UIInputTree
{
    public UILabel WndLabel;    //ヘッダ部ラベル
    public UILabel TimeLabel;    //タイムラベル
    public UILabel StarLabel;    //★ラベル
    public TimeStar StarIcon;       //★アイコン
    public UI_OverBtn CloseBtn;  //閉じるボタン

    public GameObject LightTree;

    /// <summary>
    /// _OnClose invokes this without a null check, so Show must receive a non-null callback.
    /// </summary>
    System.Action close_cb;     //閉じた時のコールバック

    //ウィンドウの作成
    public void Create()
    {
        StarIcon.Create();              //★の作成
        StarIcon.Init();                    //アイコンの初期化
    }

    //基本的な登場の流れ
    public void Show(System.Action cb)
    {
        close_cb = cb;

        StartMode();
        SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
        gameObject.SetActive(true);
        WndLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString((int)eSysMsg.Select02,170) + " Ver1.28.1";
        CloseBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString((int)eSysMsg.Select02,13);
        CloseBtn.HoverChkPressEvent = OnClose;

        StarIcon.StarStart();
    }

    //枠の消去
    void OnClose()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
        SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OnClose);
    }

    //枠の消去
    void _OnClose()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIClose();
        gameObject.SetActive(false);
        SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.InqWait = true;

        close_cb();
    }

    /// <summary>
    /// The back key goes to an open child tree first. A hidden window returns false so the key is
    /// not consumed; otherwise the key triggers the same close path as the button.
    /// </summary>
    public override bool OnReturn()
    {
        //子供を通してリターンを取る場合
        if (ChildTree != null)
        {
            return ChildTree.OnReturn();
        }

        //完全な非表示
        if (IsActiveMode() == false)
        {
            return false;
        }

        //リターンキー
        if (CloseBtn.HoverChkPressEvent != null)
        {
            CloseBtn.HoverChkPressEvent();
            return true;
        }

        return true;
    }

	// Update is called once per frame
	public void Update ()
    {
        // Unscaled time keeps the star animating even when Time.timeScale is 0.
        StarIcon.StarUpdate(Time.unscaledDeltaTime);
	}
}
