using System;
using UnityEngine;

//============================================================
// ON/OFF切り替えボタン
//============================================================
public class UI_TogleBtn : MonoBehaviour
{
	public UILabel		BtnLabel;
	/// <summary>
	/// Fades in when the toggle turns on and out when it turns off.
	/// </summary>
	public UI2DSprite	OnSprite;
	public string		OnStr;
	public string		OffStr;
	public bool			ToggleFlg = false;

	/// <summary>
	/// Only reports the click; the handler flips the flag itself with Set.
	/// </summary>
	public Action		HoverChkPressEvent;

	private bool	IsHover = false;
	private cInter	Per = new cInter();

	void Update()
	{
		if (Per.IsStop() == false)
		{
			Per.UpDate(cGameMgr.Instance.DeltaTime);
			UpdateSprite();
		}
	}

	void UpdateSprite()
	{
		if (OnSprite != null)
		{
			OnSprite.alpha = Per.Get();
		}
	}

	/// <summary>
	/// A time of 0 shows the state at once without a sound (loading a stored state); a player's
	/// change fades over t and plays the on/off sound.
	/// </summary>
	public void Set(bool flg, float t)
	{
		ToggleFlg = flg;
		if (t > 0.0f)
		{
			Per.Set(cInter.eInter.eSub, flg ? 1.0f : 0.0f, t);
			if (flg)
			{
				cGameMgr.Instance.PlayUITglOn();
			}
			else
			{
				cGameMgr.Instance.PlayUITglOff();
			}
		}
		else
		{
			Per.Set(flg ? 1.0f : 0.0f);
		}
		UpdateSprite();
		ChangeLanguage();
	}

	/// <summary>
	/// 言語変更: the label shows OnStr or OffStr for the current state.
	/// </summary>
	public void ChangeLanguage()
	{
		BtnLabel.text = ToggleFlg ? OnStr : OffStr;
	}

	//NGUI: ポインタが乗った/離れた
	void OnHover(bool is_over)
	{
		IsHover = is_over;
	}

	//NGUI: クリック
	void OnClick()
	{
		if (IsHover && HoverChkPressEvent != null)
		{
			HoverChkPressEvent();
		}
	}
}
