using System;
using System.IO;
using UnityEngine;
using Xunit;

// The CPU rival's steering by rail flags (TrainBody.ChkRailFlgEx: the front car of a CPU train, manager flag 4) from the
// real start, as player/keys/cpu.txt runs it: story 3 replayed with JR2000 (tilt count 2) picked for 2P.
public class CpuTests : StartRun
{
	static int[] Lanes(TrainBody b)
	{
		return new[] { b.pTrack(0).FrontWheel.NowRail.BoneNo / 100, b.pTrack(1).FrontWheel.NowRail.BoneNo / 100 };
	}

	static int RailNo(TrainBody b)
	{
		return b.pTrack(0).FrontWheel.NowRail.Parent.RailIndex;
	}

	[Fact]
	public void TheRivalChangesLaneAtRailFlag24AndTiltsAtRailFlag9()
	{
		// the test's own stage change: the player starts on lane 0, so lane 1 beside the rival is free
		cGameMgr gm = Boot(Keys("cpu.txt"), 480, d =>
		{
			string p = d + "stage_tq5050/stagedata.txt";
			File.WriteAllText(p, File.ReadAllText(p).Replace("Start:\t2\n0\t100\t0", "Start:\t2\n0\t0\t0"));
		});
		// story 3 open and cleared (story progress: its train select), JR2000 usable (a purchase check: the test's call)
		gm.mSaveData.SetOpenStory(Define.eStory.eTQ5050);
		gm.mSaveData.SetClearStory(Define.eStory.eTQ5050);
		gm.mSaveData.UseTrain(Define.eOrg.JR2000);
		Run(1690 - 480);
		TrainOrg cpu = gm.GetTrainOrg(1);
		TrainBody b = cpu.GetTopTrainBody();
		Assert.Equal(Define.eOrg.JR2000, cpu.mBtlTrain.OrgInfo.Org);
		Assert.Equal(2, cpu.GetMaxHuriko());
		Assert.Equal(new[] { 2, 2 }, Lanes(b));
		// rail 2's flag 24 (on the last lane, travelling forward: ChkLeft_Rail): the front bogie onto lane 1, the car diagonal
		Run(50);
		Assert.Equal(2, RailNo(b));
		Assert.Equal(new[] { 1, 2 }, Lanes(b));
		Assert.True(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && !b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_LINE_CNG));
		// no tilt up to rail 5 (drifting, the curve of rail 4 does not tilt it); rail 5's flag 9 tilts it to -HurikoCnt
		for (int f = 1740; RailNo(b) < 5; f += 5)
		{
			Assert.True(f < 2100 && b.GetHuriko() == 0, f + " " + b.GetHuriko());
			Run(5);
		}
		Run(10);
		Assert.Equal(-2, b.GetHuriko());
		Assert.Equal(new[] { 1, 2 }, Lanes(b));
	}
}
