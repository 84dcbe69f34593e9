// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { throw new System.NotImplementedException(); }
	}
}
