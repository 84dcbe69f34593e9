// Stand-in for Unity's UnityEngine.UI.UIBehaviour.
namespace UnityEngine.UI
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
