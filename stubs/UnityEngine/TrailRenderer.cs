// Stand-in for Unity's UnityEngine.TrailRenderer: whether it emits; it keeps no trail points.
namespace UnityEngine
{
	public sealed class TrailRenderer : Renderer
	{
		public bool emitting { get; set; } = true;
		public void Clear() { }
	}
}
