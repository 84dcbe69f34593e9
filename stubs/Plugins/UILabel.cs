// Stand-in for the NGUI UILabel: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public int fontSize { get; set; }
	public int spacingX { get; set; }
	public int spacingY { get; set; }
	public string text { get; set; }
}
