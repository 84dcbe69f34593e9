using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//staff_name2 の1行 (0:役職 1:名前)
public class StaffNameData
{
	public List<string> StrList = new List<string>();

	public StaffNameData() { }
}
