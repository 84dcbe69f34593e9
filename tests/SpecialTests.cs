using System;
using System.IO;
using UnityEngine;
using Xunit;

// The special moves (Space / Enter, Controll.SpCmd) from the real start (player/keys/special_*.txt) in line mode on the
// first stage, and the scripts that show their cut-ins (base_load_comic: in line mode every listed script loads).
// The trains are not usable on a new game: each test sets its train usable with its own call once the menu is up.
public class SpecialTests : StartRun
{
	cGameMgr Start(string keys, Define.eOrg org, int frames, Action<string> prepare = null)
	{
		cGameMgr gm = Boot(Keys(keys), 480, prepare);
		gm.mSaveData.UseTrain(org);
		Run(frames - 480);
		Assert.Equal(org, gm.mTrainOrg[0].mBtlTrain.OrgInfo.Org);
		return gm;
	}

	static ScriptLine Line(cGameMgr gm, int no)
	{
		return gm.mComicMgr.SearchScriptLine(no);
	}

	// the script runs and its one panel (the cut-in, a blank picture) is up
	static void CutIn(cGameMgr gm, int no)
	{
		ScriptLine l = Line(gm, no);
		Assert.True(l.IsStart && !l.IsEnd, no + " runs");
		Koma k = l.sc.KomaList[0];
		Assert.True(k.gameObject.activeSelf && k.Tex.mainTexture != null, no + " shows its cut-in");
	}

	[Fact]
	public void TheTurbineTrainsStartTheirScriptsAndTheGasTurbineRaisesTheNotchCeiling()
	{
		cGameMgr gm = Start("special_h4050.txt", Define.eOrg.H4050, 930);
		BtlTrain bt = gm.mTrainOrg[0].mBtlTrain;
		// line mode loads every script base_load_comic lists, the special moves' among them, with known commands only
		Assert.Contains(37023, gm.mBaseLoadComic);
		foreach (int no in gm.mBaseLoadComic) Assert.NotNull(Line(gm, no));
		Assert.DoesNotContain("UnknownCmd", mLog.ToString());
		CutIn(gm, 36999);
		Assert.True(bt.IsGasTarbin() && bt.ChkFlg(0x02000000ul));
		Assert.Equal(1.2f, bt.m_GasTarbinPower);
		Assert.Equal(gm.mTrainOrg[0].NormMaxSpeed * 1.2f, gm.mTrainOrg[0].NotchMaxSpeed, 4);
		// Space with the turbine on: 36997's cut-away holds every train, then lets them go
		Run(130);
		CutIn(gm, 36997);
		Assert.False(gm.TrainUpdate);
		float km = gm.ToKm(gm.mTrainOrg[0].GetSpeed());
		Run(20);
		Assert.Equal(km, gm.ToKm(gm.mTrainOrg[0].GetSpeed()));
		Run(130);
		Assert.True(Line(gm, 36997).IsEnd && gm.TrainUpdate);
		Assert.True(gm.ToKm(gm.mTrainOrg[0].GetSpeed()) > km);

		// JR2000: 3997 once a run; KQ21XX: 21990 (line mode)
		gm = Start("special_jr2000.txt", Define.eOrg.JR2000, 930);
		CutIn(gm, 3997);
		Assert.True(gm.mTrainOrg[0].mBtlTrain.IsGasTarbin());
		Run(150);
		Assert.True(Line(gm, 3997).IsEnd);
		gm = Start("special_kq.txt", Define.eOrg.KQ21XX, 930);
		CutIn(gm, 21990);
		Assert.False(Line(gm, 21992).IsStart);
		Assert.True(gm.mTrainOrg[0].mBtlTrain.IsGasTarbin());
	}

	[Fact]
	public void TheUVBoostFillsTheGaugeUntilItOverflowsAndCools()
	{
		// a straight long enough for the gauge (rails 1 to 3, to z 3437.5) and no goal box (the test's own stage)
		cGameMgr gm = Start("special_arban.txt", Define.eOrg.Arban21000R, 900, d =>
		{
			string p = d + "stage_hx200/stagedata.txt";
			string t = File.ReadAllText(p).Replace("Rail:\t2\n", "Rail:\t4\n").Replace("3\t1001\t1", "3\t1001\t-1");
			string rails = "";
			for (int r = 1; r <= 3; r++)
			{
				rails += r + "\t1\t2\t-\t0\t0\t" + (r < 3 ? (r + 1).ToString() : "-") + "\t";
				for (int i = 0; i < 80; i++) rails += (i > 0 ? " " : "") + "0,0," + (450f + (r - 1) * 1000f + i * 12.5f);
				rails += "\n";
			}
			int a = t.IndexOf("\n1\t1\t2\t") + 1;
			File.WriteAllText(p, t.Substring(0, a) + rails + t.Substring(t.IndexOf("\n", a) + 1));
		});
		UVFire uv = gm.TrainUI.mUVFire;
		BtlTrain bt = gm.mTrainOrg[0].mBtlTrain;
		CutIn(gm, 21000);
		Assert.Equal(1, uv.RB26Cnt);
		Assert.Equal(1.15f, bt.m_GasTarbinPower, 3);
		Assert.True(bt.IsScriptSpeed());
		// the boost holds 180 km/h, over the notch's maximum: the gauge fills
		Run(300);
		Assert.Equal(180f, gm.ToKm(bt.m_TrainOrg_Add), 0);
		Assert.InRange(uv.OverSprite.fillAmount, 0.05f, 0.99f);
		Assert.Equal(0, uv.BombCnt);
		// full: bomb 1, script 21002 ends the boost and hands the speed back, the gauge cools
		Run(310);
		Assert.Equal(1, uv.BombCnt);
		Assert.True(Line(gm, 21002).IsStart);
		Assert.True(uv.IsCooling);
		Assert.False(bt.IsGasTarbin() || bt.IsScriptSpeed());
		// Space while cooling: nothing
		Assert.False(Line(gm, 21003).IsStart);
	}

