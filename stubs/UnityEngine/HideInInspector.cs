// Stand-in for Unity's UnityEngine.HideInInspector: a field not shown in the Inspector (no blank object fills it).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
