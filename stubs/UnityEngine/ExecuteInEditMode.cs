// Stand-in for Unity's UnityEngine.ExecuteInEditMode: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : System.Attribute
	{
		public ExecuteInEditMode() { }
	}
}
