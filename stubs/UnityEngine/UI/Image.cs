// Stand-in for Unity's UnityEngine.UI.Image: the game only names the type.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
	}
}
