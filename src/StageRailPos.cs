using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 列車の開始位置: r の点から進行方向へ p
public class StageRailPos
{
	public RailNo r = new RailNo();
	public float p;
}
