// Stand-in for Unity's UnityEngine.Resolution: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Resolution
	{
		public int height { get; set; }
		public int width { get; set; }
	}
}
