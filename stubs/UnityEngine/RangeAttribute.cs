// Stand-in for Unity's UnityEngine.RangeAttribute: the slider range of a number field in the Inspector.
namespace UnityEngine
{
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
