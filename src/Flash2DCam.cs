/*
 * Before this camera renders, fills its target texture with the main camera's color image, through
 * mMat when set, and swaps in the long fog density for that render only.
 */
using UnityEngine;

public class Flash2DCam : MonoBehaviour {
	public	MainCamera	mMainCamera;
	public	Camera		mCam;
	public	Material	mMat;

	RenderTexture		r;	
	public void CreateRenderTx(RenderTexture last_tex, RenderTexture main_cam_depth){
		r = last_tex;
		// The camera draws into this texture's buffers, the same texture OnPreRender fills with
		// the main image.
		mCam.SetTargetBuffers(last_tex.colorBuffer, last_tex.depthBuffer);
	}
	void OnPreRender() {
		if (r == null){
			return;
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.LongFogDensity;
		}
		if (mMat != null){
			Graphics.Blit(mMainCamera.m_colorTex, r, mMat);
		}else{
			Graphics.Blit(mMainCamera.m_colorTex, r);
		}
	}
	void OnPostRender(){
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFog){
			RenderSettings.fogDensity = SingletonMonoBehaviour<cGameMgr>.Instance.FogDensity;
		}
	}
}
