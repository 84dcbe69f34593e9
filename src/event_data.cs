using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class event_data
{
	public event_data() { }
	public int event_no;
	public int event_type;
	public float[] param;
	public int rail_no;
}
