// Stand-in for Unity's UnityEngine.Cubemap: a blank cube texture of the size asked for.
namespace UnityEngine
{
	public sealed class Cubemap : Texture
	{
		public Cubemap(int width, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			height = width;
		}
	}
}
