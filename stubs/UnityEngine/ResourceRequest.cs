// Stand-in for Unity's UnityEngine.ResourceRequest: Resources.LoadAsync's answer, done next frame.
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object mAsset;

		public Object asset { get { return mAsset; } }
	}
}
