// Stand-in for Unity's UnityEngine.Texture2D: a blank image of the size asked for. Its pixels (RGBA, row 0 at the bottom as in
// Unity) are all 0 until ReadPixels copies the screen, which draws nothing and so reads as opaque black.
namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		byte[] mPixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
		}

		public TextureFormat format { get; private set; }

		// 画素は必要になってから確保する (RGBA 各 1 byte)
		internal byte[] pixels
		{
			get
			{
				int n = width * height * 4;
				if (mPixels == null || mPixels.Length != n) mPixels = new byte[n];
				return mPixels;
			}
		}

		// LoadImage: 読んだ画像の大きさになり、中身は空に戻る
		internal void Reinitialize(int w, int h)
		{
			width = w;
			height = h;
			mPixels = null;
		}

		public void Apply() { }

		// 描画しないので、画面からは不透明の黒が読める
		public void ReadPixels(Rect source, int destX, int destY)
		{
			byte[] p = pixels;
			int w = (int)source.width, h = (int)source.height;
			for (int y = System.Math.Max(0, destY); y < System.Math.Min(height, destY + h); y++)
			{
				for (int x = System.Math.Max(0, destX); x < System.Math.Min(width, destX + w); x++)
				{
					int i = (y * width + x) * 4;
					p[i] = p[i + 1] = p[i + 2] = 0;
					p[i + 3] = 255;
				}
			}
		}
	}
}
