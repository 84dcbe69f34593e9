using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaffName : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel StaffLabel;
	public int GetWidth() { throw new System.NotImplementedException(); }
	public void Hide(float t, float x) { }
	public void Move(float x, float t) { }
	public void Set(string staff, string name) { }
	public void Show(float a, float b, float t) { }
	public void Show(float t, float x) { }
}
