using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingBar : MonoBehaviour
{
	public void Hide() { }
	public void HideSub() { }
	public void Set(float per, float t) { }
	public void SetLabel(string s) { }
	public void SetSub(float per, float t) { }
	public void SetSubLabel(string s) { }
}
