// Stand-in for Unity's UnityEngine.Input: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		public static float GetAxis(string axisName) { throw new System.NotImplementedException(); }
		public static bool GetKey(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyUp(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetMouseButton(int button) { throw new System.NotImplementedException(); }
		public static bool anyKey { get; }
		public static Vector2 mouseScrollDelta { get; }
	}
}
