// Stand-in for Unity's UnityEngine.MeshCollider: tested as the box around its mesh's vertices
// (no mesh: an empty box that nothing hits, as a MeshCollider without a mesh in Unity).
using System;

namespace UnityEngine
{
	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override bool HasShape { get { return sharedMesh != null && sharedMesh.vertices != null && sharedMesh.vertices.Length > 0; } }

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = Vector3.zero;
			s = Vector3.zero;
			Vector3[] v = sharedMesh != null ? sharedMesh.vertices : null;
			if (v == null || v.Length == 0) return;
			Vector3 mn = v[0], mx = v[0];
			foreach (Vector3 p in v)
			{
				mn = new Vector3(Math.Min(mn.x, p.x), Math.Min(mn.y, p.y), Math.Min(mn.z, p.z));
				mx = new Vector3(Math.Max(mx.x, p.x), Math.Max(mx.y, p.y), Math.Max(mx.z, p.z));
			}
			c = (mn + mx) * 0.5f;
			s = mx - mn;
		}
	}
}
