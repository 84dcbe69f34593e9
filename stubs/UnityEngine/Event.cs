// Stand-in for Unity's UnityEngine.Event: the GUI event being handled. There is no OnGUI here, so current stays null.
namespace UnityEngine
{
	public sealed class Event
	{
		public KeyCode keyCode { get; set; }
		public EventType type { get; set; }
		public static Event current { get; set; }
	}
}
