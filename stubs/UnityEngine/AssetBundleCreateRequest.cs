// Stand-in for Unity's UnityEngine.AssetBundleCreateRequest: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; }
	}
}
