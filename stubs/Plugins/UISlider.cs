// Stand-in for the NGUI UISlider: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : UIProgressBar
{
}
