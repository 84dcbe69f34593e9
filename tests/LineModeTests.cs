using System;
using System.IO;
using UnityEngine;
using Xunit;

// Line mode (free-run time attack) from the real start (player/), as `Player.exe --keys player/keys/line.txt` runs
// it: the shelf, H2000 (usable in a new game), script 2900, the clock, the goal's record file
// (cGameMgr.SaveRecord / LoadRecord, TrainUI, RecordWnd) and the options' time ranking (TimeRanking).
public class LineModeTests : StartRun
{

	string[] Records()
	{
		return Directory.GetFiles(Path.Combine(mGame, "Record"), "*.rec");
	}

	[Fact]
	public void LineModeRacesOneTrainFromTheShelfWithTheFreeRunStartScript()
	{
		cGameMgr gm = Boot(Keys("line.txt"), 800);
		Assert.True(gm.IsFreeRunMode());
		Assert.Equal(Define.eStory.eHX200, gm.SelectStory);
		Assert.Equal(new[] { Define.eOrg.H2000 }, gm.SelTrain);
		Assert.Single(gm.mTrainOrg);
		// only the goal (type 3) and the base scripts are loaded; BTL_START came from 2900, not from 1000
		Assert.Null(gm.mComicMgr.mScriptEngine.SearchEventData(1000));
		Assert.NotNull(gm.mComicMgr.mScriptEngine.SearchEventData(2900));
		Assert.True(gm.FlgChk(2));
		Assert.InRange(gm.TrainUI.Time_Sec, 0.1f, 1f);
	}

	[Fact]
	public void TheClockStopsAtTheGoalAndTheRecordFileHoldsTimeAndTrain()
	{
		cGameMgr gm = Boot(Keys("line.txt"), 1650);
		Assert.Equal(0, gm.WinTrain);
		Assert.True(gm.TrainUI.RecordUITree.activeSelf);
		float sec = gm.TrainUI.Time_Sec;
		Assert.InRange(sec, 5f, 30f);
		string[] rec = Records();
		Assert.Single(rec);
		Assert.StartsWith("stage0_", Path.GetFileName(rec[0]));
		float ver = 0f, s = 0f;
		int min = -1, train = -1;
		Assert.True(gm.LoadRecord(rec[0], ref ver, ref min, ref s, ref train));
		Assert.Equal(1.1f, ver);
		Assert.Equal(0, min);
		Assert.Equal((int)(sec * 1000f) / 1000f, s, 3);
		Assert.Equal((int)Define.eOrg.H2000, train);
		// stopped while the window is open; its close lets script 1001 go on to the menu
		Run(40);
		Assert.Equal(sec, gm.TrainUI.Time_Sec);
		Run(300);
		Assert.True(gm.mMenuSceneMgr.IsInit);
	}

	[Fact]
	public void TheRankingListsTheStagesRecordsFastestFirstAndRejectsATamperedCopy()
	{
		cGameMgr gm = Boot(Keys("line.txt"), 1650);
		string dir = Path.Combine(mGame, "Record");
		string run = Path.Combine(dir, "stage0_run.rec");
		File.Move(Records()[0], run);
		// a faster record of the same stage by the game's own save, one of another stage, and a copy changed by hand
		Assert.True(gm.SaveRecord(0, 9.25f));
		File.Copy(run, Path.Combine(dir, "stage1_other.rec"));
		byte[] b = File.ReadAllBytes(run);
		b[48] ^= 1;
		string bad = Path.Combine(dir, "stage0_edited.rec");
		File.WriteAllBytes(bad, b);
		float ver = 0f, sec = 0f;
		int min = 0, train = 0;
		Assert.False(gm.LoadRecord(bad, ref ver, ref min, ref sec, ref train));
		Run(560);
		TimeRanking tr = gm.mMenuSceneMgr.mOptionWnd.mTimeRanking;
		Assert.True(tr.gameObject.activeInHierarchy);
		Assert.Equal(2, tr.Find_RecDataList.Count);
		Assert.Equal(9.25f, tr.Find_RecDataList[0].sec, 3);
		Assert.InRange(tr.Find_RecDataList[1].sec, 5f, 30f);
		Assert.Contains("00:09.250", mLog.ToString());
	}
}
