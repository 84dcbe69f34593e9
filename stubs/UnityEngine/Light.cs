// Stand-in for Unity's UnityEngine.Light: holds its intensity; lights nothing.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}
}
