// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		On
	}
}
