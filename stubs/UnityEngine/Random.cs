// Stand-in for Unity's UnityEngine.Random: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Random
	{
		public static void InitState(int seed) { }
		public static float Range(float min, float max) { throw new System.NotImplementedException(); }
		public static int Range(int min, int max) { throw new System.NotImplementedException(); }
	}
}
