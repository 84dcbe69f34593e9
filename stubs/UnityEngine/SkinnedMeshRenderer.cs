// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer: a Renderer that holds its bone transforms.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
	}
}
