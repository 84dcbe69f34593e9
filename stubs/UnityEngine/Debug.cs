// Stand-in for Unity's UnityEngine.Debug: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { }
		public static void LogError(object message) { }
	}
}
