// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode (Unity's values).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		On = 1
	}
}
