using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OPFade : MonoBehaviour
{
	public void FadeIn(float t) { }
	public void FadeOut(float t) { }
	public bool IsFade() { throw new System.NotImplementedException(); }
	public bool IsFadeComp() { throw new System.NotImplementedException(); }
	public void NormFadeIn(float t, Color col) { }
	public void NormFadeOut(float t) { }
}
