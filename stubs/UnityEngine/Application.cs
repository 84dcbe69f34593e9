// Stand-in for Unity's UnityEngine.Application: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Application
	{
		public static void OpenURL(string url) { }
		public static void Quit() { }
		public static string dataPath { get; }
		public static bool isPlaying { get; }
		public static int targetFrameRate { get; set; }
	}
}
