// Stand-in for Unity's UnityEngine.TrailRenderer: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		public void Clear() { }
		public bool emitting { get; set; }
	}
}
