/*
 * Each test boots the game from its real start with a key script of timed lines ("frame key
 * down/up" or "frame click path"), runs it to a given frame, and then checks the game manager, the
 * screen objects and the captured log. ToMuseum builds on ToMenu to reach the museum. Shot checks
 * every PNG in the screenshot folder. Press queues one key press relative to the current frame.
 * Scripts use absolute frame numbers, so anything queued after Boot must be placed past the frame
 * Boot stopped at.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The museum (gallery), screenshots and the UI switch from the real start (player/), as `Player.exe --keys
// player/keys/museum.txt` runs them (MenuSceneMgr, TrainSelect, MuseamBase, MusiumWnd, MusiumCamera, ScreenCapture).
// The museum's cursor starts on train 0 (TrainSelect.SetCurPos), H2000, which a new game has usable.
public class MuseumTests : StartRun
{
	/// <summary>
	/// The Return at 560 is the step that enters the museum. The turbine test stops before it so it
	/// can move the cursor first, and the gallery test inserts a stage click just ahead of it with
	/// Replace.
	/// </summary>
	const string ToMuseum = ToMenu + "500 RightArrow down\n501 RightArrow up\n510 RightArrow down\n511 RightArrow up\n520 Return down\n521 Return up\n" +
		"560 Return down\n561 Return up\n";

	// ScreenShot/ の PNG ひとつ: 署名と IHDR の幅と高さ
	string[] Shot()
	{
		// Every file found is checked, so callers that assert Single also catch a leftover or
		// duplicate shot.
		string[] f = Directory.GetFiles(Path.Combine(mGame, "ScreenShot"), "*.png");
		foreach (string p in f)
		{
			byte[] b = File.ReadAllBytes(p);
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, new ArraySegment<byte>(b, 0, 8));
			// The shifts rebuild the big-endian 32-bit width from bytes 16 to 19, and the height
			// from 20 to 23.
			Assert.Equal(Screen.width, (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19]);
			Assert.Equal(Screen.height, (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
		}
		return f;
	}

	[Fact]
	public void PrintScreenInTheMenuWritesOneScreenSizedPng()
	{
		cGameMgr gm = Boot(ToMenu + "480 Print down\n481 Print up\n", 490);
		Assert.Single(Shot());
		// IsCap being false shows the capture finished within the ten frames after the key was
		// released.
		Assert.False(gm.mScreeenCapture.IsCap);
		Assert.Contains("ScreenCapDepth:0 " + mGame + "/ScreenShot/", mLog.ToString());
	}

	[Fact]
	public void TheGalleryTakesTheStageFromThePickerAndShowsTrainZeroInTheMuseum()
	{
		// One click on the picker's Right button before the confirming Return makes MuseumStage 1.
		cGameMgr gm = Boot(ToMuseum.Replace("560 Return", "540 click MuseumStageTree/Right\n560 Return"), 760);
		Assert.Equal(1, gm.MuseumStage);
		Assert.True(gm.mMenuSceneMgr.MusiumMode && gm.IsMusiumMode());
		Assert.Equal(new[] { Define.eOrg.H2000 }, gm.SelTrain);
		Assert.NotNull(gm.mTrainOrg[0]);
		Assert.True(gm.mMenuSceneMgr.mOptionWnd.mMusiumWnd.gameObject.activeInHierarchy);
		Assert.Contains("[UILabel LabelA] 雨\n", mLog.ToString());
	}

	[Fact]
	public void ADragMovesTheCameraWithinItsLimitsAndEscapeLeavesTheMuseum()
	{
		// The button is held from frame 760 to 790. A drag of MouseX 20 and MouseY 10 must leave
		// the camera at x 5 and y -5.
		cGameMgr gm = Boot(ToMuseum + "760 Mouse0 down\n760 MouseX 20\n760 MouseY 10\n790 Mouse0 up\n", 840);
		Vector3 p = gm.mMenuSceneMgr.mMusiumCamera.MovePos.transform.localPosition;
		Assert.Equal(5f, p.x, 3);
		Assert.Equal(-5f, p.y, 3);
		// The reference is kept before Escape, and Unity's overloaded == null later reports it
		// destroyed.
		TrainOrg train = gm.mTrainOrg[0];
		Input.Script("850 Escape down\n851 Escape up\n");
		Run(150);
		Assert.False(gm.mMenuSceneMgr.MusiumMode);
		Assert.True(train == null);
		Assert.False(gm.mMenuSceneMgr.mOptionWnd.mMusiumWnd.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheSignButtonStepsTheDestinationIndexPastTheGap()
	{
		string k = ToMuseum;
		// Four clicks land at frames 760, 780, 800 and 820, and for_no must end at 19.
		for (int i = 0; i < 4; i++) k += (760 + i * 20) + " click mMusiumWnd/ForBtn\n";
		cGameMgr gm = Boot(k, 850);
		Assert.Equal(19, gm.mMenuSceneMgr.mOptionWnd.mMusiumWnd.for_no);
	}

	// キーを一回押して回す
	void Press(string key)
	{
		// Down is queued on the next frame and up on the one after, then ten frames let the menu
		// react.
		Input.Script((Time.frameCount + 1) + " " + key + " down\n" + (Time.frameCount + 2) + " " + key + " up\n");
		Run(10);
	}

	[Fact]
	public void TheTurbineSpinsUpAndHoldsTheMuseumUntilItEnds()
	{
		// JR2000 は購入確認の後ろ: テスト自身の呼び出しで使えるようにする
		cGameMgr gm = Boot(ToMenu + "500 RightArrow down\n501 RightArrow up\n510 RightArrow down\n511 RightArrow up\n520 Return down\n521 Return up\n", 540);
		gm.mSaveData.UseTrain(Define.eOrg.JR2000);
		TrainSelect ts = gm.mMenuSceneMgr.mTrainSelect;
		IconRot jr = ts.IconList.Find(x => x.Index == (int)Define.eOrg.JR2000);
		// Both loops are bounded by 8 and 10 presses, so a cursor that never matches cannot hang
		// the test.
		for (int n = 0; n < 8 && ts.SearchTrainIcon(ts.Cur[0]).Line != jr.Line; n++) Press("UpArrow");
		for (int n = 0; n < 10 && ts.Cur[0] != jr.Index; n++) Press("RightArrow");
		Press("Return");
		Run(200);
		Assert.Equal(Define.eOrg.JR2000, gm.SelTrain[0]);
		MusiumWnd w = gm.mMenuSceneMgr.mOptionWnd.mMusiumWnd;
		// Escape comes 60 frames after the turbine click, while the turbine is still spinning.
		Input.Script((Time.frameCount + 1) + " click mMusiumWnd/TarbineBtn\n" + (Time.frameCount + 60) + " Escape down\n" + (Time.frameCount + 61) + " Escape up\n");
		Run(80);
		Assert.True(w.tarbine_start);
		Run(400);
		// Escape は回っている間は断られる: 博物館のまま
		Assert.False(w.tarbine_start);
		Assert.True(gm.mMenuSceneMgr.MusiumMode);
		Assert.Equal(1.2f, gm.mTrainOrg[0].mBtlTrain.m_GasTarbinPower);
	}

	[Fact]
	public void TheMuseumsCameraButtonWritesAScreenshot()
	{
		cGameMgr gm = Boot(ToMuseum + "760 click mMusiumWnd/CamBtn\n", 780);
		Assert.Single(Shot());
		Assert.False(gm.mScreeenCapture.IsCap);
	}

	[Fact]
	public void LeftShiftWithRightShiftHidesTheOverlayAndShowsItAgain()
	{
		// Left Shift を押したまま Right Shift
		string sh = "{0} LeftShift down\n{1} RightShift down\n{2} RightShift up\n{2} LeftShift up\n";
		// LeftShift goes down at 480, RightShift at 481, and both are released at 482.
		cGameMgr gm = Boot(ToMenu + string.Format(sh, 480, 481, 482), 490);
		Assert.False(gm.ShowComic);
		Assert.False(gm.mMsgWnd.ViewTree.activeSelf);
		Assert.Contains("[UILabel Label] 表示をオフにしました", mLog.ToString());
		// The same combination again restores the overlay.
		Input.Script(string.Format(sh, 500, 501, 502));
		Run(20);
		Assert.True(gm.ShowComic && gm.mMsgWnd.ViewTree.activeSelf);
		Assert.Contains("[UILabel Label] 表示をオンにしました", mLog.ToString());
	}
}
