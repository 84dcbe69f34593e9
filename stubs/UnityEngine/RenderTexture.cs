// Stand-in for Unity's UnityEngine.RenderTexture: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
		public bool Create() { throw new System.NotImplementedException(); }
		public void Release() { }
		public RenderBuffer colorBuffer { get; }
		public RenderBuffer depthBuffer { get; }
		public RenderTextureFormat format { get; set; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { throw new System.NotImplementedException(); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
}
