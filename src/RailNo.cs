using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailNo
{
	public int no;
	public int rail;
}
