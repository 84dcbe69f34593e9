// Stand-in for Unity's UnityEngine.Projector: holds the material it would project.
namespace UnityEngine
{
	public sealed class Projector : Behaviour
	{
		public Material material { get; set; }
	}
}
