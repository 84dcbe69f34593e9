/*
 * Starts the shipped game in a copied game folder and checks what boot, the opening, the menu and
 * quit leave behind. Each test feeds a key script and a frame count to Boot, sometimes changing
 * the folder first through prepare. It then reads files, the captured log and the manager's state.
 * A second Boot without prepare reuses the same folder, which is how saved progress reaches the
 * next run.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The real start (player/): the shipped data copied to a game folder, the first scene's root, a key script and the
// player loop, as `Player.exe --keys` runs them. Boot, opening, menu and quit are the first-commit code (cGameMgr,
// Opening, MenuSceneMgr); the tests read the files, the log and the game's state.
public class StartTests : StartRun
{


	[Fact]
	public void BootWritesTheSettingFilesAndFoldersButNoProgress()
	{
		// No keys and 30 frames: the setting files and folders exist, but SystemSS.dat does not.
		cGameMgr gm = Boot("", 30);
		foreach (string f in new[] { "Option.dat", "Keyconfig.dat", "MusicList.dat", "OpenCDList.dat" }) Assert.True(File.Exists(Path.Combine(mGame, f)), f);
		Assert.True(Directory.Exists(Path.Combine(mGame, "ScreenShot")) && Directory.Exists(Path.Combine(mGame, "Record")));
		Assert.False(File.Exists(Path.Combine(mGame, "SystemSS.dat")));
		Assert.Equal(KeyCode.Joystick1Button0, gm.mKeyData[0].SpeedUp);
		Assert.Contains("[UILabel CautionTitle] 注意", mLog.ToString());
	}

	[Fact]
	public void VersionFoldersInUnbrokenSequenceCountInTheMenuLabel()
	{
		// The markers ver101, ver102 and ver104 leave a gap at 103, and the label checked is the
		// one that this set produces.
		Boot(ToMenu, 450, d => { foreach (string v in new[] { "ver101", "ver102", "ver104" }) File.WriteAllText(d + v + ".sub", ""); });
		Assert.Contains("[UILabel VerLabel] Ver1.28.1-2\n", mLog.ToString());
	}

	[Fact]
	public void MarkersSwitchModTextsJapaneseDatesAndLiveSplit()
	{
		// The ja-JP marker changes the process culture, so the culture is put back in finally even
		// when an assert fails.
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			cGameMgr gm = Boot("", 30, d =>
			{
				// Empty marker files are enough to switch mod texts, the culture and LiveSplit on.
				foreach (string m in new[] { "use_mod.txt", "ja-JP.txt", "use_livesplit.txt" }) File.WriteAllText(d + m, "");
				Directory.CreateDirectory(d + "mod");
				// a row with too few columns ends the table, so 2/302 is never read
				File.WriteAllText(d + "mod/sys_msg.txt", "-1\t-1\t-\t-m1\t-m1\n2\t300\t-\tMOD\tMOD\n2\t301\n2\t302\t-\tX\tX\n");
			});
			Assert.True(gm.IsUseMod && gm.IsUseLiveSplit);
			// mod_ver comes from the fourth column of the table's -1/-1 row.
			Assert.Equal("-m1", gm.mod_ver);
			Assert.Equal("ja-JP", CultureInfo.CurrentCulture.Name);
			Assert.Contains("[UILabel CautionTitle] MOD\n", mLog.ToString());
			Assert.Contains("No MsgTbl 2 302", mLog.ToString());
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void ProgressSavedInOneRunIsReadAtTheNextBoot()
	{
		// The second Boot reuses mGame, so it reads the SystemSS.dat saved here: eTQ5000 comes
		// back cleared, and eTQ300 was never set.
		cGameMgr gm = Boot("", 20);
		gm.mSaveData.SetClearStory(Define.eStory.eTQ5000);
		Assert.True(gm.Save());
		Assert.False(Boot("", 20).mSaveData.IsClearStory(Define.eStory.eTQ300));
		Assert.True(cGameMgr.Instance.mSaveData.IsClearStory(Define.eStory.eTQ5000));
	}

	[Fact]
	public void TheOpeningsFirstTrainRunsAlongTheRails()
	{
		// After 240 frames the opening's first train is running; a and b are its front wheel's
		// rail positions 30 frames apart.
		TrainWheel w = Boot("", 240).GetTrainOrg(0).GetTopTrainBody().pTrack(0).FrontWheel;
		RailPos a = w.GetRailPos(0f);
		Run(30);
		RailPos b = w.GetRailPos(0f);
		// a から b まで線路を前へたどった長さ
		float d = b.p - a.p;
		// Walks forward over Next[0] from a's rail to b's, adding each passed rail's length. For
		// example, a at 90 on a rail of length 100 and b at 20 on the next rail gives 20 − 90 +
		// 100 = 30.
		for (RailLine l = a.r; l != b.r; l = l.Next[0]) d += l.GetLength();
		Assert.InRange(d, 10f, 100f);
	}

	[Fact]
	public void SkipIsIgnoredWhileLoadingThenLeadsThroughTheLogoToTheMenu()
	{
		// The Return at frame 50 comes while the caution is still loading, so it does not skip,
		// and Mode stays 0.
		cGameMgr gm = Boot("50 Return down\n51 Return up\n" + ToMenu, 120);
		Assert.False(gm.mOpening.mCaution.IsSkip);
		Assert.Equal(0, gm.mOpening.Mode);
		gm = Run(330);
		Assert.Null(gm.mOpening);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Assert.Contains("[UILabel Label] モード選択", mLog.ToString());
	}

	[Fact]
	public void ModeSelectRoutesTheCursorToSelectMode()
	{
		// These keys match ToOption: two steps left and Return select mode 3, which opens the
		// option window without quitting.
		cGameMgr gm = Boot(ToMenu + "500 LeftArrow down\n501 LeftArrow up\n510 LeftArrow down\n511 LeftArrow up\n520 Return down\n521 Return up\n", 560);
		Assert.Equal(3, gm.mMenuSceneMgr.SelectedMode);
		Assert.True(gm.mMenuSceneMgr.mOptionWnd.gameObject.activeInHierarchy);
		Assert.False(PlayerLoop.hasQuit);
	}

	[Fact]
	public void QuitFadesOutAndEndsTheRunWithoutSavingProgress()
	{
		// quit.txt ends the run before frame 600, and no progress file is written.
		Boot(File.ReadAllText(Path.Combine(FindData(), "../player/keys/quit.txt")), 900);
		Assert.True(PlayerLoop.hasQuit);
		Assert.True(Time.frameCount < 600);
		Assert.False(File.Exists(Path.Combine(mGame, "SystemSS.dat")));
	}
}
