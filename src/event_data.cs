using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ表の Event:/Rain:/Dosan: の1行。
/// event_no は台本の番号、rail_no はトリガーを置く Rail の番号（負なら置かない）、param は種類ごとの値。
/// </summary>
public class event_data
{
	public int event_type;
	public int event_no;
	public int rail_no = -1;
	public float[] param = new float[0];

	public event_data() { }
}
