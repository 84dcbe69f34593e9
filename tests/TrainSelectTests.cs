using System;
using System.IO;
using UnityEngine;
using Xunit;

// The train select of a new game's line mode from the real start (player/keys/trainselect.txt, livery.txt): TrainSelect's
// cursor over the icon grid, the refusal of an open but unusable train, and the pick reaching the race (SetSelTrain).
public class TrainSelectTests : StartRun
{
	[Fact]
	public void ANewGameStartsOnAStarterMovesAcrossRowsRefusesTheUnusableAndRacesWithThePick()
	{
		cGameMgr gm = Boot(Keys("trainselect.txt"), 610);
		TrainSelect ts = gm.mMenuSceneMgr.mTrainSelect;
		Assert.Equal((int)Define.eOrg.H2000, ts.Cur[0]);
		// right onto X200 (the ? icon); the confirm is refused and the select stays
		Run(40);
		Assert.Equal((int)Define.eOrg.X200, ts.Cur[0]);
		Assert.True(ts.IsActiveMode());
		// up a row
		Run(20);
		Assert.Equal((int)Define.eOrg.TQ8500, ts.Cur[0]);
		Run(310);
		Assert.Equal(new[] { Define.eOrg.Yuri }, gm.SelTrain);
		Assert.Equal(Define.eOrg.Yuri, gm.mTrainOrg[0].mBtlTrain.OrgInfo.Org);
		Assert.True(gm.FlgChk(2));
	}

	[Fact]
	public void TheAlternateArtAndTheLiveryColourChosenAreWornInTheRace()
	{
		cGameMgr gm = Boot(Keys("livery.txt"), 650);
		TrainSelect ts = gm.mMenuSceneMgr.mTrainSelect;
		Assert.Equal(1, ts.IsRev[0]);
		Assert.Equal(1, ts.BodyColor[0]);
		Run(250);
		Assert.Equal(new[] { Define.eOrg.H2000 }, gm.SelTrain);
		Assert.Equal(1, gm.SelTrainColor[0]);
		Assert.Equal(1, gm.mTrainOrg[0].BodyColorIndex);
	}

	[Fact]
	public void AClearedStoryPicksATrainForEachPlayerItListsAndRacesWithThem()
	{
		// story mode, the cleared first book: 1P's cursor on H7011, left to H2000; 2P's on X200, not usable but the story's
		cGameMgr gm = BootSaved(sd => sd.SetClearStory(Define.eStory.eHX200), ToMenu + StoryTrains, 700);
		TrainSelect ts = gm.mMenuSceneMgr.mTrainSelect;
		Assert.Equal(new[] { (int)Define.eOrg.H2000, (int)Define.eOrg.X200 }, new[] { ts.Cur[0], ts.Cur[1] });
		Assert.False(gm.mSaveData.IsUseTrain((int)Define.eOrg.X200));
		Run(300);
		Assert.Equal(new[] { Define.eOrg.H2000, Define.eOrg.X200 }, gm.SelTrain);
		Assert.Equal(Define.eOrg.H2000, gm.mTrainOrg[0].mBtlTrain.OrgInfo.Org);
		Assert.Equal(Define.eOrg.X200, gm.mTrainOrg[1].mBtlTrain.OrgInfo.Org);
	}

	// player/keys/storytrains.txt after the menu
	const string StoryTrains = "500 Return down\n501 Return up\n540 Return down\n541 Return up\n600 LeftArrow down\n601 LeftArrow up\n" +
		"620 LeftArrow down\n621 LeftArrow up\n640 LeftArrow down\n641 LeftArrow up\n660 Return down\n661 Return up\n700 Return down\n701 Return up\n";
}
