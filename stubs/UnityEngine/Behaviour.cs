// Stand-in for Unity's UnityEngine.Behaviour: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled { get; set; }
		public bool isActiveAndEnabled { get; }
	}
}
