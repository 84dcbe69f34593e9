// Stand-in for Unity's UnityEngine.WaitForSeconds: a coroutine waits this many seconds of scaled time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
}
