// Stand-in for NGUI's UISlider: a progress bar the player drags. Nothing is laid out, so the slider spans the
// screen: a press sets the value from the pointer's x (Input.mousePosition, see the stand-in's Input).
using UnityEngine;

public class UISlider : UIProgressBar
{
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			value = Input.mousePosition.x / Screen.width;
		}
	}
}
