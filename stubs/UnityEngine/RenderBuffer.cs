// Stand-in for Unity's UnityEngine.RenderBuffer: the colour or depth buffer of a RenderTexture.
namespace UnityEngine
{
	public struct RenderBuffer
	{
		internal RenderTexture mTexture;
	}
}
