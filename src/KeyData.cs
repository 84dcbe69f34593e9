/*
 * Holds joystick button bindings for one player. The field defaults match Set1P, and Set2P
 * switches every binding to joystick 2 with the same button numbers.
 */
using UnityEngine;
public class KeyData{
	public KeyCode	LDrift		= KeyCode.Joystick1Button4; // ドリフトL
	public KeyCode	RDrift		= KeyCode.Joystick1Button5; // ドリフトR
	public KeyCode	SpeedUp		= KeyCode.Joystick1Button0;  // アクセル
	public KeyCode	Breake		= KeyCode.Joystick1Button1;  // ブレーキ
	public KeyCode	EBreake		= KeyCode.Joystick1Button3;  // 非常
	public KeyCode	StartKey	= KeyCode.Joystick1Button6; // スタートキー

	public void Set1P(){
		LDrift		= KeyCode.Joystick1Button4;
		RDrift		= KeyCode.Joystick1Button5;
		SpeedUp		= KeyCode.Joystick1Button0;
		Breake		= KeyCode.Joystick1Button1;
		EBreake		= KeyCode.Joystick1Button3;
		StartKey	= KeyCode.Joystick1Button6;
	}
	public void Set2P(){
		LDrift		= KeyCode.Joystick2Button4;
		RDrift		= KeyCode.Joystick2Button5;
		SpeedUp		= KeyCode.Joystick2Button0;
		Breake		= KeyCode.Joystick2Button1;
		EBreake		= KeyCode.Joystick2Button3;
		StartKey	= KeyCode.Joystick2Button6;
	}
}
