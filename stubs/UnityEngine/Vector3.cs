// Stand-in for Unity's UnityEngine.Vector3: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public Vector3(float x, float y) : this() { }
		public Vector3(float x, float y, float z) : this() { }
		public float x;
		public float y;
		public float z;
		public void Set(float newX, float newY, float newZ) { }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator /(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }
		public static Vector3 operator *(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a) { throw new System.NotImplementedException(); }
		public static float Distance(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw new System.NotImplementedException(); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 one { get; }
		public static Vector3 right { get; }
		public static Vector3 zero { get; }
	}
}
