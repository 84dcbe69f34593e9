/*
 * Drives a gauge panel in which six widgets fade between a base and an active color set, a bar
 * shows a fill percentage, and a charge circle spins. Init picks a green scheme when is_gn is true
 * and an orange one otherwise, fills the bar, and drops into the inactive state. It must run
 * before Active, DeActive or UpdateUI, since those read the color fields it sets. Active and
 * DeActive start the six cInterColor fades over t. UpdateUI, called with a time step, advances the
 * fades and rotates the circle.
 */
using UnityEngine;

public class GN_UI : MonoBehaviour
{
	public UI2DSprite BG;
	public UI2DSprite BarBG;
	public UI2DSprite Bar;
	public UI2DSprite CargeCircle;
	public UILabel CenterLabel;
	public UILabel PerLabel;

    public bool IsGN = false;
	/// <summary>
	/// Inactive color for each widget, filled by Init.
	/// </summary>
	Color BaseBGColor;
	Color BaseBarBGColor;
	Color BaseBarColor;
	Color BaseCircleColor;
	Color BaseCenterLabelColor;
	Color BasePerLabelColor;

	/// <summary>
	/// Active color for each widget, filled by Init; every component is equal to or above the
	/// matching base value.
	/// </summary>
	Color ActiveBGColor;
	Color ActiveBarBGColor;
	Color ActiveBarColor;
	Color ActiveCircleColor;
	Color ActiveCenterLabelColor;
	Color ActivePerLabelColor;

	/// <summary>
	/// One interpolator per widget; UpdateColor writes their current values.
	/// </summary>
	cInterColor BGColor = new cInterColor();

	cInterColor BarBGColor = new cInterColor();

	cInterColor BarColor = new cInterColor();

	cInterColor CircleColor = new cInterColor();

	cInterColor CenterLabelColor = new cInterColor();

	cInterColor PerLabelColor = new cInterColor();

    public bool IsActive = false;

    public float GuagePer = 1.0f;

    /// <summary>
    /// Set during UpdateUI only while some fade is still running, so widget colors are rewritten
    /// only then.
    /// </summary>
    bool is_update = false;

