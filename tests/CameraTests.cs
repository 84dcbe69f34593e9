using System;
using System.IO;
using UnityEngine;
using Xunit;

// The race's cameras, pause and the staff roll from the real start (player/), as `Player.exe --keys` runs
// player/keys/cameras.txt, pause.txt and staffroll.txt (Controll, TrainOrg, MusiumCamera, TrainCamPos, cGameMgr's
// pause and fly camera, ScriptEngine's STAFF_* commands, StaffRoll).
public class CameraTests : StartRun
{

	[Fact]
	public void TheFKeysSwitchTheViewsAndTheMouseOrbitsZoomsAndPansTheFreeView()
	{
		cGameMgr gm = Boot(Keys("cameras.txt"), 805);
		TrainOrg t = gm.GetTrainOrg(0);
		TrainCamPos c = t.mMusiumCamera.mMusiumCamera;
		Transform cam = gm.mSceneMgr.mMainCamera.ThisCam.transform;
		// F2: the arm eases out over 0.3 s, then stands turned 180 and pitched -11: 50 behind and above its root
		Assert.Equal(1, c.CamPosIndex);
		Assert.InRange(c.CamPosZ.transform.localPosition.z, 21f, 49f);
		Run(25);
		Vector3 arm = cam.position - c.CamRotY.transform.position;
		Assert.Equal(50f * Mathf.Sin(11f * Mathf.Deg2Rad), arm.y, 2);
		Assert.Equal(-50f * Mathf.Cos(11f * Mathf.Deg2Rad), arm.z, 2);
		// F3: 25 ahead, looking back at the car
		Run(60);
		Assert.Equal(25f, (cam.position - c.CamRotY.transform.position).z, 2);
		Assert.True(cam.forward.z < -0.99f);
		// F4: the driver's seat
		Run(60);
		Assert.Equal(t.BodyList[0].DriverCamPos.position, cam.position);
		// F5, then the right drag (yaw 90, pitch -45), the wheel (25 less a twentieth a frame for 10 frames) and the left
		// drag (the root 5 down, 20 back)
		Run(150);
		Assert.Equal(4, c.CamPosIndex);
		Assert.Equal(90f, c.CamRotY.transform.localEulerAngles.y, 1);
		Assert.Equal(315f, c.CamRotX.transform.localEulerAngles.x, 1);
		float len = 25f * Mathf.Pow(0.95f, 10);
		Assert.Equal(len, c.CamPosZ.transform.localPosition.z, 2);
		Assert.Equal(-5f, t.mMusiumCamera.MovePos.localPosition.y, 2);
		Assert.Equal(22f, t.mMusiumCamera.MovePos.localPosition.z, 2);
		arm = cam.position - c.CamRotY.transform.position;
		Assert.Equal(len * Mathf.Sqrt(0.5f), arm.x, 2);
		Assert.Equal(len * Mathf.Sqrt(0.5f), arm.y, 2);
		// F1: behind the driver
		Run(50);
		Assert.Equal(0, c.CamPosIndex);
		Assert.Equal(t.BodyList[0].NormCamPos.position, cam.position);
	}

	[Fact]
	public void EscapePausesTheRaceNoResumesItAndYesRetiresToTheMenu()
	{
		cGameMgr gm = Boot(Keys("pause.txt"), 900);
		Assert.True(gm.mPauseUI.gameObject.activeSelf);
		float sec = gm.TrainUI.Time_Sec;
		Vector3 pos = gm.GetTrainOrg(0).BodyList[0].MdlTree.transform.position;
		Run(40);
		Assert.Equal(sec, gm.TrainUI.Time_Sec);
		Assert.Equal(pos, gm.GetTrainOrg(0).BodyList[0].MdlTree.transform.position);
		// No at 950
		Run(60);
		Assert.False(gm.mPauseUI.gameObject.activeSelf);
		Assert.True(gm.TrainUI.Time_Sec > sec + 0.8f);
		Assert.True(gm.GetTrainOrg(0).BodyList[0].MdlTree.transform.position.z > pos.z + 10f);
		// Escape at 1050, Yes at 1100: the menu, no record
		Run(200);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Assert.Null(gm.mPauseUI);
		Assert.False(Directory.Exists(Path.Combine(mGame, "Record")) && Directory.GetFiles(Path.Combine(mGame, "Record")).Length > 0);
	}

	[Fact]
	public void TheLastRaceCrashesOnTheFlyingRailIsWonAndItsStaffRollScrollsFasterWhileTheKeyIsHeld()
	{
		// the last book is opened by the game's own save data once the menu is up (staffroll.txt's comment)
		cGameMgr gm = Boot(Keys("staffroll.txt"), 480);
		gm.mSaveData.SetOpenStory(Define.eStory.eTQ8500Last);
		Run(1110);
		Assert.Equal(Define.eStory.eTQ8500Last, gm.mStageTblMgr.Story);
		// the crash camera: 50 ahead of the flying car, slow motion
		TrainBody b = gm.GetTrainOrg(0).BodyList[0];
		Assert.True(gm.FlyCamTime > 0f);
		Assert.Same(b, gm.ClashTrainBody);
		Assert.Equal(b.MdlTree.transform.position + new Vector3(0f, 0f, 50f), gm.mSceneMgr.mMainCamera.ThisCam.transform.position);
		Assert.True(Time.timeScale < 1f);
		// won, saved; the roll scrolls 9 a frame while the key is held, 1.8 when let go (2000)
		Run(390);
		Assert.Equal(0, gm.WinTrain);
		Assert.True(File.Exists(Path.Combine(mGame, "SystemSS.dat")));
		Assert.Equal(2, gm.mStaffRoll.Prog);
		Assert.True(gm.mStaffRoll.mStaffrollCam.mCamera.enabled);
		// the camera turns on from 150 degrees, 2.5 a second while the key is held
		float ry = gm.mMainCamera.transform.localEulerAngles.y;
		Assert.InRange(ry, 150.1f, 160f);
		float y = gm.mStaffRoll.StaffTree.transform.localPosition.y;
		Run(10);
		Assert.Equal(y + 90f, gm.mStaffRoll.StaffTree.transform.localPosition.y, 1);
		Assert.Equal(ry + 2.5f / 6f, gm.mMainCamera.transform.localEulerAngles.y, 2);
		Run(50);
		y = gm.mStaffRoll.StaffTree.transform.localPosition.y;
		Run(10);
		Assert.Equal(y + 18f, gm.mStaffRoll.StaffTree.transform.localPosition.y, 1);
		Assert.Contains("遊んでくれてありがとう。", mLog.ToString());
		// the end of the roll: the menu; the file holds the clear and the three trains
		Run(1520);
		Assert.Null(gm.mStaffRoll);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Reload(gm);
		Assert.True(gm.mSaveData.IsClearStory(Define.eStory.eTQ8500Last));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.TQ8500));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.TQ9001));
	}
}
