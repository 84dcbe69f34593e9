// Stand-in for Unity's UnityEngine.WaitForSeconds: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		public WaitForSeconds(float seconds) { }
	}
}
