// Stand-in for Unity's UnityEngine.UI.Graphic: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public abstract class Graphic : UI.UIBehaviour
	{
		public Color color { get; set; }
		public RectTransform rectTransform { get; }
	}
}
