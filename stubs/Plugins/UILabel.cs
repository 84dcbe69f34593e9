// Stand-in for NGUI's UILabel: holds its text and font data, and prints its text to standard output
// when it changes while the label is shown, or at the end of the frame in which a label with text is
// shown (unless its text was printed since), so a run shows what a player sees.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";
	[System.NonSerialized] bool mIsPend = false;
	public int fontSize { get; set; } = 16;
	public int spacingX { get; set; }
	public int spacingY { get; set; }

	public string text
	{
		get { return mText; }
		set
		{
			// NGUI keeps "" for null
			if (value == null)
			{
				value = "";
			}
			if (mText == value)
			{
				return;
			}
			mText = value;
			if (IsShown())
			{
				mIsPend = false;
				Print();
			}
		}
	}

	// Waits for the end of the frame, so a window that is shown and then given its text prints once.
	void OnEnable()
	{
		mIsPend = true;
	}

	void LateUpdate()
	{
		if (mIsPend)
		{
			mIsPend = false;
			Print();
		}
	}

	bool IsShown()
	{
		return enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	// One line each: line breaks are written as \n.
	void Print()
	{
		if (string.IsNullOrEmpty(mText))
		{
			return;
		}
		System.Console.WriteLine("[UILabel " + gameObject.name + "] " + mText.Replace("\r", "").Replace("\n", "\\n"));
	}
}
