// Stand-in for Unity's UnityEngine.Mathf: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Mathf
	{
		public static float Abs(float f) { throw new System.NotImplementedException(); }
		public static float Clamp(float value, float min, float max) { throw new System.NotImplementedException(); }
		public static int FloorToInt(float f) { throw new System.NotImplementedException(); }
		public static float Max(float a, float b) { throw new System.NotImplementedException(); }
	}
}
