// Stand-in for Unity's UnityEngine.YieldInstruction.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
