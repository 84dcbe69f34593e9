// Stand-in for the NGUI UIGrid: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public float cellWidth;
	public void Reposition() { }
}
