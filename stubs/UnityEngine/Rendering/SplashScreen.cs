// Stand-in for Unity's UnityEngine.Rendering.SplashScreen: there is no engine splash screen, so it is always finished.
namespace UnityEngine.Rendering
{
	public class SplashScreen
	{
		public static bool isFinished { get { return true; } }
	}
}
