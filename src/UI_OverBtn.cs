using System;
using UnityEngine;

//============================================================
// マウスオーバーで拡大するボタン
//============================================================
public class UI_OverBtn : MonoBehaviour
{
	public UI2DSprite	BGSprite;
	/// <summary>
	/// Shown while the pointer is over the button, or while the button is held by ScaleEnd.
	/// </summary>
	public UI2DSprite	OverSprite;
	public UILabel		BtnLabel;
	public int			BtnIndex;
	public float		OverScale = 1.1f;

	/// <summary>
	/// Runs on a click only while the pointer is over the button.
	/// </summary>
	public Action				HoverChkPressEvent;
	public Action<UI_OverBtn>	HoverChkPressEventBtn;
	/// <summary>
	/// Runs on press (true) and on release (false) with BtnIndex.
	/// </summary>
	public Action<int, bool>	PressEvent;

	private bool	IsHover = false;
	private bool	IsScale = true;
	private cInter	Scale = new cInter();
	private Vector3	BaseScale = Vector3.one;

	void Awake()
	{
		BaseScale = transform.localScale;
		Init();
	}

	void Update()
	{
		if (Scale.IsStop() == false)
		{
			Scale.UpDate(cGameMgr.Instance.DeltaTime);
			UpdateScale();
		}
	}

	void UpdateScale()
	{
		transform.localScale = BaseScale * Scale.Get();
	}

	void ShowOver(bool flg)
	{
		if (OverSprite != null)
		{
			OverSprite.alpha = flg ? 1.0f : 0.0f;
		}
	}

	/// <summary>
	/// 初期状態へ: normal size, no over sprite, hover scaling on.
	/// </summary>
	public void Init()
	{
		IsHover = false;
		IsScale = true;
		Scale.Set(1.0f);
		UpdateScale();
		ShowOver(false);
	}

	/// <summary>
	/// Hover scaling on again; the button returns to the state the pointer gives it.
	/// </summary>
	public void ScaleStart()
	{
		IsScale = true;
		Scale.Set(cInter.eInter.eSub, IsHover ? OverScale : 1.0f, 0.1f);
		ShowOver(IsHover);
	}

	/// <summary>
	/// Holds the button in its over state (a selected entry); the pointer no longer changes it.
	/// </summary>
	public void ScaleEnd()
	{
		IsScale = false;
		Scale.Set(cInter.eInter.eSub, OverScale, 0.1f);
		ShowOver(true);
	}

	//NGUI: ポインタが乗った/離れた
	void OnHover(bool is_over)
	{
		IsHover = is_over;
		if (IsScale == false)
		{
			return;
		}
		Scale.Set(cInter.eInter.eSub, is_over ? OverScale : 1.0f, 0.1f);
		ShowOver(is_over);
	}

	//NGUI: 押した/離した
	void OnPress(bool is_press)
	{
		if (PressEvent != null)
		{
			PressEvent(BtnIndex, is_press);
		}
	}

	//NGUI: クリック
	void OnClick()
	{
		if (IsHover == false)
		{
			return;
		}
		if (HoverChkPressEvent != null)
		{
			HoverChkPressEvent();
		}
		if (HoverChkPressEventBtn != null)
		{
			HoverChkPressEventBtn(this);
		}
	}
}
