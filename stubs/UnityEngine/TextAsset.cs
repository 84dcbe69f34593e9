// Stand-in for Unity's UnityEngine.TextAsset: the text or bytes of a file from a bundle or Resources.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] mBytes;
		string mText;

		internal TextAsset(string asset_name, byte[] data)
		{
			name = asset_name;
			mBytes = data ?? new byte[0];
		}

		internal TextAsset(string asset_name, string text)
		{
			name = asset_name;
			mText = text ?? "";
			mBytes = Encoding.UTF8.GetBytes(mText);
		}

		public byte[] bytes { get { return mBytes; } }

		// UTF-8 (BOM は外す)
		public string text
		{
			get
			{
				if (mText == null)
				{
					using (StreamReader r = new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true)) mText = r.ReadToEnd();
				}
				return mText;
			}
		}
	}
}
