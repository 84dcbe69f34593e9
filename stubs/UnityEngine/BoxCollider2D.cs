// Stand-in for Unity's UnityEngine.BoxCollider2D: data only (the NGUI stand-in does the UI input).
namespace UnityEngine
{
	public sealed class BoxCollider2D : Collider2D
	{
	}
}
