// Stand-in for Unity's UnityEngine.Graphics: draws nothing; Blit and SetRenderTarget only change the active render target.
namespace UnityEngine
{
	public class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { RenderTexture.active = dest; }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { RenderTexture.active = dest; }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { RenderTexture.active = dest; }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties, bool castShadows) { }
		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
	}
}