	[Fact]
	public void Mu2000SoundsTheHornAndWorksItsDoorAndAE86TogglesTheBlindAttack()
	{
		cGameMgr gm = Start("special_mu2000.txt", Define.eOrg.Mu2000, 884);
		Mu2000Body body = Assert.IsType<Mu2000Body>(gm.mTrainOrg[0].GetTopTrainBody().mTrainBodyData);
		// Space: the horn
		Assert.True(body.HoneSource.isPlaying);
		Assert.Equal(gm.SoundMgr.MuHone, body.HoneSource.clip);
		// the model starts with its front door at the end of the opening move, so Enter first shuts it (36993)
		Assert.True(body.IsDoorOpen());
		Run(26);
		Assert.False(Line(gm, 36995).IsStart);
		CutIn(gm, 36993);
		Run(150);
		Assert.False(body.IsDoorOpen());
		Run(100);
		CutIn(gm, 36995);
		Assert.True(body.IsDoorOpen());

		gm = Start("special_ae86.txt", Define.eOrg.AE86, 930);
		Assert.True(gm.mTrainOrg[0].IsBlind);
		Assert.Equal(0f, gm.mComicMgr.mScriptEngine.BlindAtkPer.GetLast());
		Run(100);
		Assert.False(gm.mTrainOrg[0].IsBlind);
		Assert.Equal(1f, gm.mComicMgr.mScriptEngine.BlindAtkPer.GetLast());
	}

	[Fact]
	public void DekiStartsTheGNDriveThenTransamAndEachRaisesTheTurbo()
	{
		cGameMgr gm = Start("special_deki.txt", Define.eOrg.Deki, 930);
		TrainBodyData body = gm.mTrainOrg[0].GetTopTrainBody().mTrainBodyData;
		CutIn(gm, 37000);
		Assert.True(body.IsGNDriveNow() && !body.IsUseTransamNow());
		// the gauges: GN on, Transam still off
		Assert.True(gm.TrainUI.mDekiUI.GN.IsActive && !gm.TrainUI.mDekiUI.Transam.IsActive);
		Run(60);
		Assert.Equal(1.1f, gm.mTrainOrg[0].mBtlTrain.NotchPer, 3);
		Run(40);
		CutIn(gm, 37005);
		Assert.True(body.IsUseTransamNow() && gm.TrainUI.mDekiUI.Transam.IsActive);
		Run(60);
		Assert.Equal(1.2f, gm.mTrainOrg[0].mBtlTrain.NotchPer, 3);
	}

	[Fact]
	public void DriftingOnACurveChargesTheMaroonStarAndSpaceSpendsTenOfItForABoostLevel()
	{
		cGameMgr gm = Boot(Keys("special_maroon.txt"), 480);
		gm.mSaveData.SetOpenStory(Define.eStory.eE233);
		gm.mSaveData.UseTrain(Define.eOrg.H7001);
		Run(1860 - 480);
		TrainOrg t = gm.mTrainOrg[0];
		BtlTrain bt = t.mBtlTrain;
		MaroonStar ms = gm.TrainUI.MaroonStar;
		Assert.Equal(Define.eOrg.H7001, bt.OrgInfo.Org);
		Assert.True(ms.gameObject.activeSelf);
		// drifting on the straights charges nothing, on the curves of rails 3 and 4 it does
		Assert.True(t.BodyList[0].IsDrift());
		Assert.Equal(0f, bt.MaroonStarParam);
		Run(2260 - 1860);
		float charge = bt.MaroonStarParam;
		Assert.InRange(charge, 3f, 9.9f);
		// Space below 10: ignored
		Run(20);
		Assert.Equal(charge, bt.MaroonStarParam);
		Assert.Equal(0, ms.MaroonLv);
		// the rule: a drift ratio at or below the line (1.03) charges nothing; charging stops once 30 is passed
		bt.UpdateMaroonStar(1f, 1.03f);
		Assert.Equal(charge, bt.MaroonStarParam);
		while (bt.MaroonStarParam < 30f) bt.UpdateMaroonStar(1f, 1.1f);
		float full = bt.MaroonStarParam;
		bt.UpdateMaroonStar(1f, 1.1f);
		Assert.Equal(full, bt.MaroonStarParam);
		// Space: exactly 10 spent, level 1, the turbo eases to 1.01 over a second; again: level 2, 1.02
		Run(80);
		Assert.Equal(full - 10f, bt.MaroonStarParam, 3);
		Assert.Equal(1, ms.MaroonLv);
		Assert.Equal(1.01f, bt.NotchPer, 3);
		Run(100);
		Assert.Equal(full - 20f, bt.MaroonStarParam, 3);
		Assert.Equal(2, ms.MaroonLv);
		Assert.Equal(1.02f, bt.NotchPer, 3);
	}
}
