// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 that runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;
	// As in NGUI, setting the value it already has runs nothing.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v)
			{
				return;
			}
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
