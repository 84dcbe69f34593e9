using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージ表の Cpu: の1行。rail の Rail から先が区間で、そこに入ると CPU の走り方が run_type (Define.eCPU) になる。
/// 距離は線路の単位、速度は km/h。
/// </summary>
public class cpu_data
{
	public int rail;
	public int run_type;
	public float min_len;
	public float max_len;
	public float max_speed;
	public float min_speed;
	public float p1;
}
