/*
 * Renders into the main camera's colour and depth buffers handed to Create. While the manager has
 * fog on, it sets the global fog density to BlindFogDensity for this camera's render only, then
 * restores the manager's FogDensity afterwards.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BlindSceneCamera : ClassBase {
	public Camera BSCam;
	public RenderTexture m_MainCamColorTex;
	RenderTexture m_MainCamDepthTex;
	public Material BlindMaterial;

	public float BlindFogDensity = 0.08f;

	public void Create(RenderTexture main_cam_color, RenderTexture main_cam_depth) {
		m_MainCamColorTex = main_cam_color;
		m_MainCamDepthTex = main_cam_depth;
		BSCam.SetTargetBuffers(m_MainCamColorTex.colorBuffer, m_MainCamDepthTex.depthBuffer);
	}

	void OnPreCull() {
		if ( SingletonMonoBehaviour<cGameMgr>.Instance.IsFog ) {
			RenderSettings.fogDensity = BlindFogDensity;
		}
	}

	void OnPostRender () {
		if ( SingletonMonoBehaviour<cGameMgr>.Instance.IsFog ) {
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
		}
	}
}
