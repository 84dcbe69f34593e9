// Stand-in for Unity's UnityEngine.HideFlags (Unity's values; they only label objects here).
namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61
	}
}
