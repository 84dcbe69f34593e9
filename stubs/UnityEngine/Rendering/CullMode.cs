// Stand-in for Unity's UnityEngine.Rendering.CullMode: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum CullMode
	{
		Back, Front, Off
	}
}
