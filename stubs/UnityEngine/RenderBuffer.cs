// Stand-in for Unity's UnityEngine.RenderBuffer.
namespace UnityEngine
{
	public struct RenderBuffer
	{
	}
}
