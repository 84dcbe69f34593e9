// Stand-in for Unity's UnityEngine.EventType (Unity's values).
namespace UnityEngine
{
	public enum EventType
	{
		KeyDown = 4,
		KeyUp = 5
	}
}
