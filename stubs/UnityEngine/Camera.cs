// Stand-in for Unity's UnityEngine.Camera: holds its settings and renders nothing. WorldToScreenPoint is a real perspective projection
// onto its target (targetTexture, else the screen). Camera.main is the first enabled live camera whose object is tagged MainCamera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		static readonly List<Camera> sAll = new List<Camera>();
		RenderBuffer mColorBuffer;
		RenderBuffer mDepthBuffer;

		public Camera() { sAll.Add(this); }

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }

		public static Camera main
		{
			get
			{
				sAll.RemoveAll(c => c == null);
				foreach (Camera c in sAll)
				{
					if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// 画面座標 (左下 0,0、ピクセル) と、z はカメラ前方向の距離
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float w = pixelWidth, h = pixelHeight;
			float nx = p.x / (p.z * t * (w / h)), ny = p.y / (p.z * t);
			return new Vector3((nx + 1f) * 0.5f * w, (ny + 1f) * 0.5f * h, p.z);
		}

		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
		{
			mColorBuffer = colorBuffer;
			mDepthBuffer = depthBuffer;
		}

		public bool RenderToCubemap(Cubemap cubemap, int faceMask) { return true; }
	}
}
