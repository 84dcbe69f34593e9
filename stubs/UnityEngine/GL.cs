// Stand-in for Unity's UnityEngine.GL: there is no render target to clear.
namespace UnityEngine
{
	public class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}
}
