// Stand-in for Unity's UnityEngine.Application. The host names the game folder (SetGameFolder); dataPath is
// <game folder>/<name>_Data, so the game's GetAppPath() is the game folder. Quit ends PlayerLoop.Run.
using System;
using System.IO;

namespace UnityEngine
{
	public class Application
	{
		static string sFolder = Directory.GetCurrentDirectory();
		static string sName = "Game";
		internal static bool sQuit;

		public static void SetGameFolder(string folder, string name = "Game")
		{
			sFolder = Path.GetFullPath(folder);
			sName = name;
		}

		public static string dataPath { get { return sFolder.Replace('\\', '/').TrimEnd('/') + "/" + sName + "_Data"; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { sQuit = true; }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }
	}
}
