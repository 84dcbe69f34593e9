// Stand-in for Unity's UnityEngine.MaterialPropertyBlock: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MaterialPropertyBlock
	{
		public MaterialPropertyBlock() { }
		public void SetColor(int nameID, Color value) { }
		public void SetFloat(int nameID, float value) { }
		public void SetTexture(int nameID, Texture value) { }
	}
}
