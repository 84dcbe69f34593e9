// Stand-in for Unity's UnityEngine.DynamicGI: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class DynamicGI
	{
		public static void UpdateEnvironment() { }
	}
}
