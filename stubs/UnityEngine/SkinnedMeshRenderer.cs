// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; }
	}
}
