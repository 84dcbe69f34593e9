using System;
using UnityEngine;
using Xunit;

// Story 2's stage (stage_e233: three lanes, curves with cant, rail flags, a bridge) from the real start: driving,
// lane changes and drift, the one-wheel drift and the tilt (Controll, TrainOrg, TrainBody), as `Player.exe --keys
// player/keys/drive.txt`, lanes.txt and tilt.txt run them.
public class DriveTests : StartRun
{
	// The story 2 part of a key script (its lines from frame 2000 on) played 1600 frames earlier, on a new game whose
	// story 2 the test opens by its own call (story progress, not a purchase check), as story 1's clear would
	cGameMgr Story2(string name, int frames, Func<string, bool> keep = null)
	{
		string keys = ToMenu;
		foreach (string l in Keys(name).Split('\n'))
		{
			int n;
			string[] f = l.Split(' ');
			if (int.TryParse(f[0], out n) && n >= 2000 && (keep == null || keep(l))) keys += (n - 1600) + l.Substring(f[0].Length) + "\n";
		}
		return BootSaved(sd => sd.SetOpenStory(Define.eStory.eE233), keys, frames);
	}

	static int Lane(TrainBody b, int track)
	{
		return b.pTrack(track).FrontWheel.NowRail.BoneNo / 100;
	}

