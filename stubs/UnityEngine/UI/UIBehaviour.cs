// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour, the base of the uGUI components.
namespace UnityEngine.UI
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
