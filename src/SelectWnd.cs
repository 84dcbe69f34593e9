using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectWnd : UIInputTree
{
	public int SelectIndex;
	public void ChangeLanguage() { }
	public void Create(MenuSceneMgr mgr) { }
	public void CreateList(List<SelectEntity> list) { }
	public void Show(Action close, string title) { }
}
