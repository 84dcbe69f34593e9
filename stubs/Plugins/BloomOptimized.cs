// Stand-in for the Unity Standard Assets image effect BloomOptimized: the members the game calls.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : PostEffectsBase
	{
		public float blurSize;
		public float intensity;
		public float threshold;
		public void Create() { }
		public void CustomOnRenderImage(RenderTexture source, RenderTexture destination) { }
	}
}
