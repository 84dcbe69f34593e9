/*
 * Owns screen-sized colour, depth and last-frame render textures, and points every related camera
 * at them. ReCreateRenderTex recreates any texture that is missing or has the wrong size, then
 * rebinds all of the cameras even when nothing was recreated. Each frame the render callbacks
 * clear the targets and set the normal fog density, undoing the long density other cameras use.
 * The sky object follows the camera in LateUpdate.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class MainCamera : MonoBehaviour{
	public	Camera			ThisCam;
	public	Camera			SkyCam;

	public	RenderTexture	m_colorTex;
	public	RenderTexture	m_depthTex;

	public	LightCamera				m_LightCam;
	public	BlindSceneCamera		BSCam;
	public	LongSceneCamera			LSCam;
	public	Flash2DCam				mFlash2DCam;
	public	RainWindowCam			RainCam;
	public	GameObject				SkyObject;
	public	RenderTexture			m_LastTex;

	public Color FogColor;
	public Color EffectFogColor;

	public void SetRainCam(bool flg){
		if(RainCam != null){
			RainCam.gameObject.SetActive(flg);
		}
	}
	public void ReCreateRenderTex(){
		// Each texture is recreated only when missing or when the screen size has changed.
		if(m_colorTex == null || m_colorTex.width != Screen.width || m_colorTex.height != Screen.height){
			SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_colorTex);
			m_colorTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width,Screen.height,0,RenderTextureFormat.ARGB32);
			m_colorTex.Create();
		}
		if(m_LastTex == null || m_LastTex.width != Screen.width || m_LastTex.height != Screen.height){
			SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_LastTex);
			m_LastTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width,Screen.height,0,RenderTextureFormat.ARGB32);
			m_LastTex.Create();
		}
		if(m_depthTex == null || m_depthTex.width != Screen.width || m_depthTex.height != Screen.height){
			SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_depthTex);
			// The depth target uses 24 bits in the Depth format.
			m_depthTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width,Screen.height,24,RenderTextureFormat.Depth);
			m_depthTex.Create();
		}
		if(SkyCam != null){
			SkyCam.SetTargetBuffers(m_colorTex.colorBuffer, m_depthTex.depthBuffer);
		}
		// The main camera and sky camera share the same colour and depth buffers.
		ThisCam.SetTargetBuffers(m_colorTex.colorBuffer, m_depthTex.depthBuffer);
		BSCam.Create(m_colorTex, m_depthTex);

		LSCam.Create(m_colorTex, m_depthTex);
		m_LightCam.Create(m_colorTex, m_depthTex);
		// The flash and rain cameras draw to m_LastTex rather than the main colour texture.
		mFlash2DCam.CreateRenderTx(m_LastTex, m_depthTex);
		if(RainCam != null){
			RainCam.Create(m_LastTex, m_depthTex);
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mDustCamera.CreateRenderTx();
	}
	public IEnumerator Create(){
		// Wraps the rebuild so callers can run it as a coroutine.
		ReCreateRenderTex();
		yield break;
	}

	public void CreateEffectCamera()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mEffectCamera.Create(m_colorTex, m_depthTex);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mEffectCameraLong.Create(m_colorTex, m_depthTex);
	}
	public void RemoveEffectCamera()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mEffectCamera.Release();
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mEffectCameraLong.Release();
	}

    void LateUpdate(){
		if(SkyObject != null){
			SkyObject.transform.position	= transform.position;
		}
	}

	public void SetSkyCam(bool flg){
		if(SkyCam != null){
			SkyCam.enabled = flg;
		}
	}
    void OnPreCull(){
		if(SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
		}
	}
	void OnPreRender(){
		// m_LastTex is cleared in colour and depth, then m_colorTex is cleared in colour only and
		// left as the active target.
		Graphics.SetRenderTarget (m_LastTex);
		GL.Clear(true,true,Color.black);
		Graphics.SetRenderTarget (m_colorTex);
		GL.Clear(true,false,Color.black);
		if(SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
		}
	}
}
