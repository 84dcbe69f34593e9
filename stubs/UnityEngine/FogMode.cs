// Stand-in for Unity's UnityEngine.FogMode (Unity's values).
namespace UnityEngine
{
	public enum FogMode
	{
		ExponentialSquared = 3
	}
}
