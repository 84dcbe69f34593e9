// Stand-in for Unity's UnityEngine.Vector4: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector4
	{
		public Vector4(float x, float y, float z, float w) : this() { }
		public static implicit operator Vector4(Vector3 v) { throw new System.NotImplementedException(); }
		public float x;
		public float y;
		public static Vector4 zero { get; }
	}
}
