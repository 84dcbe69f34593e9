// Stand-in for Unity's UnityEngine.ContactPoint: where two colliders touch.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; private set; }

		internal ContactPoint(Vector3 p) : this() { point = p; }
	}
}
