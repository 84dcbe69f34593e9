// Stand-in for Unity's UnityEngine.Screen: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Screen
	{
		public static void SetResolution(int width, int height, bool fullscreen) { }
		public static bool fullScreen { get; set; }
		public static int height { get; }
		public static Resolution[] resolutions { get; }
		public static int sleepTimeout { get; set; }
		public static int width { get; }
	}
}
