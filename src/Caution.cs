/*
 * Runs the caution screen shown before the opening. Show scales the panel in, plays a sound, calls
 * LoadOPRail when mTrainOrg is null or empty, plays an optional voice clip and waits while WaitOP
 * is set. It then, through CallWait, holds the screen before fading to black. Update drives the
 * Scale and Vol interpolators with unscaled time and keeps the loading bar in step with created
 * trains. OnSkip only raises IsSkip; the wait loops poll it and call End.
 */
using UnityEngine;
using System.Collections;

public class Caution : ClassBase {

    public AudioSource CautionCall;
    public AudioClip Bom;
    public UILabel CautionTitle;
    public UILabel CautionMain;
    public UILabel CautionSub;
    public UILabel CautionSub2;
    public UI2DSprite LoadingBar;


    public GameObject ScaleTree;
    public Opening mOpening;
    cInter Vol = new cInter();
    cInter Scale = new cInter();

    /// <summary>
    /// Minimum hold time in seconds. Show raises it to the voice clip's length when that is longer,
    /// and keeps the previous value when no clip is given.
    /// </summary>
    float wait_time = 3;
    /// <summary>
    /// Real-time start stamp shared by Show and CallWait; each timed wait measures from it.
    /// </summary>
    float r;
    Vector3 v;

    public bool IsSkip;
    // Use this for initialization
    public void Awake()
    {
        CautionTitle.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 300);
        CautionMain.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 301);
        CautionSub.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 302);
        CautionSub2.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 303);
    }

    public IEnumerator Show(AudioClip caution_vo, bool is_all = true)
    {
        gameObject.SetActive(true);
        ScaleTree.gameObject.SetActive(false);

        IsSkip = false;

        FadeIn(0, false);
        mOpening.mOPFade.NormFadeOut(0);

        yield return null;
        ScaleTree.gameObject.SetActive(true);

        // Shrinks the panel from scale 2 to 1 over 0.5 seconds. The scale is applied once right
        // away so the first visible frame already starts at 2, and Update then advances it.
        Scale.Set(cInter.eInter.eFlat, 2, 1, 0.5f);
        UpdateScale();
        while (!Scale.IsStop())
        {
            yield return null;
        }

        SingletonMonoBehaviour<cGameMgr>.Instance.PlaySysSE(Bom);

        r = Time.realtimeSinceStartup;
        if (SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg == null || SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length <= 0)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.LoadOPRail();
        }

        while (Time.realtimeSinceStartup - r < 0.5f)
        {
            yield return null;
        }

        if (caution_vo != null)
        {
            Vol.Set(1);
            CautionCall.volume = Vol.Get();
            CautionCall.PlayOneShot(caution_vo);
            wait_time = caution_vo.length;
        }
        if (wait_time < 3)
            wait_time = 3;

        // Stamped before waiting on WaitOP, so time spent there counts toward wait_time: with a
        // 5-second clip and 2 seconds of waiting, CallWait holds about 3 more seconds.
        r = Time.realtimeSinceStartup;
        while (SingletonMonoBehaviour<cGameMgr>.Instance.WaitOP)
        {
            yield return null;
        }

        // Clears any skip pressed during the intro so it does not cut the hold short.
        IsSkip = false;
        if (is_all)
            yield return StartCoroutine(CallWait());
    }

    public IEnumerator CallWait()
    {
        while (Time.realtimeSinceStartup - r < wait_time)
        {
            if (IsSkip)
            {
                // Starts a 0.5-second volume fade on the voice, which Update writes to CautionCall
                // each frame.
                Vol.Set(cInter.eInter.eFlat, 0, 0.5f);
                End();
                yield break;
            }
            yield return null;
        }


        mOpening.mOPFade.NormFadeIn(1, Color.black);

        r = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - r < 1.0f)
        {
            if (IsSkip)
            {
                End();
                yield break;
            }
            yield return null;
        }
    }

    private void UpdateScale()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.SetScale(ScaleTree.transform, Scale);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Scale.IsStop())
        {
            Scale.UpDate(Time.unscaledDeltaTime);
            UpdateScale();
        }


        if (!Vol.IsStop())
        {
            Vol.UpDate(Time.unscaledDeltaTime);
            CautionCall.volume = Vol.Get();
        }

        if (SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain != null)
            LoadingBar.fillAmount = (float)SingletonMonoBehaviour<cGameMgr>.Instance.CreatedOPTrainCnt / (float)SingletonMonoBehaviour<cGameMgr>.Instance.SelTrain.Length;
        else
            LoadingBar.fillAmount = 0;
        LoadingBar.gameObject.SetActive(LoadingBar.fillAmount < 1);
    }

    public void OnSkip()
    {
        IsSkip = true;
    }

    public void End()
    {
        FadeIn(0, false);
        if (!mOpening.mOPFade.IsFade())
        {
            mOpening.mOPFade.NormFadeOut(0);
        }
        IsSkip = true;

        SingletonMonoBehaviour<cGameMgr>.Instance.StopSE();
    }

}
