// Stand-in for Unity's UnityEngine.Resources: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { throw new System.NotImplementedException(); }
		public static T Load<T>(string path) where T : Object { throw new System.NotImplementedException(); }
		public static ResourceRequest LoadAsync(string path) { throw new System.NotImplementedException(); }
		public static AsyncOperation UnloadUnusedAssets() { throw new System.NotImplementedException(); }
	}
}
