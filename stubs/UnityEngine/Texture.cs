// Stand-in for Unity's UnityEngine.Texture: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public FilterMode filterMode { get; set; }
		public int height { get; set; }
		public int width { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
}
