// Stand-in for Unity's UnityEngine.AssetBundleRequest: done as soon as it is made.
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		public Object[] allAssets { get; private set; }

		internal AssetBundleRequest(Object[] assets)
		{
			allAssets = assets;
			mDoneFrame = Time.frameCount;
		}
	}
}
