// Stand-in for Unity's UnityEngine.BoxCollider: a box of the given center and size in local space.
namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
		}
	}
}
