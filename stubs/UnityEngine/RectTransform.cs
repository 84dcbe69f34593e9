// Stand-in for Unity's UnityEngine.RectTransform: a Transform with a rectangle (100 x 100 as Unity makes one).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		internal Rect mRect = new Rect(-50f, -50f, 100f, 100f);

		internal RectTransform() { }

		public Rect rect { get { return mRect; } }
	}
}
