// Stand-in for Unity's UnityEngine.Rendering.DefaultReflectionMode (Unity's values).
namespace UnityEngine.Rendering
{
	public enum DefaultReflectionMode
	{
		Skybox = 0, Custom = 1
	}
}
