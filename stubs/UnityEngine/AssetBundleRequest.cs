// Stand-in for Unity's UnityEngine.AssetBundleRequest: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		public Object[] allAssets { get; }
	}
}
