// The first scene's root, which the engine would load from the scene file: the object holding cGameMgr,
// with the managers, cameras and trees that its Inspector fields point at. The scene is not written; the
// root is a blank object, so the stand-in fills those fields with blank children (Resources.cs states the
// rules). The references that the game's code assigns itself stay empty: keep_empty.txt beside the
// start lists them as "Type.field", one a line; so do the camera references that the scene shares, which
// are set here. The values that only the scene held (array lengths ...) are in scene.txt beside it. AmbMgr
// and MdlMgr sit on the rail manager's object, as the game expects.
using System.IO;
using UnityEngine;

public static class SceneRoot
{
	// 非アクティブのまま返す: 呼び出し側が SetActive(true) で起動する
	public static GameObject Create()
	{
		string dir = System.AppDomain.CurrentDomain.BaseDirectory;
		foreach (string line in File.ReadAllLines(Path.Combine(dir, "keep_empty.txt")))
		{
			if (line.Trim().Length > 0)
			{
				Resources.keepEmpty.Add(line.Trim());
			}
		}
		GameObject root = Resources.Blank("GameMgr", File.ReadAllText(Path.Combine(dir, "scene.txt")));
		root.SetActive(false);
		cGameMgr mgr = root.AddComponent<cGameMgr>();
		mgr.mAmbMgr = mgr.mRailMgr.gameObject.AddComponent<AmbMgr>();
		mgr.mMdlMgr = mgr.mRailMgr.gameObject.AddComponent<MdlMgr>();
		// カメラは一組: SceneMgr とメインカメラは cGameMgr と同じものを指す
		mgr.mSceneMgr.mMainCamera = mgr.mMainCamera;
		mgr.mSceneMgr.mLightCamera = mgr.mMainCamera.m_LightCam = mgr.LightCam;
		mgr.mSceneMgr.mBlindCamera = mgr.mMainCamera.BSCam;
		// スクリーンショットはメインカメラが撮る (ScreenCaptureChk は起動のとき ScreeenCapture に加わる)
		mgr.mMainCamera.gameObject.AddComponent<ScreenCaptureChk>().ChkCam = mgr.mMainCamera.GetComponent<Camera>();
		return root;
	}
}
