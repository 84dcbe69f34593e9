// Stand-in for Unity's UnityEngine.UI.RawImage: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class RawImage : UI.MaskableGraphic
	{
		public Texture texture { get; set; }
	}
}
