// Stand-in for Unity's UnityEngine.AudioClip: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public bool UnloadAudioData() { throw new System.NotImplementedException(); }
		public float length { get; }
	}
}
