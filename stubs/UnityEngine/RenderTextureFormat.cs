// Stand-in for Unity's UnityEngine.RenderTextureFormat (Unity's values).
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0, Depth = 1
	}
}
