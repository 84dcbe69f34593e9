// Stand-in for Unity's UnityEngine.RectTransform: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Rect rect { get; }
	}
}
