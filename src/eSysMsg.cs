using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum eSysMsg
{
	Select02
}
