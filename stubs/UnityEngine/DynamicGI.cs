// Stand-in for Unity's UnityEngine.DynamicGI: there is no global illumination to update.
namespace UnityEngine
{
	public sealed class DynamicGI
	{
		public static void UpdateEnvironment() { }
	}
}
