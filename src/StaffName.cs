/*
 * Moves a credit band of role and name labels along x with interpolators, advanced in Update by
 * unscaled time so it keeps moving while the game is paused. Each Show activates the object. Hide
 * fades the labels and deactivates the object once both interpolations have stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//スタッフ名の帯 (役職と名前) 横に流れて出入りする
public class StaffName : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel StaffLabel;
	cInter PosX = new cInter();
	cInter Alpha = new cInter();
	bool IsAlpha;	//Show(t,x)/Hide の時だけ自分で透明度を動かす
	bool IsHide;

	public void Set(string staff, string name)
	{
		StaffLabel.text = staff;
		NameLabel.text = name;
	}

	//広い方のラベルの幅
	public int GetWidth()
	{
		return Mathf.Max(NameLabel.width, StaffLabel.width);
	}

	//a から b へ t 秒で入ってくる (透明度は呼び出し側)
	public void Show(float a, float b, float t)
	{
		Begin(false);
		PosX.Set(cInter.eInter.eSub, a, b, t);
		UpdatePos();
	}

	//x から中央へ t 秒で入ってきて現れる
	public void Show(float t, float x)
	{
		Begin(true);
		PosX.Set(cInter.eInter.eSub, x, 0f, t);
		Alpha.Set(cInter.eInter.eFlat, 0f, 1f, t);
		UpdatePos();
	}

	//今の位置から x へ t 秒で動く
	public void Move(float x, float t)
	{
		PosX.Set(cInter.eInter.eFlat, x, t);
	}

	//x へ t 秒で出ていき、消えたら非表示
	public void Hide(float t, float x)
	{
		IsHide = true;
		IsAlpha = true;
		PosX.Set(cInter.eInter.eAdd, x, t);
		Alpha.Set(cInter.eInter.eFlat, 0f, t);
	}

	void Begin(bool is_alpha)
	{
		gameObject.SetActive(true);
		IsHide = false;
		IsAlpha = is_alpha;
		// Without its own fade, alpha is reset to 1, so a later Hide fades out from fully visible.
		if (is_alpha == false) Alpha.Set(1f);
	}

	void UpdatePos()
	{
		Vector3 pos = transform.localPosition;
		pos.x = PosX.Get();
		transform.localPosition = pos;
		if (IsAlpha)
		{
			NameLabel.alpha = Alpha.Get();
			StaffLabel.alpha = Alpha.Get();
		}
	}

	void Update()
	{
		float t = Time.unscaledDeltaTime;
		PosX.UpDate(t);
		Alpha.UpDate(t);
		UpdatePos();
		// Both must finish, so a slide that is shorter than the fade still waits for the fade to
		// end.
		if (IsHide && PosX.IsStop() && Alpha.IsStop())
		{
			gameObject.SetActive(false);
		}
	}
}
