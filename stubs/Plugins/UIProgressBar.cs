// Stand-in for the NGUI UIProgressBar: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange;
	public float value { get; set; }
}
