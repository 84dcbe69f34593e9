using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectEntity
{
	public SelectEntity() { }
	public string Label;
	public List<int> Param;
}
