// Stand-in for Unity's UnityEngine.MeshFilter: sharedMesh is the asset; reading mesh gives this filter its own copy, as in Unity.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get
			{
				Mesh m = sharedMesh;
				if (ReferenceEquals(m, null))
				{
					m = new Mesh();
				}
				else if (!ReferenceEquals(m.mOwner, this))
				{
					m = new Mesh(m);
					m.name = sharedMesh.name + " Instance";
				}
				else
				{
					return m;
				}
				m.mOwner = this;
				sharedMesh = m;
				return m;
			}
			set { sharedMesh = value; }
		}
	}
}
