// Stand-in for NGUI's UIWidget: a drawable rectangle that holds its data (colour, alpha, size, depth, pivot, texture).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight,
	}

	Color mColor = Color.white;
	// NGUI keeps alpha in the colour
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Color color { get { return mColor; } set { mColor = value; } }
	public int depth { get; set; }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public Pivot pivot { get; set; } = Pivot.Center;
	public virtual Texture mainTexture { get; set; }
	public virtual Material material { get; set; }
	public virtual Shader shader { get; set; }

	// Takes the texture's size in pixels, as NGUI does.
	public virtual void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null && tex.width > 0 && tex.height > 0)
		{
			width = tex.width;
			height = tex.height;
		}
	}
}
