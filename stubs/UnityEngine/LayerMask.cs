// Stand-in for Unity's UnityEngine.LayerMask: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { throw new System.NotImplementedException(); }
	}
}
