using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailPos
{
	public RailPos() { }
	public RailPos(RailLine r, float p) { }
	public float p;
	public RailLine r;
	public void Copy(RailPos src) { }
	public void UpdateNextRail() { }
}
