using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailChk
{
	public class _RailChk
	{
		public RailLine chkrailline;
		public float length;
	}
}
