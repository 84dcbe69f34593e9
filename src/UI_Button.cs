using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Button : MonoBehaviour
{
	public Action<int> ClickEvent;
	public Action<int, Vector2> DragEvent;
	public Action PressCallBack;
}
