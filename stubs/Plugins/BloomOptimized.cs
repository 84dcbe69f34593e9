// Stand-in for the game's modified Standard Assets image effect BloomOptimized: holds its settings;
// Create and CustomOnRenderImage (LightCamera drives the effect by hand) draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : PostEffectsBase
	{
		public float threshold = 0.25f;
		public float intensity = 0.75f;
		public float blurSize = 1.0f;

		public void Create()
		{
		}

		public void CustomOnRenderImage(RenderTexture source, RenderTexture destination)
		{
		}
	}
}
