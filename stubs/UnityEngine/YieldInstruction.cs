// Stand-in for Unity's UnityEngine.YieldInstruction: the base of the values a coroutine yields to wait.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
