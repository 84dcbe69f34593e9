// Stand-in for Unity's UnityEngine.Camera: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool RenderToCubemap(Cubemap cubemap, int faceMask) { throw new System.NotImplementedException(); }
		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }
		public Vector3 WorldToScreenPoint(Vector3 position) { throw new System.NotImplementedException(); }
		public int cullingMask { get; set; }
		public float depth { get; set; }
		public float farClipPlane { get; set; }
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public RenderTexture targetTexture { get; set; }
		public static Camera main { get; }
	}
}
