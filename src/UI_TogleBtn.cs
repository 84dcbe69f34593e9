using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_TogleBtn : MonoBehaviour
{
	public Action HoverChkPressEvent;
	public string OffStr;
	public string OnStr;
	public bool ToggleFlg;
	public void ChangeLanguage() { }
	public void Set(bool flg, float t) { }
}
