// Stand-in for Unity's UnityEngine.AssetBundleCreateRequest: done as soon as it is made.
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; private set; }

		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			assetBundle = bundle;
			mDoneFrame = Time.frameCount;
		}
	}
}
