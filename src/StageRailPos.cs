using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageRailPos
{
	public float p;
	public RailNo r;
}
