/*
 * Animates the title logo: alpha rises from 0 to 1 and scale shrinks from 1.5 to 1 over 0.5 s. A
 * looping two-step swing multiplies the scale between 1.0 and 1.03.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//タイトルロゴ 大きい所から縮みながら出てきて、出ている間はゆっくり揺れる
public class OpLogo : MonoBehaviour
{
	public UI2DSprite Logo;
	cInter Alpha = new cInter();
	cInter Scale = new cInter();
	cListInter Swing = new cListInter();

	//出し終わるまで待つ
	public IEnumerator Show()
	{
		gameObject.SetActive(true);
		Alpha.Set(cInter.eInter.eFlat, 0f, 1f, 0.5f);
		Scale.Set(cInter.eInter.eSub, 1.5f, 1f, 0.5f);
		Swing.Create(2);
		Swing.Set(0, cInter.eInter.eAddSub, 1.0f, 1.03f, 1.5f);
		Swing.Set(1, cInter.eInter.eAddSub, 1.03f, 1.0f, 1.5f);
		Swing.SetLoop(true);
		UpdateLogo();
		while (Alpha.IsStop() == false)
		{
			yield return null;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	//毎フレーム呼ばれる
	public void LogoUpdate()
	{
		// Only LogoUpdate advances Alpha, so the owner must call it every frame, or the wait in
		// Show never ends.
		if (gameObject.activeInHierarchy == false) return;
		float t = Time.unscaledDeltaTime;
		Alpha.UpDate(t);
		Scale.UpDate(t);
		Swing.UpDate(t);
		UpdateLogo();
	}

	void UpdateLogo()
	{
		Logo.alpha = Alpha.Get();
		Logo.transform.localScale = Vector3.one * (Scale.Get() * Swing.Get());
	}
}
