// Stand-in for Unity's UnityEngine.Light: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public float intensity { get; set; }
	}
}
