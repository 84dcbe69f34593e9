// Stand-in for Unity's UnityEngine.Cursor: the cursor settings, kept as data.
namespace UnityEngine
{
	public class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}
}
