// Stand-in for Unity's UnityEngine.Screen: a 1920 x 1080 screen; SetResolution takes effect at the end of the frame, as in Unity,
// and prints the new mode, so that a run shows it.
namespace UnityEngine
{
	public sealed class Screen
	{
		static int sW = 1920, sH = 1080, sNewW = 1920, sNewH = 1080;
		static bool sFull = true, sNewFull = true;

		public static int width { get { return sW; } }
		public static int height { get { return sH; } }
		public static bool fullScreen { get { return sFull; } set { sNewFull = value; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution[] resolutions
		{
			get
			{
				return new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			sNewW = width; sNewH = height; sNewFull = fullscreen;
			System.Console.WriteLine("[Screen] " + width + "x" + height + (fullscreen ? " full screen" : " window"));
		}

		internal static void EndOfFrame() { sW = sNewW; sH = sNewH; sFull = sNewFull; }
		internal static void Reset()
		{
			sNewW = 1920; sNewH = 1080; sNewFull = true;
			EndOfFrame();
		}
	}
}
