// Stand-in for Unity's UnityEngine.SpriteDrawMode (Unity's values).
namespace UnityEngine
{
	public enum SpriteDrawMode
	{
		Simple = 0, Sliced = 1
	}
}
