/*
 * Shows a station's name and reading on two labels that share one alpha tween, fading in, holding,
 * fading out, then deactivating the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//駅名のカットイン 出てきて少し止まり消える
public class StationName : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel SubLabel;
	cListInter Alpha = new cListInter();

	public void CutIn(StationData p)
	{
		gameObject.SetActive(true);
		NameLabel.text = p.name;
		SubLabel.text = p.sub_name;
		// The stages run 0 to 1, hold at 1, then 1 to 0; a new CutIn rebuilds them, so the fade
		// starts again from 0.
		Alpha.Create(3);
		Alpha.Set(0, cInter.eInter.eSub, 0f, 1f, 0.5f);
		Alpha.Set(1, cInter.eInter.eFlat, 1f, 1f, 3.0f);
		Alpha.Set(2, cInter.eInter.eAdd, 1f, 0f, 0.5f);
		UpdateAlpha();
	}

	void UpdateAlpha()
	{
		NameLabel.alpha = Alpha.Get();
		SubLabel.alpha = Alpha.Get();
	}

	void Update()
	{
		Alpha.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
		UpdateAlpha();
		if (Alpha.IsEnd())
		{
			gameObject.SetActive(false);
		}
	}
}
