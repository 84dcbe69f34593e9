using System;
using System.IO;
using UnityEngine;
using Xunit;

// The fifth story's race (stage_tq300, scripts 1400-1405) from the real start (player/), as `Player.exe --keys
// player/keys/events.txt` runs it: trigger boxes (EventChecker types 0-3), the CPU zone, battle points, stations
// (StationCheckerMgr, StationName), rain, the ambient box, the night city (YakeiDoom) and the jump (Rail.DosanData).
// A new game has only story 1 open: the test opens story 5 at the menu with the game's own call, as clearing 1-4 would.
public class EventTests : StartRun
{
	cGameMgr ToStory5(int frame)
	{
		Boot(Keys("events.txt"), 450);
		cGameMgr.Instance.mSaveData.SetOpenStory(Define.eStory.eTQ300);
		return Run(frame - 450);
	}

	// runs until the player's front passes z (at most 600 frames); the highest the front car rose on the way
	float RunTo(cGameMgr gm, float z)
	{
		float top = 0f;
		for (int i = 0; i < 600 && gm.GetTrainOrg(0).GetTop().z < z; i++)
		{
			Run(1);
			top = Mathf.Max(top, gm.GetTrainOrg(0).GetTopTrainBody().BodyPos.transform.position.y);
		}
		return top;
	}

	[Fact]
	public void TheRacePassesEveryBoxZoneAndStationAndTheGoalClearsTheStory()
	{
		cGameMgr gm = ToStory5(740);
		TrainOrg me = gm.GetTrainOrg(0);
		Assert.Equal(new[] { Define.eOrg.H2000, Define.eOrg.TQ300 }, gm.SelTrain);
		// rail 1 (z 100): the rival's box (type 1) and its zone (30 km/h), the jump; the night city placed at load
		Assert.InRange(RunTo(gm, 150f), 1f, 4f);
		Assert.Contains("[UILabel MsgText] TQ300が箱を通った。", mLog.ToString());
		Assert.Equal(30f, gm.GetTrainOrg(1).mBtlTrain.m_CPUProc.param[2]);
		Assert.Equal(-20f, gm.mYakei.CityBG.transform.localPosition.y);
		Assert.Equal(45f, gm.mSceneMgr.SkyCam.fieldOfView);
		Assert.False(gm.ChkBtlPoint(0, 1));
		// rail 2 (z 200): the player's box adds a point, rain with window rain, the station's name
		RunTo(gm, 260f);
		Assert.True(gm.ChkBtlPoint(0, 1));
		Assert.True(gm.mSceneMgr.IsStartRain);
		Assert.Equal(1f, me.GetTopTrainBody().mTrainBodyData.RainRate);
		Assert.Contains("[UILabel NameLabel] 駅前", mLog.ToString());
		// rail 3: the box of either train passes CHK_POINT, the ambient box goes black; rail 4: dry again, the city zooms, the next station
		RunTo(gm, 480f);
		Assert.Contains("[UILabel MsgText] 点が足りた。", mLog.ToString());
		Assert.Equal(1f, gm.mSceneMgr.mSkyObjectCam.SkyBlackBox.material.GetColor(Define.Shader_Color).a);
		Assert.DoesNotContain("点が足りない", mLog.ToString());
		Assert.False(gm.mSceneMgr.IsStartRain);
		Assert.Equal(0f, me.GetTopTrainBody().mTrainBodyData.RainRate, 2);
		Assert.Equal(36f, gm.mSceneMgr.SkyCam.fieldOfView, 1);
		Assert.Contains("[UILabel NameLabel] 終点", mLog.ToString());
		// the goal: cleared, the next story open, both trains usable, saved, the menu
		Run(420);
		Assert.Equal(0, gm.WinTrain);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		Reload(gm);
		Assert.True(gm.mSaveData.IsClearStory(Define.eStory.eTQ300));
		Assert.True(gm.mSaveData.IsOpenStory(Define.eStory.eTQ8500));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.TQ300));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.H2000));
	}

	// a box of the given type around the front of one train (the other runs on the lane beside it); true when it fired
	static bool Fires(cGameMgr gm, int type, int train)
	{
		EventChecker ec = gm.CreateObject("Prefab/EventChecker", gm.transform).GetComponent<EventChecker>();
		ec.mEventCheckerMgr = gm.mComicMgr.mScriptEngine.mEventCheckerMgr;
		ec.EventData = new event_data();
		ec.EventData.event_type = type;
		ec.mBox.size = new Vector3(2f, 2f, 2f);
		ec.transform.position = gm.GetTrainOrg(train).GetTop();
		ec.Chk(1f / 60f);
		return ec.gameObject.activeSelf == false;
	}

	[Fact]
	public void EventTypesPickTheirTrainsTheFirstGoalWinsAndAStationIsPickedAlone()
	{
		cGameMgr gm = ToStory5(800);
		Assert.True(Fires(gm, 0, 0));
		Assert.False(Fires(gm, 0, 1));
		Assert.False(Fires(gm, 1, 0));
		Assert.True(Fires(gm, 1, 1));
		Assert.True(Fires(gm, 2, 0));
		Assert.True(Fires(gm, 2, 1));
		Assert.True(Fires(gm, 3, 1));
		Assert.True(Fires(gm, 3, 0));
		Assert.Equal(1, gm.WinTrain);
		// SetStation / ShowStation arm one station only; ShowStation shows its name; a number past the list arms none
		var st = gm.mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList;
		gm.ShowStation(1);
		Assert.Equal(new[] { false, true }, new[] { st[0].gameObject.activeSelf, st[1].gameObject.activeSelf });
		Assert.Equal("終点", gm.StName.NameLabel.text);
		gm.SetStation(0);
		Assert.Equal(new[] { true, false }, new[] { st[0].gameObject.activeSelf, st[1].gameObject.activeSelf });
		gm.SetStation(2);
		Assert.Equal(new[] { false, false }, new[] { st[0].gameObject.activeSelf, st[1].gameObject.activeSelf });
	}
}
