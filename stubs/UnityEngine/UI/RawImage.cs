// Stand-in for Unity's UnityEngine.UI.RawImage: the texture it would show.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}
}
