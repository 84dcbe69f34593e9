// Stand-in for Unity's UnityEngine.CursorLockMode (Unity's values).
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0
	}
}
