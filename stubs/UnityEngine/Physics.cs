// Stand-in for Unity's UnityEngine.Physics: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { throw new System.NotImplementedException(); }
	}
}
