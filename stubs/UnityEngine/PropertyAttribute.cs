// Stand-in for Unity's UnityEngine.PropertyAttribute: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class PropertyAttribute : System.Attribute
	{
	}
}
