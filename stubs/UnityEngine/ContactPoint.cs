// Stand-in for Unity's UnityEngine.ContactPoint: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; }
	}
}
