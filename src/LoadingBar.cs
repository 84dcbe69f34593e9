/*
 * Shows loading progress as a main fill bar with a label and a smaller sub bar with its own label,
 * which appears on SetSub or SetSubLabel. Set and SetSub pass a 0..1 target and a time to a
 * cInter. Update then advances both cInters each frame and copies their values into fillAmount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//読み込みの進み具合の表示 (本体と小さい方の2本)
public class LoadingBar : MonoBehaviour
{
	public UI2DSprite Bar;
	public UILabel Label;
	public UI2DSprite SubBar;
	public UILabel SubLabel;
	cInter Per = new cInter();
	cInter SubPer = new cInter();

	//per (0..1) まで t 秒で伸ばす
	public void Set(float per, float t)
	{
		gameObject.SetActive(true);
		Per.Set(cInter.eInter.eSub, Mathf.Clamp01(per), t);
		Bar.fillAmount = Per.Get();
	}

	public void SetSub(float per, float t)
	{
		gameObject.SetActive(true);
		SubBar.gameObject.SetActive(true);
		SubPer.Set(cInter.eInter.eSub, Mathf.Clamp01(per), t);
		SubBar.fillAmount = SubPer.Get();
	}

	public void SetLabel(string s)
	{
		Label.text = s;
	}

	public void SetSubLabel(string s)
	{
		SubLabel.gameObject.SetActive(true);
		SubLabel.text = s;
	}

	public void HideSub()
	{
		SubBar.gameObject.SetActive(false);
		SubLabel.gameObject.SetActive(false);
	}

	public void Hide()
	{
		HideSub();
		gameObject.SetActive(false);
	}

	void Update()
	{
		// Unscaled time keeps the bars moving even while the game's time scale is zero.
		Per.UpDate(Time.unscaledDeltaTime);
		SubPer.UpDate(Time.unscaledDeltaTime);
		Bar.fillAmount = Per.Get();
		SubBar.fillAmount = SubPer.Get();
	}
}
