using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IconRot : MonoBehaviour
{
	public MeshRenderer[] Img;
	public int Index;
	public int Line;
	public int LineIndex;
	public Transform ScaleTree;
	public void CanselScale() { }
	public void DisableCur() { }
	public void EnterScale() { }
	public void Hide() { }
	public void HideNow() { }
	public void InitFlg() { }
	public bool IsChk(int np) { throw new System.NotImplementedException(); }
	public void Select(int np, bool flg) { }
	public void SetUp() { }
	public void Show() { }
}
