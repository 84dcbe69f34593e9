// Stand-in for Unity's UnityEngine.UI.Mask: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Mask : UI.UIBehaviour
	{
	}
}
