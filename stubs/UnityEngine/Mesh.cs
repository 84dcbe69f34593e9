// Stand-in for Unity's UnityEngine.Mesh: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Mesh() { }
		public int[] GetTriangles(int submesh) { throw new System.NotImplementedException(); }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void RecalculateTangents() { }
		public Color[] colors { get; set; }
		public int subMeshCount { get; set; }
		public int[] triangles { get; set; }
		public Vector2[] uv { get; set; }
		public int vertexCount { get; }
		public Vector3[] vertices { get; set; }
	}
}
