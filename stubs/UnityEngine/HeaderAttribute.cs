// Stand-in for Unity's UnityEngine.HeaderAttribute: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}
}
