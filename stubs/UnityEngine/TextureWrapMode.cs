// Stand-in for Unity's UnityEngine.TextureWrapMode: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Clamp, Repeat
	}
}
