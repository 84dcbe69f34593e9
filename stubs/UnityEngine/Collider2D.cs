// Stand-in for Unity's UnityEngine.Collider2D: data only (enabled), no 2D physics.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}
}
