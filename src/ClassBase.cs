using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClassBase : MonoBehaviour
{
	public void FadeIn(float t, bool flg) { }
	public void LoadStartBGM(string bgm_name) { }
	public virtual void LoadEndBGM(string bgm_name, BGM bgm) { }
}
