// Stand-in for Unity's UnityEngine.UI.Text: holds its string and prints it when it changes while shown, as a player would see it.
// preferredWidth is estimated at the default font size 14: half an em for single-byte characters, a full em for the others.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		const int cFontSize = 14;
		string mText = "";

		public string text
		{
			get { return mText; }
			set
			{
				string v = value ?? "";
				if (v == mText) return;
				mText = v;
				// UILabel と同じ形で 1 行に
				if (isActiveAndEnabled && v.Length > 0) System.Console.WriteLine("[Text " + gameObject.name + "] " + v.Replace("\r", "").Replace("\n", "\\n"));
			}
		}

		public float preferredWidth
		{
			get
			{
				float w = 0f;
				foreach (char c in mText) w += c < 0x100 ? cFontSize * 0.5f : cFontSize;
				return w;
			}
		}
	}
}
