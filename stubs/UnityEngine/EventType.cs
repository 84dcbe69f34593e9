// Stand-in for Unity's UnityEngine.EventType: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		KeyUp
	}
}
