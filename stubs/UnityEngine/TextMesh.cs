// Stand-in for Unity's UnityEngine.TextMesh: the game only names the type.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
	}
}
