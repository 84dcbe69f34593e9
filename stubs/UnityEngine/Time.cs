// Stand-in for Unity's UnityEngine.Time: every frame is 1/60 s, so a run repeats itself (no wall clock).
namespace UnityEngine
{
	public class Time
	{
		internal const float kFrame = 1f / 60f;
		static double sTime;
		static float sDelta = kFrame;	// フレームの始めの timeScale で決まる (途中で変えても次のフレームから)

		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return sDelta; } }
		public static float unscaledDeltaTime { get { return kFrame; } }
		public static float time { get { return (float)sTime; } }
		public static float unscaledTime { get { return (float)(frameCount / 60.0); } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }

		// PlayerLoop.Step の始めに
		internal static void NextFrame()
		{
			frameCount++;
			sDelta = kFrame * timeScale;
			sTime += kFrame * (double)timeScale;
		}
		internal static void Reset()
		{
			frameCount = 0;
			timeScale = 1f;
			sTime = 0;
			sDelta = kFrame;
		}
	}
}
