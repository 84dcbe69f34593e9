// Stand-in for the Unity Standard Assets image effects base class (PostEffectsBase): draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
	}
}
