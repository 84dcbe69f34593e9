// Stand-in for the Standard Assets image effect DepthOfField; the game only names it (LightCamera.DoF).
namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : PostEffectsBase
	{
	}
}
