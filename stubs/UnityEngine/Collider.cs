// Stand-in for Unity's UnityEngine.Collider: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 ClosestPointOnBounds(Vector3 position) { throw new System.NotImplementedException(); }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { throw new System.NotImplementedException(); }
		public Bounds bounds { get; }
		public bool enabled { get; set; }
	}
}
