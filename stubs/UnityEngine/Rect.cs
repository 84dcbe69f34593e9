// Stand-in for Unity's UnityEngine.Rect: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) : this() { }
		public float height { get; set; }
		public float width { get; set; }
		public float x { get; set; }
		public float y { get; set; }
	}
}
