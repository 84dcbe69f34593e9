// Stand-in for the Unity Standard Assets image effect MotionBlur: the members the game calls.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : PostEffectsBase
	{
		public void Create() { }
		public void CustomOnRenderImage(RenderTexture source, RenderTexture destination) { }
	}
}
