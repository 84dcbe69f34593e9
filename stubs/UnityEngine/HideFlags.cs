// Stand-in for Unity's UnityEngine.HideFlags: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags
	{
		HideAndDontSave, None
	}
}
