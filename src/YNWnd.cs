/*
 * Yes/no dialog built on UIInputTree. Show activates the window, sets the message and stores
 * callbacks on the buttons, and Hide deactivates it. OtherBtn is optional everywhere it is used. A
 * return press acts like pressing No when the window is in start mode with no child.
 */
using UnityEngine;
using System;

//============================================================
// Yes or Noメニュー
//============================================================
public class YNWnd : UIInputTree
{
	public UILabel 		WndLabel = null;
	public UI_OverBtn 	YesBtn = null;
	public UI_OverBtn 	NoBtn = null;
	public UI_OverBtn 	OtherBtn = null;

	public void SetWndFormat( int mode )
	{
		// Mode 0 gives a large multi-line label placed higher up the button row, while any other
		// value gives a compact single-line layout.
		switch( mode )
		{
			case 0:
			{
				cGameMgr.Instance.SetLocalPosY( WndLabel.transform, 50 );
				cGameMgr.Instance.SetLocalPosY( YesBtn.transform, -220 );
				WndLabel.width = 1080;
				WndLabel.height = 440;
				WndLabel.fontSize = 32;
				WndLabel.spacingX = 0;
			}
			break;
			default:
			{
				cGameMgr.Instance.SetLocalPosY( WndLabel.transform, 120 );
				cGameMgr.Instance.SetLocalPosY( YesBtn.transform, -190 );
				WndLabel.width = 500;
				WndLabel.height = 40;
				WndLabel.fontSize = 40;
				WndLabel.spacingX = -5;
			}
			break;
		}
	}

	/// <summary>
	/// Omitting other_str sets OtherBtn's label text to null.
	/// </summary>
	public void ChangeBtnText( string y_str, string n_str, string other_str = null )
	{
		YesBtn.BtnLabel.text = y_str;
		NoBtn.BtnLabel.text = n_str;
		if( OtherBtn != null )
		{
			OtherBtn.BtnLabel.text = other_str;
		}
	}

	public void Show( string msg, Action yes_cb, Action no_cb, Action other_cb = null )
	{
		cGameMgr.Instance.PlayUIOpen();
		gameObject.SetActive( true );
		WndLabel.text = msg;
		YesBtn.HoverChkPressEvent = yes_cb;
		NoBtn.HoverChkPressEvent = no_cb;
		if( OtherBtn != null )
		{
			OtherBtn.HoverChkPressEvent = other_cb;
		}
	}

	/// <summary>
	/// A child dialog takes the return first. An inactive window reports false, and an active one
	/// reports true whether or not a No callback exists.
	/// </summary>
	public override bool OnReturn()
	{
		if( ChildTree != null )
		{
			return ChildTree.OnReturn();		
		}
		if( IsActiveMode() == false )
		{
			return false;
		}
		if( NoBtn.HoverChkPressEvent != null )
		{
			NoBtn.HoverChkPressEvent();
			return true;
		}
		return true;
	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}
}
