using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Rail 番号と線路内番号 (BoneNo)
public class RailNo
{
	public int rail;
	public int no;
}
