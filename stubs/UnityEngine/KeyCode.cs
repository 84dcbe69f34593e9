// Stand-in for Unity's UnityEngine.KeyCode: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		DownArrow, Escape, F1, F5, Joystick1Button0, Joystick1Button1, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick2Button0, Joystick2Button1, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6, JoystickButton0, JoystickButton19, KeypadEnter, LeftArrow, LeftShift, Mouse0, Mouse6, Print, Return, RightArrow, RightShift, Space, SysReq, UpArrow
	}
}
