// Stand-in for Unity's UnityEngine.Ray: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 direction { get; set; }
		public Vector3 origin { get; set; }
	}
}
