// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: scenes have no content here, so a load only
// takes a frame (the objects in the world stay).
namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { return new AsyncOperation(); }
	}
}
