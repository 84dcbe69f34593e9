// Stand-in for the Unity Standard Assets image effect DepthOfField: the members the game calls.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : PostEffectsBase
	{
	}
}
