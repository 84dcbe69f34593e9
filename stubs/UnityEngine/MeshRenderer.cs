// Stand-in for Unity's UnityEngine.MeshRenderer: a Renderer for the mesh of the MeshFilter beside it.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
