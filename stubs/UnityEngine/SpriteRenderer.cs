// Stand-in for Unity's UnityEngine.SpriteRenderer: the sprite, tint and draw mode it would draw with.
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public SpriteDrawMode drawMode { get; set; }
	}
}
