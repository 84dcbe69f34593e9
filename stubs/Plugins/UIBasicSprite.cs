// Stand-in for the NGUI UIBasicSprite: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public float fillAmount { get; set; }
}
