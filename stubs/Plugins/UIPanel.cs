// Stand-in for NGUI's UIPanel: holds the alpha, depth and sorting order of a group of widgets.
using UnityEngine;

public class UIPanel : UIRect
{
	public override float alpha { get; set; } = 1f;
	public int depth { get; set; }
	public int sortingOrder { get; set; }
}
