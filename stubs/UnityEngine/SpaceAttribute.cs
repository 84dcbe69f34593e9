// Stand-in for Unity's UnityEngine.SpaceAttribute: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float height) { }
	}
}
