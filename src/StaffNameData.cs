using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaffNameData
{
	public StaffNameData() { }
	public List<string> StrList;
}
