// Stand-in for Unity's UnityEngine.LineRenderer: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}
}
