// Stand-in for the Unity Standard Assets image effects base class.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
	}
}
