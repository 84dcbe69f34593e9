using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectCamera : MonoBehaviour
{
	public float Alpha;
	public float BlockNoisePow;
	public float EffectFogDensity;
	public float GritchPow;
	public bool IsRGB;
	public float NoisePow;
	public float RGBSplitSize;
	public float R_Pow;
	public void Create(RenderTexture color, RenderTexture depth) { }
	public void Release() { }
}
