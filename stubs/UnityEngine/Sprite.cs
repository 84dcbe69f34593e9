// Stand-in for Unity's UnityEngine.Sprite: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { throw new System.NotImplementedException(); }
	}
}
