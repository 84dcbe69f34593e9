// Stand-in for Unity's UnityEngine.ImageConversion: LoadImage takes the size from a PNG (IHDR) or JPEG (SOF) header and leaves
// the texture blank; EncodeToPNG writes a real PNG (8-bit RGB or RGBA, zlib via DeflateStream) of the texture's pixels.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class ImageConversion
	{
		static readonly byte[] sPngSig = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] sCrcTable;

		public static bool LoadImage(this Texture2D tex, byte[] data)
		{
			int w, h;
			if (data == null || !(ReadPngSize(data, out w, out h) || ReadJpegSize(data, out w, out h))) return false;
			tex.Reinitialize(w, h);
			return true;
		}

		static int Be32(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

		static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 24) return false;
			for (int i = 0; i < 8; i++) if (d[i] != sPngSig[i]) return false;
			if (Encoding.ASCII.GetString(d, 12, 4) != "IHDR") return false;
			w = Be32(d, 16);
			h = Be32(d, 20);
			return w > 0 && h > 0;
		}

		// JPEG: SOF0..SOF15 (DHT=C4, JPG=C8, DAC=CC を除く) の高さ・幅
		static bool ReadJpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			int i = 2;
			while (i + 9 < d.Length)
			{
				if (d[i] != 0xFF) return false;
				byte m = d[i + 1];
				if (m == 0xFF) { i++; continue; }
				int len = (d[i + 2] << 8) | d[i + 3];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					h = (d[i + 5] << 8) | d[i + 6];
					w = (d[i + 7] << 8) | d[i + 8];
					return w > 0 && h > 0;
				}
				if (m == 0xD9 || m == 0xDA) return false;
				i += 2 + len;
			}
			return false;
		}

		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			int w = tex.width, h = tex.height;
			bool alpha = tex.format != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			byte[] src = tex.pixels;
			// 各行の先頭にフィルタ 0、PNG は上の行から (Unity の行 0 は下)
			byte[] raw = new byte[(w * bpp + 1) * h];
			int o = 0;
			for (int y = h - 1; y >= 0; y--)
			{
				raw[o++] = 0;
				for (int x = 0; x < w; x++)
				{
					int s = (y * w + x) * 4;
					raw[o++] = src[s]; raw[o++] = src[s + 1]; raw[o++] = src[s + 2];
					if (alpha) raw[o++] = src[s + 3];
				}
			}
			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x9C);
			using (DeflateStream ds = new DeflateStream(z, CompressionMode.Compress, true)) ds.Write(raw, 0, raw.Length);
			WriteBe32(z, Adler32(raw));

			MemoryStream png = new MemoryStream();
			png.Write(sPngSig, 0, 8);
			MemoryStream ihdr = new MemoryStream();
			WriteBe32(ihdr, (uint)w); WriteBe32(ihdr, (uint)h);
			ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
			WriteChunk(png, "IHDR", ihdr.ToArray());
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBe32(Stream s, uint v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			WriteBe32(s, (uint)data.Length);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			WriteBe32(s, Crc32(Crc32(0xFFFFFFFFu, t), data) ^ 0xFFFFFFFFu);
		}

		static uint Crc32(uint c, byte[] d)
		{
			if (sCrcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint k = n;
					for (int b = 0; b < 8; b++) k = (k & 1) != 0 ? 0xEDB88320u ^ (k >> 1) : k >> 1;
					t[n] = k;
				}
				sCrcTable = t;
			}
			foreach (byte b in d) c = sCrcTable[(c ^ b) & 0xFF] ^ (c >> 8);
			return c;
		}

		static uint Adler32(byte[] d)
		{
			uint a = 1, b = 0;
			foreach (byte v in d)
			{
				a = (a + v) % 65521;
				b = (b + a) % 65521;
			}
			return (b << 16) | a;
		}
	}
}
