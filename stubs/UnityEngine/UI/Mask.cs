// Stand-in for Unity's UnityEngine.UI.Mask: the game only names the type.
namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
	}
}
