// Stand-in for Unity's UnityEngine.Projector: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
	}
}
