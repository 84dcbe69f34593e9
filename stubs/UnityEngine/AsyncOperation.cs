// Stand-in for Unity's UnityEngine.AsyncOperation: a load that is done the frame after it was asked for.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal int mDoneFrame = Time.frameCount + 1;

		// すぐ終わったことにする
		internal void SetDone() { mDoneFrame = Time.frameCount; }

		public bool allowSceneActivation { get; set; } = true;
		public virtual bool isDone { get { return Time.frameCount >= mDoneFrame; } }
		public virtual float progress { get { return isDone ? 1f : 0f; } }
	}
}
