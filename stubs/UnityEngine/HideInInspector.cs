// Stand-in for Unity's UnityEngine.HideInInspector: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class HideInInspector : System.Attribute
	{
		public HideInInspector() { }
	}
}
