// Stand-in for NGUI's UIBasicSprite: the base of UI2DSprite and UITexture (fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
