// Stand-in for Unity's UnityEngine.Event: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Event
	{
		public KeyCode keyCode { get; set; }
		public EventType type { get; set; }
		public static Event current { get; set; }
	}
}
