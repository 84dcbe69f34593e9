// Stand-in for Unity's UnityEngine.RenderTextureFormat: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32, Depth
	}
}
