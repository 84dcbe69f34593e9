/*
 * Renders a long-range view into the main colour and depth textures, using the long fog density
 * from cull until its render ends and then restoring the normal density.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LongSceneCamera
	: ClassBase
{
	public	Camera			LCCam;

	public	RenderTexture	m_MainCamColorTex;
	private	RenderTexture	m_MainCamDepthTex;

	public void Create(RenderTexture main_cam_color, RenderTexture main_cam_depth){
		m_MainCamColorTex = main_cam_color;
		m_MainCamDepthTex = main_cam_depth;
		LCCam.SetTargetBuffers(m_MainCamColorTex.colorBuffer, m_MainCamDepthTex.depthBuffer);
	}
	void OnPreCull(){
		if(SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.LongFogDensity;
		}
	}
	void OnPostRender(){
		if(SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
		}
	}
}
