// Stand-in for Unity's UnityEngine.Vector2: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public Vector2(float x, float y) : this() { }
		public static implicit operator Vector2(Vector3 v) { throw new System.NotImplementedException(); }
		public static implicit operator Vector3(Vector2 v) { throw new System.NotImplementedException(); }
		public float x;
		public float y;
		public static Vector2 operator -(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static Vector2 one { get; }
		public static Vector2 zero { get; }
	}
}
