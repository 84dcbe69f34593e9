// Stand-in for the NGUI EventDelegate: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	public static EventDelegate Add(List<EventDelegate> list, EventDelegate.Callback callback) { throw new System.NotImplementedException(); }
}
