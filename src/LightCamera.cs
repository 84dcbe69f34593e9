/*
 * Renders light sources into their own screen-sized colour texture while depth-testing against the
 * main camera's depth buffer, which is published to RefLightCamera as a mask. After its render it
 * runs bloom and motion blur as a chain from the main colour texture through m_Dust and back. The
 * fog density is swapped to the long value for its pass and restored afterwards. It also keeps a
 * list of FlashObjects, hiding distant ones for a wait time derived from distance. Create must run
 * first, because both render callbacks do nothing until IsInit is set.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LightCamera
	: ClassBase
{
	public	Camera								LightCam;
	public	Camera								Light2DCam;
	public	UnityStandardAssets.ImageEffects.BloomOptimized		bloom;
	public	UnityStandardAssets.ImageEffects.DepthOfField		DoF;
	public	UnityStandardAssets.ImageEffects.MotionBlur			MB;
	public	float												MBPower;
	public	RenderTexture										m_MainCamColorTex;
	private	RenderTexture										m_MainCamDepthTex;
	public	RenderTexture										m_LightCamColorTex;
	public RefLightCamera	RLCam;

	public List<FlashObject>			FlashObjectList = new List<FlashObject>();

	public static readonly float MAX_RENDER_LENGTH = 1650;

	public Material m_postRenderMat;
	public Material m_postCutoffRenderMat;

	public bool IsDebugLightDraw = false;

	public RenderTexture m_Dust;

	private bool IsInit = false;

	public void Create(RenderTexture main_cam_color, RenderTexture main_cam_depth){
		if(bloom != null){
			bloom.Create();
		}
		if(MB != null){
			MB.Create();
		}
		m_MainCamColorTex = main_cam_color;
		m_MainCamDepthTex = main_cam_depth;
		CreateRenderTx();
		// Writes colour to its own texture while using the main camera's depth.
		LightCam.SetTargetBuffers(m_LightCamColorTex.colorBuffer, m_MainCamDepthTex.depthBuffer);
		RLCam.MaskTex = m_LightCamColorTex;
		RLCam.Create(main_cam_color, main_cam_depth);

		IsInit = true;
	}

	private void CreateRenderTx(){
		// Recreated only when missing or when the screen size has changed.
		if(m_LightCamColorTex == null || m_LightCamColorTex.width != Screen.width || m_LightCamColorTex.height != Screen.height){
			SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_LightCamColorTex);
			m_LightCamColorTex = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width,Screen.height,0,RenderTextureFormat.ARGB32);
			m_LightCamColorTex.Create();
		}
		if(m_Dust == null || m_Dust.width != Screen.width || m_Dust.height != Screen.height){
			SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_Dust);
			m_Dust = SingletonMonoBehaviour<cGameMgr>.Instance.CreateRenderTex(Screen.width,Screen.height,0,RenderTextureFormat.ARGB32);
			m_Dust.Create();
		}
	}

    /// <summary>
    /// レンダーテクスチャの解放
    /// </summary>
    public void ReleaseRenderTx(){
		SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_LightCamColorTex);
		SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(m_Dust);
	}

	void OnPreRender(){
		if(IsInit == false){
			return;
		}

		if(SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.LongFogDensity;
		}
		Graphics.SetRenderTarget (m_LightCamColorTex);
		GL.Clear(true,true,Color.black);
	}
	void OnPostRender(){
		if(IsInit == false){
			return;
		}
		
		Graphics.SetRenderTarget (m_Dust);
		GL.Clear(true,true,Color.black);
		if(bloom == null && MB == null){
			if(SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
				RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
			}
			return;
		}
		if(bloom != null){
			// Step one writes the main colour into m_Dust, using bloom or material pass 0.
			bloom.CustomOnRenderImage(m_MainCamColorTex, m_Dust );
		}else{
			Graphics.Blit( m_MainCamColorTex, m_Dust, m_postRenderMat, 0 );
		}
		if(MB != null){
			// Step two writes m_Dust back into the main colour, using motion blur or the same
			// material pass.
			MB.CustomOnRenderImage(m_Dust, m_MainCamColorTex );
		}else{
			Graphics.Blit( m_Dust, m_MainCamColorTex, m_postRenderMat, 0 );
		}
		if(SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
		}
	}

	public void UpdateLightTex(){
		for(int i = 0; i < FlashObjectList.Count; ++i) {
			if(FlashObjectList[i] == null) {
				continue;
			}
			UpdateLightTex(FlashObjectList[i]);
		}
	}

	/// <summary>
	/// Shared scratch value, overwritten for each object.
	/// </summary>
	private float length = 0;
	private void UpdateLightTex(FlashObject obj)
	{
		length = Vector3.Distance(obj.transform.position, LightCam.transform.position);
		if(length > 1500){
			// A distance beyond 1500 sets the wait to distance / 1500, for example 3000 gives 2,
			// and the wait is reset on each call while the object stays that far.
			obj.WaitTime	= length / 1500;
		}
		if(obj.WaitTime > 0){
			// The object stays hidden while the wait, reduced by MgrUpdate, is still positive.
			obj.WaitTime -= SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate;
			if(obj.WaitTime > 0){
				obj.gameObject.SetActive(false);
			}else{
				obj.gameObject.SetActive(true);
			}
		}
		if(!obj.gameObject.activeInHierarchy){
			return;
		}
		obj.ScreenPos	= LightCam.WorldToScreenPoint(obj.transform.position);
		obj.UpdateLightTex(LightCam.transform.position);
	}

	public void AddFlashObject(FlashObject obj){
		// Duplicates are ignored.
		if(FlashObjectList.IndexOf(obj) >= 0){
			return;
		}
		FlashObjectList.Add(obj);
	}
	public void RemoveFlashObject(FlashObject obj){
		FlashObjectList.Remove(obj);
	}
	public void InitFlashObjectWaitTime(){
		for(int i=0; i<FlashObjectList.Count; ++i){
			if(FlashObjectList[i] != null){
				FlashObjectList[i].WaitTime	= 0;
				FlashObjectList[i].gameObject.SetActive(true);
			}else{
				FlashObjectList.RemoveAt(i);
				// Stepping back after RemoveAt keeps the next entry from being skipped.
				i--;
			}
		}
	}
}
