// Stand-in for Unity's UnityEngine.Mesh: vertex, uv, colour, normal and triangle data. As in Unity the array getters return copies
// and an unset array reads as empty. RecalculateBounds/Normals compute from the data; nothing is uploaded or drawn.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		Vector3[] mNormals = new Vector3[0];
		Vector2[] mUv = new Vector2[0];
		Color[] mColors = new Color[0];
		int[] mTriangles = new int[0];
		// 自分を所有する MeshFilter (mesh の取得で複製を作るため)
		internal MeshFilter mOwner;

		public Mesh() { }

		internal Mesh(Mesh src)
		{
			name = src.name;
			mVertices = src.mVertices; mNormals = src.mNormals; mUv = src.mUv; mColors = src.mColors; mTriangles = src.mTriangles;
			bounds = src.bounds;
		}

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(mVertices); } set { mVertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(mNormals); } set { mNormals = Copy(value); } }
		public Vector2[] uv { get { return Copy(mUv); } set { mUv = Copy(value); } }
		public Color[] colors { get { return Copy(mColors); } set { mColors = Copy(value); } }
		public int[] triangles { get { return Copy(mTriangles); } set { mTriangles = Copy(value); } }
		public int vertexCount { get { return mVertices.Length; } }
		public int subMeshCount { get { return 1; } }
		public Bounds bounds { get; set; }

		/// <summary>
		/// The submesh argument is ignored and the one triangle list comes back; Unity returns that
		/// submesh's triangles and logs an error for an index out of range.
		/// </summary>
		public int[] GetTriangles(int submesh) { return triangles; }

		public void Clear()
		{
			mVertices = new Vector3[0]; mNormals = new Vector3[0]; mUv = new Vector2[0]; mColors = new Color[0]; mTriangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (mVertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(mVertices[0], Vector3.zero);
			foreach (Vector3 v in mVertices) b.Encapsulate(v);
			bounds = b;
		}

		// 面の法線を頂点ごとに足して正規化する
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[mVertices.Length];
			for (int i = 0; i + 2 < mTriangles.Length; i += 3)
			{
				int a = mTriangles[i], b = mTriangles[i + 1], c = mTriangles[i + 2];
				Vector3 f = Vector3.Cross(mVertices[b] - mVertices[a], mVertices[c] - mVertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			mNormals = n;
		}

		/// <summary>
		/// Empty here, so no tangents are computed, where Unity derives them from the vertices,
		/// normals and uv.
		/// </summary>
		public void RecalculateTangents() { }
	}
}
