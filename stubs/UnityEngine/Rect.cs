// Stand-in for Unity's UnityEngine.Rect: a 2D rectangle (x, y = its minimum corner).
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		float mX, mY, mW, mH;

		public Rect(float x, float y, float width, float height)
		{
			mX = x; mY = y; mW = width; mH = height;
		}

		public float x { get { return mX; } set { mX = value; } }
		public float y { get { return mY; } set { mY = value; } }
		public float width { get { return mW; } set { mW = value; } }
		public float height { get { return mH; } set { mH = value; } }
		public float xMin { get { return mX; } }
		public float yMin { get { return mY; } }
		public float xMax { get { return mX + mW; } }
		public float yMax { get { return mY + mH; } }
		public Vector2 position { get { return new Vector2(mX, mY); } }
		public Vector2 size { get { return new Vector2(mW, mH); } }
		public Vector2 center { get { return new Vector2(mX + mW / 2f, mY + mH / 2f); } }

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mW, mH); }
	}
}
