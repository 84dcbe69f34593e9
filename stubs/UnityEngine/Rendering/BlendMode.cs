// Stand-in for Unity's UnityEngine.Rendering.BlendMode (Unity's values, as the shaders' blend properties take them).
namespace UnityEngine.Rendering
{
	public enum BlendMode
	{
		Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10
	}
}
