// Stand-in for Unity's UnityEngine.SpaceAttribute: a gap above a field in the Inspector.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;

		public SpaceAttribute(float height) { this.height = height; }
	}
}
