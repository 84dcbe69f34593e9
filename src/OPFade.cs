/*
 * Drives the colour and alpha of one full-screen sprite from a cInter. Each call sets a target
 * alpha, and UpdateAlpha copies the current value into the sprite. Update keeps advancing the
 * cInter on unscaled time until it stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//オープニングの画面フェード Norm は色で覆う/明ける、FadeIn/FadeOut は白く光らせる/戻す
public class OPFade : MonoBehaviour
{
	public UI2DSprite FadeSprite;
	cInter Alpha = new cInter();
	Color mColor = Color.black;

	//col で t 秒かけて覆う
	public void NormFadeIn(float t, Color col)
	{
		mColor = col;
		Alpha.Set(cInter.eInter.eFlat, 1f, t);
		UpdateAlpha();
	}

	public void NormFadeOut(float t)
	{
		Alpha.Set(cInter.eInter.eFlat, 0f, t);
		UpdateAlpha();
	}

	//白く光る
	public void FadeIn(float t)
	{
		mColor = Color.white;
		Alpha.Set(cInter.eInter.eAdd, 1f, t);
		UpdateAlpha();
	}

	public void FadeOut(float t)
	{
		Alpha.Set(cInter.eInter.eSub, 0f, t);
		UpdateAlpha();
	}

	//フェード中
	public bool IsFade() { return Alpha.IsStop() == false; }

	//覆い終わった
	public bool IsFadeComp() { return Alpha.IsStop() && Alpha.GetLast() >= 1f; }

	void UpdateAlpha()
	{
		mColor.a = Alpha.Get();
		FadeSprite.color = mColor;
		// The sprite is switched off at alpha zero, so a finished fade-out draws nothing.
		FadeSprite.gameObject.SetActive(mColor.a > 0f);
	}

	void Update()
	{
		if (Alpha.IsStop() == false)
		{
			Alpha.UpDate(Time.unscaledDeltaTime);
			UpdateAlpha();
		}
	}
}
