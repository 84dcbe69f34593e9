using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_TabLine : MonoBehaviour
{
	public UIWidget BaseLine;
	public void ToPos(int index, float t) { }
}
