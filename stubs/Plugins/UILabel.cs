// Stand-in for NGUI's UILabel: holds its text and font data, and prints its text to standard output at
// the end of a frame in which it changed or the label was shown, if the label is still shown then, so a
// run shows what a player sees.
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
			mIsPend = true;
		}
	}

	// Waits for the end of the frame, so a window that is shown and then given its text prints once.
	void OnEnable()
	{
		mIsPend = true;
	}

	void LateUpdate()
	{
		if (mIsPend && IsShown())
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
