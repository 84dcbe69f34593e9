// Stand-in for Unity's UnityEngine.Bounds: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public bool Contains(Vector3 point) { throw new System.NotImplementedException(); }
		public Vector3 center { get; set; }
		public Vector3 max { get; set; }
		public Vector3 min { get; set; }
		public Vector3 size { get; set; }
	}
}
