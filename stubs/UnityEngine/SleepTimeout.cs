// Stand-in for Unity's UnityEngine.SleepTimeout: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
