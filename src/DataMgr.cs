/*
 * Tracks runtime objects so they can be torn down in groups: clones made through MgrInstantiate,
 * render textures, a battle list of TrainOrg objects, and named GameObjects stored inactive under
 * this object. RemoveInstantiateGameObject destroys the clones, Remove destroys the named objects
 * and ClearBtlTrainOrg destroys the TrainOrg objects, each independently. Lookups by name or org
 * return the first match. Lists of Unity objects can hold entries destroyed elsewhere, which
 * compare equal to null, so some methods prune those entries before use.
 */
using UnityEngine;
using System.Collections.Generic;

// GameObjectをデータとして扱う
public class DataMgr : ClassBase {

	private List<GameObject> InstantiateGameObject = new List<GameObject>();
	public List<Object> InstantiateObject = new List<Object>();
	/// <summary>
	/// A null source logs an error and returns null; otherwise the clone is recorded for
	/// RemoveInstantiateGameObject.
	/// </summary>
	public GameObject MgrInstantiate(GameObject p){
		if (p == null) {
			Debug.LogError ("No Instantiate");
			return null;
		}
		GameObject o = (GameObject)Object.Instantiate(p);
		InstantiateGameObject.Add(o);
		return o;
	}
	/// <summary>
	/// The clone is recorded as a plain Object before the cast, so a clone that is not a T returns
	/// null yet is still destroyed on cleanup.
	/// </summary>
	public T MgrInstantiate<T>(Object p) where T : class {
		if (p == null) {
			Debug.LogError ("No Instantiate");
			return null;
		}
		Object o = Object.Instantiate(p);
		InstantiateObject.Add(o);
		return o as T;
	}

	private List<RenderTexture> RenderTexList = new List<RenderTexture>();
	public RenderTexture CreateRenderTex(int w,int h,int depth,RenderTextureFormat format){
		RenderTexture tex = new RenderTexture (w, h, depth, format);
		RenderTexList.Add (tex);
		return tex;
	}
	/// <summary>
	/// Drops textures destroyed elsewhere; i-- revisits the index that the next entry has shifted
	/// into.
	/// </summary>
	public void ChkRenderTex(){
		for (int i = 0; i < RenderTexList.Count; i++) {
			if(RenderTexList[i] == null){
				RenderTexList.RemoveAt(i);
				i--;
			}
		}
	}

	public void RemoveInstantiateGameObject ()
	{
		for (int i = 0; i < InstantiateGameObject.Count; i++) {
			if (InstantiateGameObject [i] != null) {
				GameObject.DestroyImmediate (InstantiateGameObject [i].gameObject);
				InstantiateGameObject [i] = null;
			}
		}
		InstantiateGameObject.Clear ();
		
		for (int i = 0; i < InstantiateObject.Count; i++) {
			if (InstantiateObject [i] != null) {
				GameObject.DestroyImmediate (InstantiateObject [i]);
				InstantiateObject [i] = null;
			}
		}
		InstantiateObject.Clear ();
	}

	public List<TrainOrg > BtlTrainOrg = new List<TrainOrg >();
	// 削除
	public void ClearBtlTrainOrg(){
		// Destroy is deferred to the end of the frame, while the list is emptied at once.
		for (int i=0; i < BtlTrainOrg.Count; i++) {
			if(BtlTrainOrg[i] != null){
				GameObject.Destroy(BtlTrainOrg[i].gameObject);
			}
		}
		BtlTrainOrg.Clear();
	}
	// nullを削除
	private void NullChkBtlTrainOrg(){
		for (int i=0; i < BtlTrainOrg.Count; i++) {
			if(BtlTrainOrg[i] == null){
				BtlTrainOrg.RemoveAt(i);
				i--;
			}
		}
	}
	// 追加
	public void AddBtlTrainOrg(TrainOrg t){
		// Pruning destroyed entries before appending keeps the indexes used by GetBtlTrainOrg(int)
		// compact.
		NullChkBtlTrainOrg ();
		BtlTrainOrg.Add (t);
	}
	// 取得
	public TrainOrg GetBtlTrainOrg(int index){
		// There is no pruning or range check here, so an index at or past Count throws
		// ArgumentOutOfRangeException.
		return BtlTrainOrg [index];
	}
	// 検索
	public TrainOrg SearchBtlTrainOrg(Define.eOrg org){
		for (int i=0; i < BtlTrainOrg.Count; i++) {
			if(BtlTrainOrg[i].mBtlTrain.OrgInfo.Org == org){
				return BtlTrainOrg[i];
			}
		}
		return null;
	}
	// 全取得
	public TrainOrg[] GetBtlTrainOrg(){
		TrainOrg[] ret;
		// Returns a pruned snapshot, so later adds and removals leave the returned array
		// unchanged.
		NullChkBtlTrainOrg ();
		ret = BtlTrainOrg.ToArray ();
		return ret;
	}

	public List<GameObject> LoadData = new List<GameObject>();
	// Dataを検索
	public GameObject GetLoadData(string data_name){
		for (int i=0; i < LoadData.Count; i++) {
			if(LoadData[i].name == data_name){
				return LoadData[i];
			}
		}
		return null;
	}

	// Dataを持っているか
	public bool IsLoad(string data_name){
		for (int i=0; i < LoadData.Count; i++) {
			if(LoadData[i].name == data_name){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Rejects null and any name already stored, logging an error; an accepted object is parented
	/// here and deactivated.
	/// </summary>
	public void AddData(GameObject p){
		if (p == null) {
			Debug.LogError("AddData Null!!");
			return;
		}
		for (int i = 0; i < LoadData.Count; i++) {
			if(LoadData[i].name == p.name){
				Debug.LogError("AddData Err!!");
				return;
			}
		}
		p.transform.parent = this.transform;
		LoadData.Add(p);
		p.gameObject.SetActive(false);
	}

	public void Remove(){
		// Destroys only LoadData entries; clones, textures and TrainOrg objects have their own
		// cleanup methods.
		for (int i=0; i<LoadData.Count; i++) {
			if(LoadData[i] != null){
				GameObject.DestroyImmediate(LoadData[i]);
				LoadData[i] = null;
			}
		}
		LoadData.Clear();
	}
}
