// Stand-in for Unity's UnityEngine.Gizmos: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static Color color { get; set; }
	}
}
