using System;
using UnityEngine;
using Xunit;

// Story 3 (eTQ5050, stage_tq5050) from the real start: derailing, clashes, the CPU rival and a stopped train's loss, as
// `Player.exe --keys player/keys/derail.txt` and `stopped.txt` run them. The third book is opened in the menu by the
// game's own save data (story progress), as a cleared story 2 would leave it.
public class RivalTests : StartRun
{
	cGameMgr Start(string keys)
	{
		cGameMgr gm = Boot(Keys(keys), 480);
		gm.mSaveData.SetOpenStory(Define.eStory.eTQ5050);
		return gm;
	}

	static int Lane(TrainOrg o)
	{
		return o.GetTopTrainBody().pTrack(0).FrontWheel.NowRail.BoneNo / 100;
	}

	[Fact]
	public void TheRivalClashesAlongsideTheCurveTakenTooFastDerailsADriftThenFliesAndTheStoryIsWon()
	{
		cGameMgr gm = Start("derail.txt");
		Run(760 - 480);
		TrainOrg me = gm.GetTrainOrg(0), cpu = gm.GetTrainOrg(1);
		// script 1200's SET_CPU_MODE: the rival leads (eCPU_TOP, 20..60 ahead)
		Assert.Equal(Define.eCPU.eCPU_TOP, cpu.mBtlTrain.m_CPUProc.m_CPU);
		Assert.Equal(new float[] { 20f, 60f, 40f, 20f, 60f }, cpu.mBtlTrain.m_CPUProc.param);
		Run(1400 - 760);
		// rail 1's CPU zone: the rival trails in the band 10..40 behind the player's front, alongside
		Assert.Equal(Define.eCPU.eCPU_BTM_AND_SPEED, cpu.mBtlTrain.m_CPUProc.m_CPU);
		Assert.Equal(Define.eTrainBtlPos.eTP_Btm, gm.mControll.mCPURoot.mTrainPos);
		Assert.InRange(gm.mControll.mCPURoot.train_len, 10f, 40f);
		// rail 2's flag 24 turns the rival towards lane 1: the clash with the player fails its change (it stays on lane 2)
		Run(30);
		Assert.True(cpu.GetTopTrainBody().ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_LINE_CNG));
		float me0 = gm.ToKm(me.GetSpeed()), cpu0 = gm.ToKm(cpu.GetSpeed());
		Run(30);
		// SwapSpeed by race position: the slower trailing rival drops, the player gains
		Assert.Equal(2, Lane(cpu));
		Assert.True(gm.ToKm(me.GetSpeed()) > me0 + 3f && gm.ToKm(cpu.GetSpeed()) < cpu0 - 10f, me0 + " " + cpu0 + " -> " + gm.ToKm(me.GetSpeed()) + " " + gm.ToKm(cpu.GetSpeed()));
		// rail 3's CPU zone: the rival leads again (eCPU_TOP)
		Run(60);
		Assert.Equal(Define.eCPU.eCPU_TOP, cpu.mBtlTrain.m_CPUProc.m_CPU);
		// the curve of rail 4 at about 62 km/h: the push builds up to its limit (NowOutRun), past 0.25 the car runs on one
		// wheel, at the limit the first car derails to the right (train flag 32: the drag); the drift started then makes
		// it fly (CLASH_FLY) until it lands back on the rails
		float top = 0f, km = 0f, low = 999f;
		bool wheel = false, derail = false, fly = false, back = false;
		for (int f = 1520; f < 1800; f += 4)
		{
			Run(4);
			TrainBody b = me.GetTopTrainBody();
			top = Mathf.Max(top, Mathf.Abs(b.m_OutParam));
			Assert.True(Mathf.Abs(b.m_OutParam) <= me.NowOutRun);
			wheel |= b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_WHEEL);
			if (!derail && b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_R_OUT))
			{
				derail = true;
				km = gm.ToKm(me.GetSpeed());
				Assert.True(me.mBtlTrain.ChkFlg(32ul));
			}
			if (derail) low = Mathf.Min(low, gm.ToKm(me.GetSpeed()));
			fly |= b.IsOutRun() && b.IsDrift() && b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY);
			back |= fly && !b.IsOutRun() && !b.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_FLY);
		}
		Assert.True(wheel && derail && top > 0.5f, top + "");
		Assert.True(low < km - 20f, km + " " + low);
		Assert.True(fly && back);
		// rail 5's flag 9 puts the rival (no tilt count) on one wheel; the player reaches the goal first: script 1201 clears
		// the story, opens the next, unlocks its two trains and saves
		bool one = false;
		for (int f = 1800; f < 1960; f += 4)
		{
			Run(4);
			one |= cpu.GetTopTrainBody().ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R);
		}
		Assert.True(one);
		Run(2150 - 1960);
		Assert.Equal(0, gm.WinTrain);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Reload(gm);
		Assert.True(gm.mSaveData.IsClearStory(Define.eStory.eTQ5050));
		Assert.True(gm.mSaveData.IsOpenStory(Define.eStory.eTQ5000));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.H4050) && gm.mSaveData.IsUseTrain((int)Define.eOrg.TQ5050));
	}

	[Fact]
	public void TheLaneChangeIntoTheObstaclesStopsTheTrainScript2992RunsAndTheRivalWins()
	{
		cGameMgr gm = Start("stopped.txt");
		Run(1510 - 480);
		TrainOrg me = gm.GetTrainOrg(0);
		// the sound object only touches (a hit spark at its place), the stop object stops the car and turns it round
		bool touch = false;
		for (int f = 1510; f < 1560; f += 2)
		{
			Run(2);
			touch |= Mathf.Abs(me.GetTopTrainBody().mTrainBodyData.BodyHitParticle.transform.position.z - 562.5f) < 2f;
		}
		Assert.True(touch);
		Assert.Equal(0, Lane(me));
		Assert.True(me.GetTopTrainBody().ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_CLASH_STOP));
		Assert.True(gm.ToKm(me.GetSpeed()) < 1f);
		// once the first car's own speed is gone: NoRun (train flag 256, manager flag 16) before the rival's goal, then the
		// rival reaches the goal and script 2992 changes scene
		while (!me.mBtlTrain.ChkFlg(256ul))
		{
			Run(5);
		}
		Assert.True(gm.FlgChk(16));
		Assert.Equal(-1, gm.WinTrain);
		Run(60);
		Assert.Equal(1, gm.WinTrain);
		Run(100);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Assert.False(gm.mSaveData.IsClearStory(Define.eStory.eTQ5050));
	}
}
