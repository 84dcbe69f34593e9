// Stand-in for Unity's UnityEngine.SerializeField: a private field that is saved with the object (Instantiate copies it).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
