/*
 * Redirects a camera to draw into the given color and depth render textures; Remove disables the
 * camera again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//スタッフロールを描くカメラ メインカメラの画面に重ねる
public class StaffrollCam : MonoBehaviour
{
	public Camera mCamera;

	public void Create(RenderTexture color, RenderTexture depth)
	{
		if (mCamera == null) mCamera = GetComponent<Camera>();
		gameObject.SetActive(true);
		mCamera.SetTargetBuffers(color.colorBuffer, depth.depthBuffer);
		mCamera.enabled = true;
	}

	public void Remove()
	{
		if (mCamera != null) mCamera.enabled = false;
		gameObject.SetActive(false);
	}
}
