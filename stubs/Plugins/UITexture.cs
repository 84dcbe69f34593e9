// Stand-in for the NGUI UITexture: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Rect uvRect { get; set; }
}
