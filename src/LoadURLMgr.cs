using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ダウンロードの受付 実際の取得は LoadURL が行い、終わると LoadURL がこの管理を止める
public class LoadURLMgr : MonoBehaviour
{
	public LoadURL mLoadURL;

	/// <summary>
	/// サーバーの path を取得して comp (失敗は err) を呼ぶ。取得中の物があれば終わるまで待つ
	/// </summary>
	public void GetFile(string path, LoadURL.LoadCompCallBack comp, LoadURL.ErrCallBack err)
	{
		gameObject.SetActive(true);
		enabled = true;
		if (mLoadURL == null)
		{
			mLoadURL = GetComponent<LoadURL>();
			if (mLoadURL == null) mLoadURL = gameObject.AddComponent<LoadURL>();
		}
		mLoadURL.LoadComp = comp;
		mLoadURL.Err = err;
		mLoadURL.Load(path);
	}

	public bool IsLoading()
	{
		return mLoadURL != null && mLoadURL.LoadingFlg;
	}
}
