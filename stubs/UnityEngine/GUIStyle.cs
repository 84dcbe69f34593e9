// Stand-in for Unity's UnityEngine.GUIStyle (editor labels): the game only creates one.
namespace UnityEngine
{
	public sealed class GUIStyle
	{
	}
}
