// Stand-in for Unity's UnityEngine.TextAsset: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public string text { get; }
	}
}
