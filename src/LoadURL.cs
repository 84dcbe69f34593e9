/*
 * Downloads a file at a fixed base address plus a relative path, one download at a time. Load
 * starts a coroutine that waits until LoadingFlg is clear, then takes the flag and reports
 * progress each frame. It calls Err on failure or LoadComp on success, and on success it also
 * disables and hides the load manager.
 */
using UnityEngine;
using System.Collections;

public class LoadURL : MonoBehaviour {
	public bool LoadingFlg;
	public float LoadProgress;

	public LoadCompCallBack LoadComp;
	public ErrCallBack Err;

	public delegate void LoadCompCallBack(WWW www, string file_name);
	public delegate void ErrCallBack(string str = null);
	public void Load(string data_path){
		StartCoroutine(_Load(data_path));
	}
	private IEnumerator _Load(string data_path){
		// Concurrent Load calls wait here each frame, and the first to resume after the flag
		// clears takes it.
		while(LoadingFlg){
			yield return null;
		}
		LoadingFlg = true;
		{
			WWW www = new WWW("http://www.download-host.example/d5/" + data_path);
			while(!www.isDone || www.error != null){
				// An error ends the download at once, clears the flag, and skips disabling the
				// manager.
				if(www.error != null){
					LoadingFlg = false;
					if(Err != null){
						Err(www.error);
					}
					yield break;
				}
				LoadProgress = www.progress;
				yield return null;
			}
			LoadProgress = 1f;

			if(LoadComp != null){
				LoadComp(www, data_path);
			}
		}

		LoadingFlg = false;

		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadURLMgr.enabled = false;
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadURLMgr.gameObject.SetActive(false);
	}
}
