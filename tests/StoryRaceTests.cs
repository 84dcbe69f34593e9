using System;
using System.IO;
using UnityEngine;
using Xunit;

// Story mode from the real start (player/): the menu's book shelf, the first story's race and its end, as
// `Player.exe --keys player/keys/story.txt` runs them (MenuSceneMgr, BookSelect, cGameMgr, ScriptEngine).
public class StoryRaceTests : StartRun
{

	// player/keys/story.txt without the throttle (the scene is skipped with the start key, pad button 6)
	static string NoThrottle()
	{
		return string.Join("\n", Array.FindAll(Keys("story.txt").Split('\n'), l => !l.Contains("Joystick1Button0")));
	}

	[Fact]
	public void TheLockedBookIsRefusedAndTheOpenFirstBookGoesStraightToTheRace()
	{
		cGameMgr gm = Boot(Keys("story.txt"), 550);
		Assert.Equal(Define.eStory.eTQ8500Last, gm.mMenuSceneMgr.mBookSelect.BookIconList[gm.mMenuSceneMgr.mBookSelect.ModeSelCur].StoryIndex);
		Assert.False(gm.mMenuSceneMgr.IstoBtl);
		Assert.Equal(Define.eStory.eStoryMax, gm.mMenuSceneMgr.mBookSelect.SelectStory);
		Run(60);
		// not cleared: no train select, the story's trains from story_tbl (NoTrainSelect), after 0.5 s
		Assert.True(gm.mMenuSceneMgr.IstoBtl);
		Assert.Equal(Define.eStory.eHX200, gm.SelectStory);
		Assert.True(gm.IsStoryMode());
		Assert.Equal(new[] { Define.eOrg.H7011, Define.eOrg.X200 }, gm.SelTrain);
	}

	[Fact]
	public void TheRaceStartsOnTheStoryStageWithBothTrainsOnTheirStartRails()
	{
		cGameMgr gm = Boot(NoThrottle(), 760);
		Assert.True(gm.FlgChk(2));
		Assert.Null(gm.mMenuSceneMgr);
		Assert.Equal(Define.eStory.eHX200, gm.mStageTblMgr.Story);
		Assert.Equal(2, gm.mTrainOrg.Length);
		// train 0 at point 0 of lane 0, the CPU at point 2 of lane 1 (Bone102), p 5 on
		RailPos a = gm.GetTrainOrg(0).GetTopTrainBody().pTrack(0).FrontWheel.GetRailPos(0f);
		RailPos b = gm.GetTrainOrg(1).GetTopTrainBody().pTrack(0).FrontWheel.GetRailPos(0f);
		Assert.Equal("Bone0", a.r.name);
		Assert.Equal("Bone102", b.r.name);
		Assert.Equal(Define.eCPU.eCPU_TOP, gm.GetTrainOrg(1).mBtlTrain.m_CPUProc.m_CPU);
		Assert.Equal(1000, gm.mComicMgr.ComicList[0].sc.ScriptNo);
	}

	[Fact]
	public void TheThrottleWinsAtTheGoalTheChapterIsSavedAndTheMenuComesBack()
	{
		cGameMgr gm = Boot(Keys("story.txt"), 1690);
		Assert.Equal(0, gm.WinTrain);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Assert.True(File.Exists(Path.Combine(mGame, "SystemSS.dat")));
		// the file holds the flags: read back over reset defaults
		gm.mSaveData.Init();
		Assert.False(gm.mSaveData.IsClearStory(Define.eStory.eHX200));
		Assert.True(gm.Load());
		Assert.True(gm.mSaveData.IsClearStory(Define.eStory.eHX200));
		Assert.True(gm.mSaveData.IsOpenStory(Define.eStory.eE233));
	}

	[Fact]
	public void WithoutTheThrottleTheRivalWinsAndNothingIsSaved()
	{
		cGameMgr gm = Boot(NoThrottle(), 2090);
		Assert.Equal(1, gm.WinTrain);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Assert.False(File.Exists(Path.Combine(mGame, "SystemSS.dat")));
		Assert.False(gm.mSaveData.IsClearStory(Define.eStory.eHX200));
	}
}
