// Stand-in for the NGUI UIWidget: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
	public override float alpha { get; set; }
	public Color color { get; set; }
	public int depth { get; set; }
	public int height { get; set; }
	public virtual Texture mainTexture { get; set; }
	public virtual Material material { get; set; }
	public UIWidget.Pivot pivot { get; set; }
	public virtual Shader shader { get; set; }
	public int width { get; set; }
	public virtual void MakePixelPerfect() { }
	public enum Pivot
	{
		Center, TopLeft
	}
}
