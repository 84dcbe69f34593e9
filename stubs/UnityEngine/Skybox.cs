// Stand-in for Unity's UnityEngine.Skybox: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Skybox : Behaviour
	{
		public Material material { get; set; }
	}
}
