// Stand-in for Unity's UnityEngine.Collision: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collision
	{
		public ContactPoint[] contacts { get; }
		public GameObject gameObject { get; }
	}
}
