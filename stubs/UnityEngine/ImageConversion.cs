// Stand-in for Unity's UnityEngine.ImageConversion: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class ImageConversion
	{
		public static byte[] EncodeToPNG(this Texture2D tex) { throw new System.NotImplementedException(); }
		public static bool LoadImage(this Texture2D tex, byte[] data) { throw new System.NotImplementedException(); }
	}
}
