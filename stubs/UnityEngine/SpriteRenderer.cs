// Stand-in for Unity's UnityEngine.SpriteRenderer: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; }
		public SpriteDrawMode drawMode { get; set; }
		public Sprite sprite { get; set; }
	}
}
