// Stand-in for Unity's UnityEngine.Coroutine.
namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
	}
}
