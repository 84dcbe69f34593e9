// Stand-in for Unity's UnityEngine.Time: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime { get; }
		public static int frameCount { get; }
		public static float realtimeSinceStartup { get; }
		public static float timeScale { get; set; }
		public static float unscaledDeltaTime { get; }
	}
}
