// Stand-in for Unity's UnityEngine.Cubemap: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Cubemap : Texture
	{
		public Cubemap(int width, TextureFormat textureFormat, bool mipChain) { }
	}
}
