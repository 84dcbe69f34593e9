/*
 * Animates one staff credit in the opening: the name labels and illustration sprites fade in,
 * slide to a center position, hold, then fade and slide out. ShowRL and ShowRL_12 set up each
 * phase on cInter fields and wait on IllustPosX. Update advances every interpolator with unscaled
 * time and applies alpha and X positions. A dir of -1, used by ShowLR, mirrors every X position.
 * ToHide sets IsHide, which the waits poll so they can deactivate the object; Init clears it.
 */
using UnityEngine;
using System.Collections;

public class OPChara : MonoBehaviour
{
    public OPTrainData op_train_data;
    public StaffName mName;
    public StaffName mName2;
    public UI2DSprite mIllust;
    public UI2DSprite mShadow;
    public UI2DSprite mIllust2;
    public UI2DSprite mShadow2;
    public float ShadowAlpha = 0.5f;
    cInter Alpha = new cInter();
    cInter IllustPosX = new cInter();
    cInter ShadowPosX = new cInter();
    cInter Illust2PosX = new cInter();
    cInter Shadow2PosX = new cInter();
    void UpdateAlpha()
    {
        mName.NameLabel.alpha = Alpha.Get();
        mName.StaffLabel.alpha = Alpha.Get();
        mName2.NameLabel.alpha = Alpha.Get();
        mName2.StaffLabel.alpha = Alpha.Get();
        mIllust.alpha = Alpha.Get();
        // Shadows follow the same fade scaled by ShadowAlpha, so at full alpha with the default
        // they sit at 0.5.
        mShadow.alpha = Alpha.Get() * ShadowAlpha;
        mIllust2.alpha = Alpha.Get();
        mShadow2.alpha = Alpha.Get() * ShadowAlpha;
    }

