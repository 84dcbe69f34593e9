using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuModeSelect : UIInputTree
{
	public int ModeSelCur;
	public IEnumerator CreateIcon() { yield break; }
	public void PrevMode() { }
	public enum _MenuMode
	{
		eFreeRun, eMusium, eStory
	}
}
