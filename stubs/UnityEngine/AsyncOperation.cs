// Stand-in for Unity's UnityEngine.AsyncOperation: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation { get; set; }
		public bool isDone { get; }
		public float progress { get; }
	}
}
