/*
 * Applies a full-screen effect: after the camera renders into the color texture given to Create,
 * OnPostRender copies it to the screen through EffectMat, with strengths set from outside. Nothing
 * is drawn before Create, after Release, or without a material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//トランザムなどの画面効果カメラ 値は SceneMgr が毎フレーム入れる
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
	public Material EffectMat;
	RenderTexture m_ColorTex;
	float eff_time;

	public void Create(RenderTexture color, RenderTexture depth)
	{
		m_ColorTex = color;
		Camera cam = GetComponent<Camera>();
		if (cam != null) cam.SetTargetBuffers(color.colorBuffer, depth.depthBuffer);
	}

	public void Release()
	{
		m_ColorTex = null;
	}

	void OnPreCull()
	{
		// Set before culling, so this camera's frame uses EffectFogDensity.
		RenderSettings.fogDensity = EffectFogDensity;
	}

	//描いた画面に効果をかける
	void OnPostRender()
	{
		if (m_ColorTex == null || EffectMat == null) return;
		// Unscaled time keeps the noise moving even when Time.timeScale slows or stops the game.
		eff_time += Time.unscaledDeltaTime;
		EffectMat.SetFloat(Define.Shader_Per, Alpha);
		EffectMat.SetFloat(Define.Shader_Noise, NoisePow);
		EffectMat.SetFloat(Define.Shader_BlockNoise, BlockNoisePow);
		EffectMat.SetFloat(Define.Shader_Gritch, GritchPow);
		// With IsRGB off, the split size is sent as 0 rather than skipped.
		EffectMat.SetFloat(Define.RGBSplitSize, IsRGB ? RGBSplitSize : 0f);
		EffectMat.SetFloat(Define.FireRGB_R, R_Pow);
		EffectMat.SetFloat(Define.Shader_EffTime, eff_time);
		Graphics.Blit(m_ColorTex, null, EffectMat);
	}
}
