// Stand-in for Unity's UnityEngine.Collision: the other side of a contact that Physics reports.
namespace UnityEngine
{
	public class Collision
	{
		readonly Collider mOther;

		public GameObject gameObject { get { return mOther.gameObject; } }
		public ContactPoint[] contacts { get; private set; }

		internal Collision(Collider other, ContactPoint[] points)
		{
			mOther = other;
			contacts = points;
		}
	}
}
