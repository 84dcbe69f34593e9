// Stand-in for Unity's UnityEngine.TextureFormat: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32, RGB24, RGBA32
	}
}
