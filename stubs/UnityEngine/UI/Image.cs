// Stand-in for Unity's UnityEngine.UI.Image: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Image : UI.MaskableGraphic
	{
	}
}
