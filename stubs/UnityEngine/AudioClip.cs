// Stand-in for Unity's UnityEngine.AudioClip: a silent clip that only has a name and a length.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// 長さの分からないクリップ (ヘッダが読めないファイル、空の代わり) の長さ(秒)
		internal const float DefaultLength = 60f;

		public float length { get; private set; }

		internal AudioClip(string clip_name, float len)
		{
			name = clip_name;
			// A length of zero or less, as from a header FromFile could not read, becomes
			// DefaultLength (60 seconds) here; a Unity clip reports the length of its samples.
			length = len > 0f ? len : DefaultLength;
		}

		// ファイルの中身から作る: WAV は fmt/data チャンク、OGG は最後のページの granule 位置と
		// Vorbis ヘッダの周波数で長さを出す。読めなければ DefaultLength。
		internal static AudioClip FromFile(string clip_name, byte[] data)
		{
			float len = 0f;
			try
			{
				if (data != null) len = IsTag(data, 0, "RIFF") ? WavLength(data) : IsTag(data, 0, "OggS") ? OggLength(data) : 0f;
			}
			catch (Exception) { len = 0f; }
			return new AudioClip(clip_name, len);
		}

		public bool UnloadAudioData() { return true; }

		static bool IsTag(byte[] d, int i, string tag)
		{
			if (i < 0 || i + tag.Length > d.Length) return false;
			for (int k = 0; k < tag.Length; k++) if (d[i + k] != tag[k]) return false;
			return true;
		}

		static float WavLength(byte[] d)
		{
			int byte_rate = 0;
			for (int i = 12; i + 8 <= d.Length; )
			{
				int size = BitConverter.ToInt32(d, i + 4);
				if (IsTag(d, i, "fmt ")) byte_rate = BitConverter.ToInt32(d, i + 16);
				else if (IsTag(d, i, "data")) return byte_rate > 0 ? (float)((uint)size / (double)byte_rate) : 0f;
				if (size < 0) break;
				i += 8 + size + (size & 1);
			}
			return 0f;
		}

		static float OggLength(byte[] d)
		{
			// 最初のパケット: "\x01vorbis" の後ろ 4+1 バイト目から周波数
			int rate = 0;
			for (int i = 0; i + 16 <= d.Length && i < 512; i++)
			{
				if (d[i] == 1 && IsTag(d, i + 1, "vorbis")) { rate = BitConverter.ToInt32(d, i + 12); break; }
			}
			if (rate <= 0) return 0f;
			for (int i = d.Length - 14; i >= 0; i--)
			{
				if (IsTag(d, i, "OggS")) return (float)(BitConverter.ToInt64(d, i + 6) / (double)rate);
			}
			return 0f;
		}
	}
}
