/*
 * Fades and BGM loads go through the cGameMgr singleton; LoadStartBGM subscribes LoadEndBGM to
 * LoadBGMComp before loading, and the handler unsubscribes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ゲーム内のマネージャーの基底
public class ClassBase : MonoBehaviour
{
	/// <summary>
	/// 画面のフェードを t 秒で明ける。is_loading が true なら読み込み中の表示を残す
	/// </summary>
	public void FadeIn(float t, bool is_loading)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.FadeIn(t);
		if (is_loading == false)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mFade.HideLoading();
		}
	}

	/// <summary>
	/// BGM の読み込みを始める。読み込み終わると LoadEndBGM が呼ばれる（受け取った側で登録を外すこと）
	/// </summary>
	public void LoadStartBGM(string bgm_name)
	{
		// Subscribing first means a completion raised during the LoadStartBGM call is not missed.
		SingletonMonoBehaviour<cGameMgr>.Instance.LoadBGMComp += LoadEndBGM;
		SingletonMonoBehaviour<cGameMgr>.Instance.LoadStartBGM(bgm_name);
	}

	public virtual void LoadEndBGM(string bgm_name, BGM bgm)
	{
		// Overrides should call this base, or the handler stays subscribed and runs for every
		// later BGM load.
		SingletonMonoBehaviour<cGameMgr>.Instance.LoadBGMComp -= LoadEndBGM;
	}
}
