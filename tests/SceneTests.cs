using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A story scene from the real start (player/keys/scene.txt: script 1000 with its panels, portraits and typed text,
// a key press, a jump, the overlay switch and the skip), then the script engine's and message window's rules on
// scripts that ComicMgr loads, under a game manager whose boot does not run (as tests/ScriptTests.cs).
public class SceneTests : StartRun
{
	[Fact]
	public void TheFirstStorysSceneIsReadHiddenShownAndSkippedToTheRace()
	{
		cGameMgr gm = Boot(Keys("scene.txt"), 760);
		ScriptLine line = gm.mComicMgr.SearchScriptLine(1000);
		Koma[] koma = line.sc.KomaList.ToArray();
		// page 1: panel 0, portrait 1000 and its line typed, the script's music, the script camera; held at WAIT
		Assert.True(koma[0].gameObject.activeSelf && koma[0].Tex.alpha == 1f && !koma[1].gameObject.activeSelf);
		Assert.True(gm.FVTMgr.SearchFVT(1000).gameObject.activeSelf);
		Assert.Equal("X200が先に出た。追いつけるか。", gm.mMsgWnd.MsgText.text);
		Assert.Contains(gm.SoundMgr.BGM_Player, p => p.BGMNo == 100000 && p.IsPlay());
		Assert.True(gm.mComicMgr.mScriptEngine.ChkFlg(8192));
		Assert.False(gm.FlgChk(2));
		// the press (frames 790-792) passed the WAIT and jumped to label 2: the horn, panel 1, portrait 1001
		Run(40);
		AudioPlayer horn;
		Assert.True(gm.mComicMgr.IsSEPlay(1000, 0, out horn));
		Assert.True(koma[1].gameObject.activeSelf);
		Assert.True(gm.FVTMgr.SearchFVT(1001).gameObject.activeSelf);
		Assert.Contains("1000 UnknownCmd!! NEW_CMD", mLog.ToString());
		// Left Shift + Right Shift at 851: the window and portraits hidden; the page wait still holds the first page
		Run(60);
		Assert.False(gm.ShowComic || gm.mMsgWnd.ViewTree.activeInHierarchy || gm.FVTMgr.FVTTree.gameObject.activeInHierarchy);
		Assert.Equal("[FF0000]X200[-]は速い。", gm.mMsgWnd.MsgText.text);
		Assert.Contains("[UILabel Label] 表示をオフにしました", mLog.ToString());
		// shown again at 901; the second page typed after it, waiting for the next press
		Run(100);
		Assert.True(gm.ShowComic && gm.mMsgWnd.ViewTree.activeInHierarchy);
		Assert.Contains("[UILabel MsgText] [FF0000]X200[-]は速い。\\nノッチを入れて追え。\n", mLog.ToString());
		Assert.False(line.IsEnd);
		// the start key at 1001: on to SKIP_END, everything put away (the music fades in 0.5 s), the race started
		Run(80);
		Assert.True(line.IsEnd && gm.FlgChk(2));
		Assert.False(koma[0].gameObject.activeSelf || koma[1].gameObject.activeSelf || gm.mMsgWnd.ShowFlg);
		Assert.False(gm.mComicMgr.mScriptEngine.ChkFlg(8200));
		Assert.DoesNotContain(gm.SoundMgr.BGM_Player, p => p.BGMNo == 100000 && p.IsPlay());
	}

	// スクリプト 4001, 4002 ... を読んだ ComicMgr (ゲーム管理は起動しない、ScriptTests と同じ)、各行を始めたところ
	static ComicMgr Load(params string[] scripts)
	{
		PlayerLoop.Reset();
		ComicMgr mgr = ScriptTests.Load(scripts);
		foreach (ScriptLine l in mgr.ComicList) l.StartScript();
		return mgr;
	}

	// n フレーム: キーを進めてスクリプトを回す。その間のログを返す
	static string Frames(ComicMgr mgr, int n)
	{
		TextWriter out_ = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			for (int i = 0; i < n; i++)
			{
				PlayerLoop.Step();
				mgr.UpdateScript(1f / 60f);
			}
		}
		finally { Console.SetOut(out_); }
		return log.ToString();
	}

	static int Count(string log, string s)
	{
		return log.Split('\n').Count(l => l.Contains(s));
	}

	[Fact]
	public void AFrameRunsAtMost100CommandsAndLabelsAreSearchedForwardOrBackward()
	{
		ComicMgr mgr = Load(string.Concat(Enumerable.Repeat("ADD_POINT 1\n", 150)) + "END_SCRIPT",
			"LABEL_PT 3\nGOTO_SCRIPT 3\nEND_SCRIPT",
			"LABEL_PT 5\nADD_POINT 1\nRETURN_LABEL 5");
		Frames(mgr, 1);
		Assert.Equal(100, mgr.ComicList[0].ScPoint);
		// RETURN_LABEL looks backward: the loop of two commands after the label
		Assert.Equal(50, mgr.ComicList[2].ScPoint);
		// GOTO_SCRIPT looks only forward: not found, it runs again, 100 times a frame
		Assert.Equal(100, Count(Frames(mgr, 1), "4002 No Label!!3"));
		Assert.Equal(150, mgr.ComicList[0].ScPoint);
		Assert.True(mgr.ComicList[0].IsEnd && !mgr.ComicList[1].IsEnd);
		Assert.Equal(100, mgr.ComicList[2].ScPoint);
	}

	[Fact]
	public void AWaitPassesOnTheReleaseOfAFreshPressOnly()
	{
		ComicMgr mgr = Load("FRAME_WAIT 6\nWAIT\nADD_POINT 1\nWAIT\nADD_POINT 10\nEND_SCRIPT");
		ScriptLine line = mgr.ComicList[0];
		// held while FRAME_WAIT ends on a WAIT: that press is stale and its release is swallowed
		Input.Script(KeyCode.Joystick1Button0, 2, 10);
		Input.Script(KeyCode.Joystick1Button0, 14, 16);
		Input.Script(KeyCode.Joystick1Button0, 20, 23);
		Frames(mgr, 12);
		Assert.Equal(0, line.ScPoint);
		Frames(mgr, 4);
		Assert.Equal(1, line.ScPoint);
		// key-down arms, only the release passes
		Frames(mgr, 6);
		Assert.Equal(1, line.ScPoint);
		Frames(mgr, 1);
		Assert.Equal(11, line.ScPoint);
		Assert.True(line.IsEnd);
	}

	[Fact]
	public void TheStartKeysReleaseSkipsEachLineInASkipRegionToItsSkipEnd()
	{
		ComicMgr mgr = Load("SKIP_POINT 1\nWAIT\nADD_POINT 1\nSKIP_END\nADD_POINT 10\nWAIT\nEND_SCRIPT",
			"SKIP_POINT 1\nWAIT\nEND_SCRIPT",
			"WAIT\nEND_SCRIPT");
		Input.Script(KeyCode.Joystick1Button6, 3, 5);
		Frames(mgr, 4);
		Assert.Equal(0, mgr.ComicList[0].ScPoint);
		string log = Frames(mgr, 1);
		Assert.Equal(10, mgr.ComicList[0].ScPoint);
		Assert.False(mgr.ComicList[0].IsSkip || mgr.ComicList[0].IsEnd);
		Assert.Contains("4002 NoSkipPoint!!", log);
		Assert.Equal(1, mgr.ComicList[1].PutScliptNo);
		Assert.Equal(0, mgr.ComicList[2].PutScliptNo);
	}

	[Fact]
	public void AFailingCommandEndsOnlyItsOwnLine()
	{
		ComicMgr mgr = Load("ADD_POINT 1\nADD_POINT\nADD_POINT 10\nEND_SCRIPT", "FRAME_WAIT 2\nADD_POINT 5\nEND_SCRIPT");
		string log = Frames(mgr, 3);
		Assert.Contains("4001cmd:1 ", log);
		Assert.True(mgr.ComicList[0].IsEnd);
		Assert.Equal(1, mgr.ComicList[0].ScPoint);
		Assert.True(mgr.ComicList[1].IsEnd);
		Assert.Equal(5, mgr.ComicList[1].ScPoint);
	}

	[Fact]
	public void TheMessageWindowTypesColourHoldsThePageWaitAndScrollsAPage()
	{
		Load();
		MsgWnd w = Resources.Blank("MsgWnd").AddComponent<MsgWnd>();
		w.SetMsg("<FC#FF0000000>X200</FC>は速い。<WAIT001>\n<PAGE>追え。");
		int held = 0;
		for (int i = 0; i < 200 && !w.IsEnd(); i++)
		{
			PlayerLoop.Step();
			w.Sync(1f / 60f);
			if (w.MsgText.text == "[FF0000]X200[-]は速い。") held++;
		}
		Assert.True(w.IsEnd());
		Assert.Equal("[FF0000]X200[-]は速い。\n追え。", w.MsgText.text);
		// <WAIT001>: one second
		Assert.InRange(held, 60, 63);
		// <PAGE>: up PageShowFont + 1 lines of BR_Size
		Assert.Equal(4 * 46f, w.MsgText.transform.localPosition.y);
	}
}
