using System;
using UnityEngine;

//============================================================
// 押す・クリック・ドラッグを通知するボタン
//============================================================
public class UI_Button : MonoBehaviour
{
	public int BtnNo;
	public Action<int> ClickEvent;
	/// <summary>
	/// Gets the whole movement of one drag when it ends.
	/// </summary>
	public Action<int, Vector2> DragEvent;
	/// <summary>
	/// Runs as soon as the button is pressed.
	/// </summary>
	public Action PressCallBack;

	private Vector2 DragDelta = Vector2.zero;

	//NGUI: 押した/離した
	void OnPress(bool is_press)
	{
		if (is_press == false)
		{
			return;
		}
		DragDelta = Vector2.zero;
		if (PressCallBack != null)
		{
			PressCallBack();
		}
	}

	//NGUI: クリック (離した時にドラッグしていなければ)
	void OnClick()
	{
		if (ClickEvent != null)
		{
			ClickEvent(BtnNo);
		}
	}

	//NGUI: ドラッグ中
	void OnDrag(Vector2 delta)
	{
		DragDelta += delta;
	}

	//NGUI: ドラッグ終了
	void OnDragEnd()
	{
		if (DragEvent != null)
		{
			DragEvent(BtnNo, DragDelta);
		}
	}
}
