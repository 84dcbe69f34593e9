using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_TabBtn : MonoBehaviour
{
	public UI_TabLine OverLine;
	public List<UI_OverBtn> TabBtnList;
	public void AddPos(Transform t) { }
	public void ChangeLanguage(Define.eSysMsgType type, int index) { }
}
