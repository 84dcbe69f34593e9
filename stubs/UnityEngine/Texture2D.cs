// Stand-in for Unity's UnityEngine.Texture2D: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}
}
