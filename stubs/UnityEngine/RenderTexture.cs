// Stand-in for Unity's UnityEngine.RenderTexture: a render target that holds its size and format; nothing is drawn into it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> sFree = new List<RenderTexture>();
		bool mCreated;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
			wrapMode = TextureWrapMode.Clamp;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public RenderBuffer colorBuffer { get { return new RenderBuffer { mTexture = this }; } }
		public RenderBuffer depthBuffer { get { return new RenderBuffer { mTexture = this }; } }

		// 今の描画先 (null は画面)
		public static RenderTexture active { get; set; }

		public bool Create()
		{
			mCreated = true;
			return true;
		}
		/// <summary>
		/// Unity's Release frees the texture's GPU memory; in this stub it only clears the flag
		/// that IsCreated reports.
		/// </summary>
		public void Release() { mCreated = false; }
		public bool IsCreated() { return mCreated; }

		// 返された一時テクスチャを同じ大きさ・形式の要求に使い回す
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			for (int i = 0; i < sFree.Count; i++)
			{
				RenderTexture t = sFree[i];
				if (t.width == width && t.height == height && t.depth == depthBuffer && t.format == format)
				{
					sFree.RemoveAt(i);
					return t;
				}
			}
			RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
			rt.Create();
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			// A returned texture stays in the free list until a matching GetTemporary takes it,
			// however long that is, whereas Unity destroys temporary textures left unused for a
			// few frames.
			if (!ReferenceEquals(temp, null) && !sFree.Contains(temp)) sFree.Add(temp);
		}
	}
}
