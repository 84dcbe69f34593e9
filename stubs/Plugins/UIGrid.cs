// Stand-in for NGUI's UIGrid: Reposition lays the children out in cells of cellWidth x cellHeight.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal, Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	// 0 puts every child on one line
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	// Children keep their order and their z; inactive ones are skipped.
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf)
			{
				continue;
			}
			float z = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
			{
				t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			}
			else
			{
				t.localPosition = new Vector3(cellWidth * y, -cellHeight * x, z);
			}
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
