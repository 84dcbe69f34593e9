using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cpu_data
{
	public float max_len;
	public float max_speed;
	public float min_len;
	public float min_speed;
	public float p1;
	public int rail;
	public int run_type;
}
