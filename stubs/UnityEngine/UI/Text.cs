// Stand-in for Unity's UnityEngine.UI.Text: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : UI.MaskableGraphic
	{
		public float preferredWidth { get; }
		public string text { get; set; }
	}
}
