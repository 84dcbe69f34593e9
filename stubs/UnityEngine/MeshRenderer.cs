// Stand-in for Unity's UnityEngine.MeshRenderer: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
