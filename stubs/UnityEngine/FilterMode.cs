// Stand-in for Unity's UnityEngine.FilterMode: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode
	{
		Bilinear, Point, Trilinear
	}
}
