// Stand-in for the NGUI UI2DSprite: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }
}