    public void Init(bool is_gn = false)
    {
        IsGN = is_gn;
        if (IsGN)
        {
            BaseBGColor = new Color(0.0f, 0.25f, 0.125f, 0.5f);
            BaseBarBGColor = new Color(0.0f, 0.25f, 0.125f, 1.0f);
            BaseBarColor = new Color(0.0f, 1.0f, 0.5f, 1.0f);
            BaseCircleColor = new Color(0.0f, 0.5f, 0.125f, 1.0f);
            BaseCenterLabelColor = new Color(0.0f, 0.5f, 0.25f, 1.0f);
            BasePerLabelColor = new Color(0.0f, 1.0f, 0.5f, 1.0f);

            ActiveBGColor = new Color(0.0f, 0.375f, 0.125f, 0.5f);
            ActiveBarBGColor = new Color(0.0f, 0.375f, 0.125f, 1.0f);
            ActiveBarColor = new Color(0.0f, 1.0f, 0.75f, 1.0f);
            ActiveCircleColor = new Color(0.0f, 0.75f, 0.25f, 1.0f);
            ActiveCenterLabelColor = new Color(0.0f, 1.0f, 0.5f, 1.0f);
            ActivePerLabelColor = new Color(0.0f, 1.0f, 0.75f, 1.0f);
        }
        else
        {
            BaseBGColor = new Color(0.25f, 0.125f, 0.0f, 0.5f);
            BaseBarBGColor = new Color(0.25f, 0.125f, 0.0f, 1.0f);
            BaseBarColor = new Color(1.0f, 0.5f, 0.0f, 1.0f);
            BaseCircleColor = new Color(0.5f, 0.125f, 0.0f, 1.0f);
            BaseCenterLabelColor = new Color(0.5f, 0.25f, 0.0f, 1.0f);
            BasePerLabelColor = new Color(1.0f, 0.5f, 0.0f, 1.0f);

            ActiveBGColor = new Color(0.375f, 0.125f, 0.0f, 0.5f);
            ActiveBarBGColor = new Color(0.375f, 0.125f, 0.0f, 1.0f);
            ActiveBarColor = new Color(1.0f, 0.75f, 0.0f, 1.0f);
            ActiveCircleColor = new Color(0.75f, 0.25f, 0.0f, 1.0f);
            ActiveCenterLabelColor = new Color(1.0f, 0.5f, 0.0f, 1.0f);
            ActivePerLabelColor = new Color(1.0f, 0.75f, 0.0f, 1.0f);
        }
        // Order matters: SetBar fills the percent label, DeActive needs the base colors set above,
        // and Setup then overwrites the center text that DeActive wrote.
        SetBar(1.0f);
        DeActive(0);
        Setup();
    }
    public void Setup()
    {
        if (IsGN)
            CenterLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 651);
        else
            CenterLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 652);
    }

    void UpdateColor()
    {
        BG.color = BGColor.Get();
        BarBG.color = BarBGColor.Get();
        Bar.color = BarColor.Get();
        CargeCircle.color = CircleColor.Get();
        CenterLabel.color = CenterLabelColor.Get();
        PerLabel.color = PerLabelColor.Get();
    }

	public void Active(float t)
	{
        IsActive = true;
		ChangeColor(t);
        if (IsGN)
            CenterLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 651);
        else
            CenterLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 652);
	}
	public void DeActive(float t)
	{
        IsActive = false;
		ChangeColor(t);
		CenterLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 650);
	}
	void ChangeColor(float t)
	{
        // The caller sets IsActive first, so it decides which set the fades head toward; every
        // fade uses eSub mode and the same duration t.
        if (IsActive)
        {
            BGColor.Set(cInter.eInter.eSub, ActiveBGColor, t);
            BarBGColor.Set(cInter.eInter.eSub, ActiveBarBGColor, t);
            BarColor.Set(cInter.eInter.eSub, ActiveBarColor, t);
            CircleColor.Set(cInter.eInter.eSub, ActiveCircleColor, t);
            CenterLabelColor.Set(cInter.eInter.eSub, ActiveCenterLabelColor, t);
            PerLabelColor.Set(cInter.eInter.eSub, ActivePerLabelColor, t);
        }else
        {
            BGColor.Set(cInter.eInter.eSub, BaseBGColor, t);
            BarBGColor.Set(cInter.eInter.eSub, BaseBarBGColor, t);
            BarColor.Set(cInter.eInter.eSub, BaseBarColor, t);
            CircleColor.Set(cInter.eInter.eSub, BaseCircleColor, t);
            CenterLabelColor.Set(cInter.eInter.eSub, BaseCenterLabelColor, t);
            PerLabelColor.Set(cInter.eInter.eSub, BasePerLabelColor, t);
        }
        // Writes the interpolators' current values at once instead of waiting for the next
        // UpdateUI.
        UpdateColor();
	}
    public void SetBar(float per)
    {
        GuagePer = per;
        // The bar image fills at most 80 percent: per 1.0 gives 0.8 and per 0.5 gives 0.4.
        Bar.fillAmount = per * 0.8f;
        // Below 10 percent an extra decimal is shown: per 0.05 prints 5.00% and per 0.5 prints
        // 50.0%.
        if (per < 0.1f)
        {
            PerLabel.text = (per * 100.0f).ToString("0.00")+"%";
        }
        else
        {
            PerLabel.text = (per * 100.0f).ToString("0.0")+"%";
        }
    }

	public void UpdateUI(float t)
	{
        is_update = false;
		if (!BGColor.IsStop())
		{
            is_update = true;
			BGColor.Update(t);
		}
		if (!BarBGColor.IsStop())
		{
            is_update = true;
		    BarBGColor.Update(t);
		}
		if (!BarColor.IsStop())
		{
            is_update = true;
		    BarColor.Update(t);
		}
		if (!CircleColor.IsStop())
		{
            is_update = true;
		    CircleColor.Update(t);
		}
		if (!CenterLabelColor.IsStop())
		{
            is_update = true;
		    CenterLabelColor.Update(t);
		}
		if (!PerLabelColor.IsStop())
		{
            is_update = true;
			PerLabelColor.Update(t);
		}
        if (is_update)
            UpdateColor();

        // With t in seconds, the circle turns 60 degrees per second toward negative z while active
        // and 15 degrees per second the other way while inactive.
        if (IsActive)
        {
            CargeCircle.transform.Rotate(0,0,-60*t);
        }else
        {
            CargeCircle.transform.Rotate(0,0,15*t);
        }
	}
}
