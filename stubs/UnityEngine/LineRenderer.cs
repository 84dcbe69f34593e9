// Stand-in for Unity's UnityEngine.LineRenderer: holds the points (Unity's default two) of the line it would draw.
namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		readonly Vector3[] mPositions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
		public Vector3 GetPosition(int index) { return mPositions[index]; }
	}
}
