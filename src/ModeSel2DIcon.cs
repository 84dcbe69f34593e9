using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModeSel2DIcon : MonoBehaviour
{
	public UI2DSprite IconSprite;
	public UILabel Label;
}
