// Stand-in for the NGUI UIPanel: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public override float alpha { get; set; }
	public int depth { get; set; }
	public int sortingOrder { get; set; }
}
