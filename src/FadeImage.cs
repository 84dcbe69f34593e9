using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeImage
{
	public string ab;
	public string res_name;
}
