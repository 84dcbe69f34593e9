// Stand-in for Unity's UnityEngine.CursorLockMode: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CursorLockMode
	{
		None
	}
}
