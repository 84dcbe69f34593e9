// Stand-in for Unity's UnityEngine.WWW: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, System.IDisposable
	{
		public void Dispose() { }
		public override bool keepWaiting { get { return false; } }
		public WWW(string url) { }
		public byte[] bytes { get; }
		public string error { get; }
		public bool isDone { get; }
		public float progress { get; }
		public string text { get; }
	}
}