	[Fact]
	public void TheThrottleClimbsTheNotchTableCoastBrakeAndEmergencyBrakeSlowTheTrainAndItWinsStory2()
	{
		cGameMgr gm = Story2("drive.txt", 995);
		TrainOrg org = gm.GetTrainOrg(0);
		BtlTrain bt = org.mBtlTrain;
		// the throttle since 700: a notch of H7011's table, the speed under that notch's ceiling (40 60 80 100 120 km/h)
		Assert.Equal(Define.eStory.eE233, gm.mStageTblMgr.Story);
		Assert.InRange(bt.Notch, 1, 5);
		Assert.Equal(gm.DSpeed(new[] { 0f, 40f, 60f, 80f, 100f, 120f }[bt.Notch]), org.NotchMaxSpeed, 4);
		Assert.InRange(bt.m_TrainOrg_Add, 0.5f, org.NotchMaxSpeed);
		// coasting: notch 0, the speed falls only a little
		Run(10);
		Assert.Equal(0, bt.Notch);
		float add = bt.m_TrainOrg_Add;
		Run(45);
		Assert.InRange(bt.m_TrainOrg_Add, add - 0.01f, add - 0.0001f);
		add = bt.m_TrainOrg_Add;
		// the brake held (flag 2 only), its time adding up frame by frame toward Second_Breake; reset once let go
		Run(15);
		Assert.Equal(2ul, bt.m_Flg & 6);
		Assert.True(bt.m_Breake_Frame > 0f);
		Assert.True(bt.m_TrainOrg_Add < add - 0.05f);
		Run(15);
		Assert.Equal(0ul, bt.m_Flg & 6);
		Assert.Equal(0f, bt.m_Breake_Frame);
		add = bt.m_TrainOrg_Add;
		// the emergency brake held (flags 2 and 4), more a frame than the brake
		Run(22);
		Assert.Equal(6ul, bt.m_Flg & 6);
		Assert.True(bt.m_TrainOrg_Add < add - 0.1f);
		Run(8);
		Assert.Equal(0ul, bt.m_Flg & 6);
		// the throttle again: past the rival to the goal; script 1101 clears story 2, opens story 3, unlocks its trains
		Run(1750);
		Assert.Equal(0, gm.WinTrain);
		Assert.True(gm.mSaveData.IsClearStory(Define.eStory.eE233));
		Assert.True(gm.mSaveData.IsOpenStory(Define.eStory.eTQ5050));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.H7011) && gm.mSaveData.IsUseTrain((int)Define.eOrg.E233));
	}

	[Fact]
	public void LaneChangesDriftOnTheCurveBackDriftAndTheOneWheelDriftKnockedBackByItsRailFlag()
	{
		cGameMgr gm = Story2("lanes.txt", 1020);
		TrainOrg org = gm.GetTrainOrg(0);
		TrainBody b = org.BodyList[0];
		// the right drift at about 32 km/h was refused
		Assert.True(b.SaveSpeed < 1f);
		Assert.Equal(new[] { 1, 1 }, new[] { Lane(b, 0), Lane(b, 1) });
		// the first right tap: the front bogie on lane 2, the car diagonal (drift, but no bonus on a straight)
		Run(465);
		Assert.Equal(new[] { 2, 1 }, new[] { Lane(b, 0), Lane(b, 1) });
		Assert.True(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT));
		Assert.Equal(1f, org.DriftAddPer());
		// the second: the rear after it; left twice: back on lane 1
		Run(45);
		Assert.Equal(new[] { 2, 2 }, new[] { Lane(b, 0), Lane(b, 1) });
		Run(90);
		Assert.Equal(new[] { 1, 1 }, new[] { Lane(b, 0), Lane(b, 1) });
		// rail 2 (no drift): the right tap at 1700 refused
		Run(100);
		Assert.Equal(2, b.pTrack(0).FrontWheel.NowRail.Parent.RailIndex);
		Assert.Equal(new[] { 1, 1 }, new[] { Lane(b, 0), Lane(b, 1) });
		Assert.False(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CNG_F_TRACK, TrainBody.eTrailBtlFlg.eTBF_CNG_B_TRACK));
		// the curve: rear bogie first (stick down), the car diagonal through the curve with the drift bonus
		Run(90);
		Assert.Equal(3, b.pTrack(0).FrontWheel.NowRail.Parent.RailIndex);
		Assert.Equal(new[] { 1, 2 }, new[] { Lane(b, 0), Lane(b, 1) });
		Assert.True(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT) && b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_BR_MOVE));
		Assert.True(org.DriftAddPer() > 1.05f);
		// the back drift
		Run(22);
		Assert.True(org.Drift2Per() > 1.05f);
		Run(38);
		Assert.Equal(new[] { 1, 1 }, new[] { Lane(b, 0), Lane(b, 1) });
		// the one-wheel drift on rail 5 (stick up), knocked back onto both wheels on rail 6 (rail flag 23)
		Run(230);
		Assert.True(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R));
		Run(80);
		Assert.Equal(6, b.pTrack(0).FrontWheel.NowRail.Parent.RailIndex);
		Assert.True(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_ONE_CLASH));
		Run(30);
		Assert.False(b.IsOneWheelDrift());
		// rail 7, the bridge (train flag 1024); then the goal
		Run(50);
		Assert.True(org.mBtlTrain.ChkFlg(1024ul));
		Run(400);
		Assert.Equal(0, gm.WinTrain);
	}

	[Fact]
	public void AOneTrackTrainSlidesOnItsBogieThroughTheCurveWithTheBonusAndStraightens()
	{
		// MIZ1000's unlock is story progress (every story cleared), so the test may set it, as slide.txt says
		cGameMgr gm = BootSaved(sd => { sd.SetOpenStory(Define.eStory.eE233); sd.UseTrain(Define.eOrg.MIZ1000); }, Keys("slide.txt"), 1670);
		TrainOrg org = gm.GetTrainOrg(0);
		TrainBody b = org.BodyList[0];
		Assert.Equal(Define.eOrg.MIZ1000, org.mBtlTrain.OrgInfo.Org);
		Assert.True(org.IsOneTrack());
		Assert.True(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R) && b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT));
		Assert.Equal(1, Lane(b, 0));
		Run(280);
		Assert.Equal(3, b.pTrack(0).FrontWheel.NowRail.Parent.RailIndex);
		Assert.True(org.DriftAddPer() > 1.05f);
		Run(100);
		Assert.False(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R, TrainBody.eTrailBtlFlg.eTBF_DRIFT));
	}

	// TrainOrg.IsSpeedMin: a saved speed within ±GameSpeed refuses every lane change and one-wheel drift of the player;
	// the script path (no_speed) does not ask
	[Fact]
	public void TheMinimumLaneChangeSpeedIsTheGameSpeedEitherWayAndScriptsPassIt()
	{
		// lanes.txt with the throttle only, about 56 km/h
		cGameMgr gm = Story2("lanes.txt", 1440, l => !l.Contains("Button4") && !l.Contains("Button5"));
		TrainOrg org = gm.GetTrainOrg(0);
		TrainBody b = org.BodyList[0];
		b.SaveSpeed = 0.99f;
		Assert.False(org.ChkRight_Rail(0, 0f));
		Assert.False(org.ChkLeft_Rail(0, 0f));
		org.ChkRight_Rail(0, -1f);
		Assert.False(b.IsOneWheelDrift());
		b.SaveSpeed = -0.99f;
		Assert.False(org.ChkRight_Rail(0, 0f));
		gm.ChangeSpeed(2f, 0f, 0f);
		b.SaveSpeed = 1.5f;
		Assert.False(org.ChkRight_Rail(0, 0f));
		gm.ChangeSpeed(1f, 0f, 0f);
		Assert.True(org.ChkRight_Rail(0, 0f), "1.5 at game speed 1");
		Assert.True(b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CNG_F_TRACK));
		Run(60);
		b.SaveSpeed = 0f;
		Assert.True(org.ChkLeft_Rail(0, 0f, true), "script");
	}

	[Fact]
	public void JR2000TiltsOneStepAPushUpToItsCountAndTheSecondCarFollows()
	{
		// JR2000 is purchase-checked: the test makes it usable by its own call (and opens story 2), as tilt.txt says
		cGameMgr gm = BootSaved(sd => { sd.SetOpenStory(Define.eStory.eE233); sd.UseTrain(Define.eOrg.JR2000); }, Keys("tilt.txt"), 1875);
		TrainOrg org = gm.GetTrainOrg(0);
		Assert.True(gm.IsFreeRunMode());
		Assert.Equal(Define.eOrg.JR2000, org.mBtlTrain.OrgInfo.Org);
		Assert.Equal(2, org.mBtlTrain.OrgInfo.pNotch_Info.HurikoCnt);
		// the right curve: a right push tilts -1; three pushes stop at -2
		Assert.Equal(-1, org.BodyList[0].GetHuriko());
		Run(25);
		Assert.Equal(-2, org.BodyList[0].GetHuriko());
		Run(30);
		Assert.Equal(-2, org.BodyList[1].GetHuriko());
		// the left curve: five left pushes stop at 2, and the train stays on the rails
		Run(160);
		Assert.Equal(2, org.BodyList[0].GetHuriko());
		Assert.Equal(4, org.BodyList[0].pTrack(0).FrontWheel.NowRail.Parent.RailIndex);
		Assert.False(org.mBtlTrain.ChkFlg(32ul));
	}
}
