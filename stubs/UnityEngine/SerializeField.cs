// Stand-in for Unity's UnityEngine.SerializeField: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SerializeField : System.Attribute
	{
		public SerializeField() { }
	}
}
