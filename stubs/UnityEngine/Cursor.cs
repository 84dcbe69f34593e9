// Stand-in for Unity's UnityEngine.Cursor: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; }
	}
}
