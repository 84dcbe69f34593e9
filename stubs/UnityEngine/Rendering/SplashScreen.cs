// Stand-in for Unity's UnityEngine.Rendering.SplashScreen: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public class SplashScreen
	{
		public static bool isFinished { get; }
	}
}
