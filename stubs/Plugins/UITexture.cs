// Stand-in for NGUI's UITexture: a widget showing a texture through a UV rectangle.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}
