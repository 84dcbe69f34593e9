// Stand-in for the game's modified Standard Assets image effect MotionBlur: Create and
// CustomOnRenderImage (LightCamera drives the effect by hand) draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : PostEffectsBase
	{
		public void Create()
		{
		}

		public void CustomOnRenderImage(RenderTexture source, RenderTexture destination)
		{
		}
	}
}
