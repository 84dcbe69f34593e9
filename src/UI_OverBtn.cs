using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_OverBtn : MonoBehaviour
{
	public UI2DSprite BGSprite;
	public int BtnIndex;
	public UILabel BtnLabel;
	public Action HoverChkPressEvent;
	public Action<UI_OverBtn> HoverChkPressEventBtn;
	public UI2DSprite OverSprite;
	public Action<int, bool> PressEvent;
	public void Init() { }
	public void ScaleEnd() { }
	public void ScaleStart() { }
}