    void UpdatePos()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.SetPosX(mIllust.transform, IllustPosX);
        SingletonMonoBehaviour<cGameMgr>.Instance.SetPosX(mShadow.transform, ShadowPosX);
        if (mIllust2.gameObject.activeInHierarchy)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.SetPosX(mIllust2.transform, Illust2PosX);
            SingletonMonoBehaviour<cGameMgr>.Instance.SetPosX(mShadow2.transform, Shadow2PosX);
        }
    }

    public void Init()
    {
        IsHide = false;
    }

    float illust_sub;
    float illust2_sub;
    float font_sub;
    public void ToHide()
    {
        IsHide = true;
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Stays set after ToHide until Init runs, so further ShowRL, ShowLR or ShowRL_12 calls return
    /// at once.
    /// </summary>
    bool IsHide;
    public IEnumerator ShowRL(float _t, int dir = 1)
    {
        // With more than one staff entry, the two-layer version is started without waiting on it,
        // so a caller yielding on ShowRL resumes at once.
        if (op_train_data.Staff_No.Count > 1)
        {
            StartCoroutine(ShowRL_12(_t, dir));
			yield break;
		}

        if (IsHide)
            yield break;
		

        // Total time minus the 0.5-second entrance and the 0.5-second exit: an _t of 4 gives a
        // 3-second hold.
        show_time = _t - 1;

        gameObject.SetActive(true);

        // Sprite widths over 500 shift every X position by half the excess, so a width of 700
        // gives 100; narrower sprites get no shift.
        illust_sub = (mIllust.width - 500) / 2;
        if (illust_sub < 0)
            illust_sub = 0;
        if (mIllust2.gameObject.activeInHierarchy)
        {
            illust2_sub = (mIllust2.width - 500) / 2;
            if (illust2_sub < 0)
                illust2_sub = 0;
        }
        else
        {
            illust2_sub = 0;
        }
        font_sub = (mName.GetWidth() - 500) / 2;
        if (font_sub < 0)
            font_sub = 0;

        gameObject.SetActive(true);
        mName2.gameObject.SetActive(false);

        Alpha.Set(cInter.eInter.eFlat, 0, 1, 0.5f);
        UpdateAlpha();
        //スタート位置
        mName.Show((-1350 + font_sub) * dir, (-450 + font_sub) * dir, 0.5f);

        StartIllustPos(dir);
        // The waits only track IllustPosX; the shadow and the second layer share its durations, so
        // they finish together.
        while (!IllustPosX.IsStop())
        {
            if (IsHide)
            {
                Hide();
                yield break;
            }
            yield return null;
        }

        //中央止まり位置
        mName.Move((-300 + font_sub) * dir, show_time);
        MidIllustPos(dir);

        while (!IllustPosX.IsStop())
        {
            if (IsHide)
            {
                Hide();
                yield break;
            }
            yield return null;
        }

        // The exit is started but not awaited: the coroutine ends here, Update finishes the fade
        // and slide, and the object stays active.
        Alpha.Set(cInter.eInter.eFlat, 1, 0, 0.5f);
        UpdateAlpha();
        //移動移動
        mName.Hide(0.5f, (1350 + font_sub) * dir);

        EndIllustPos(dir);
    }
        
    public IEnumerator ShowLR(float _t)
    {
		if (IsHide)
			yield break;
		
        gameObject.SetActive(true);
        
        yield return StartCoroutine(ShowRL(_t, -1));
    }

    /// <summary>
    /// ShowRレイヤが2枚重なる
    /// </summary>
    /// <returns>The R.</returns>
    /// <param name="_t">T.</param>
    public IEnumerator ShowRL_12(float _t, int dir = 1)
    {
		if (IsHide)
			yield break;
		
        show_time = _t - 1;

        gameObject.SetActive(true);

        illust_sub = (mIllust.width - 500) / 2;
        if (illust_sub < 0)
            illust_sub = 0;
        if (mIllust2.gameObject.activeInHierarchy)
        {
            illust2_sub = (mIllust2.width - 500) / 2;
            if (illust2_sub < 0)
                illust2_sub = 0;
        }
        else
        {
            illust2_sub = 0;
        }
        font_sub = (mName.GetWidth() - 500) / 2;
        if (font_sub < 0)
            font_sub = 0;

        gameObject.SetActive(true);
        mName2.gameObject.SetActive(true);

        Alpha.Set(cInter.eInter.eFlat, 0, 1, 0.5f);
        UpdateAlpha();
        //スタート位置
        float offset = 600 * dir;

        mName.Show((-1350 + font_sub) * dir, (-450+font_sub) * dir, 0.5f);
        mName2.Show((-1350 + font_sub) * dir + offset, (-450+font_sub) * dir + offset, 0.5f);

        StartIllustPos(dir);

        while (!IllustPosX.IsStop())
        {
            if (IsHide)
            {
                Hide();
                yield break;
            }
            yield return null;
        }

        //中央止まり位置
        mName.Move((-300 + font_sub) * dir, show_time);
        mName2.Move((-300 + font_sub) * dir + offset, show_time);
        MidIllustPos(dir);

        while (!IllustPosX.IsStop())
        {
            if (IsHide)
            {
                   Hide();
                yield break;
            }
            yield return null;
        }

        Alpha.Set(cInter.eInter.eFlat, 1, 0, 0.5f);
        UpdateAlpha();
        //移動移動
        mName.Hide(0.5f, (1350 + font_sub) * dir);
        mName2.Hide(0.5f, (1350 + font_sub) * dir + offset);

        EndIllustPos(dir);
    }

    void StartIllustPos(int dir)
    {
        // The illustration and its shadow enter from opposite sides, 1200 and -1200, and meet at
        // -405; the second layer mirrors this around 405.
        IllustPosX.Set(cInter.eInter.eSub, (1200 + illust_sub) * dir, (-405 + illust_sub) * dir, 0.5f);
        ShadowPosX.Set(cInter.eInter.eSub, (-1200 + illust_sub) * dir, (-405 + illust_sub) * dir, 0.5f);
        if (mIllust2.gameObject.activeInHierarchy)
        {
            Illust2PosX.Set(cInter.eInter.eSub, (-1200 + illust2_sub) * dir, (405 + illust2_sub) * dir, 0.5f);
            Shadow2PosX.Set(cInter.eInter.eSub, (1200 + illust2_sub) * dir, (405 + illust2_sub) * dir, 0.5f);
        }
        UpdatePos();
    }

    void MidIllustPos(int dir)
    {
        IllustPosX.Set(cInter.eInter.eFlat, (-645 + illust_sub) * dir, show_time);
        // Over show_time the illustration moves to -645 and its shadow to -585, leaving them 60
        // apart.
        ShadowPosX.Set(cInter.eInter.eFlat, (-585 + illust_sub) * dir, show_time);
        if (mIllust2.gameObject.activeInHierarchy)
        {
            Illust2PosX.Set(cInter.eInter.eFlat, (645 + illust2_sub) * dir, show_time);
            Shadow2PosX.Set(cInter.eInter.eFlat, (585 + illust2_sub) * dir, show_time);
        }
    }

    void EndIllustPos(int dir)
    {
        // On exit the illustration and its shadow leave toward opposite sides, -1320 and 1320,
        // over 0.5 seconds.
        IllustPosX.Set(cInter.eInter.eSub, -1320 * dir + illust_sub * dir, 0.5f);
        ShadowPosX.Set(cInter.eInter.eSub, 1320 * dir + illust_sub * dir, 0.5f);
        if (mIllust2.gameObject.activeInHierarchy)
        {
            Illust2PosX.Set(cInter.eInter.eSub, 1320 * dir + illust2_sub * dir, 0.5f);
            Shadow2PosX.Set(cInter.eInter.eSub, -1320 * dir + illust2_sub * dir, 0.5f);
        }
    }

    float t;
    private void Update()
    {
        t = Time.unscaledDeltaTime;
        if (!Alpha.IsStop())
        {
            Alpha.UpDate(t);
            UpdateAlpha();
        }

        if (!IllustPosX.IsStop())
        {
            IllustPosX.UpDate(t);
            ShadowPosX.UpDate(t);
            // The second layer is advanced only while the first runs, since IllustPosX gates this
            // whole block.
            if (!Illust2PosX.IsStop())
            {
                Illust2PosX.UpDate(t);
                Shadow2PosX.UpDate(t);
            }
            UpdatePos();
        }
    }

    float show_time;
}
