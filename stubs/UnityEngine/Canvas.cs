// Stand-in for Unity's UnityEngine.Canvas: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}
}
