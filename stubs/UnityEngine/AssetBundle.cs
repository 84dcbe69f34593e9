// Stand-in for Unity's UnityEngine.AssetBundle: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public bool Contains(string name) { throw new System.NotImplementedException(); }
		public string[] GetAllAssetNames() { throw new System.NotImplementedException(); }
		public AssetBundleRequest LoadAllAssetsAsync() { throw new System.NotImplementedException(); }
		public Object LoadAsset(string name) { throw new System.NotImplementedException(); }
		public T LoadAsset<T>(string name) where T : Object { throw new System.NotImplementedException(); }
		public void Unload(bool unloadAllLoadedObjects) { }
		public static AssetBundle LoadFromFile(string path) { throw new System.NotImplementedException(); }
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { throw new System.NotImplementedException(); }
	}
}
