/*
 * Runs the script engine on small script texts that ComicMgr loads into ScriptLines, under a game
 * manager that is registered as the singleton by hand. Load writes each text to a temporary comic
 * folder and runs the loading coroutines to completion. Frames then advances every line by whole
 * 1/60 s steps. Tests start a line, step it, and read its point counter, end flag and command
 * cursor.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// ScriptEngine (first-commit code) running script files that ComicMgr loads into ScriptLines.
// The game manager sits on an inactive object, so its boot (Awake) does not run.
public class ScriptTests
{
	/// <summary>
	/// Script i is saved as comic/(4001 + i).txt and queued, and all of them load in one pass. The
	/// folder is deleted afterwards, so any later load finds no files.
	/// </summary>
	internal static ComicMgr Load(params string[] scripts)
	{
		string dir = Path.Combine(Path.GetTempPath(), "h8_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "comic"));

		GameObject go = new GameObject("mgr");
		go.SetActive(false);
		cGameMgr gm = go.AddComponent<cGameMgr>();
		// Any private static cGameMgr field of the singleton base is set to gm, so Instance
		// returns this manager even though its Awake never runs.
		foreach (FieldInfo f in typeof(SingletonMonoBehaviour<cGameMgr>).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
		{
			if (f.FieldType == typeof(cGameMgr)) f.SetValue(null, gm);
		}
		gm.mKeyData[0] = new KeyData();
		gm.ChangeSpeed(1f, 0f, 0f);
		gm.DataPath = dir + "/";
		gm.Loader = go.AddComponent<cAssetLoader>();
		gm.FVTMgr = go.AddComponent<FVT_Mgr>();

		ComicMgr mgr = go.AddComponent<ComicMgr>();
		mgr.ComicKomaTree = new GameObject("tree");
		mgr.mScriptEngine = go.AddComponent<ScriptEngine>();
		Run(mgr.Create());
		for (int i = 0; i < scripts.Length; i++)
		{
			int no = 4001 + i;
			// Spaces become tabs, so the tests can write commands with spaces while the files use
			// tab-separated fields.
			File.WriteAllText(Path.Combine(dir, "comic", no + ".txt"), scripts[i].Replace(' ', '\t'));
			event_data ed = new event_data();
			ed.event_no = no;
			mgr.AddLoadComicData(ed);
		}
		Run(mgr._LoadComicData());
		Directory.Delete(dir, true);
		return mgr;
	}

	/// <summary>
	/// Drains nested IEnumerators depth-first with no waiting. A yielded value that is not an
	/// IEnumerator is simply passed over.
	/// </summary>
	static void Run(IEnumerator e)
	{
		while (e.MoveNext())
		{
			if (e.Current is IEnumerator) Run((IEnumerator)e.Current);
		}
	}

	static void Frames(ComicMgr mgr, int n)
	{
		for (int i = 0; i < n; i++) mgr.UpdateScript(1f / 60f);
	}

	[Fact]
	public void GotoJumpsForwardToTheLabelAndEndScriptEndsTheLine()
	{
		// GOTO_SCRIPT 7 jumps past ADD_POINT 1 and the comment line. ScPoint ends at 10, so only
		// ADD_POINT 10 ran, and END_SCRIPT stopped the line before ADD_POINT 100.
		ComicMgr mgr = Load("GOTO_SCRIPT 7\nADD_POINT 1\n// comment\nLABEL_PT 7\nADD_POINT 10\nEND_SCRIPT\nADD_POINT 100");
		ScriptLine line = mgr.SearchScriptLine(4001);
		line.StartScript();
		Frames(mgr, 1);
		Assert.True(line.IsEnd);
		Assert.Equal(10, line.ScPoint);
	}

	[Fact]
	public void WaitScriptEndHoldsUntilTheStartedScriptsFrameWaitIsOver()
	{
		ComicMgr mgr = Load("START_SCRIPT 4002\nWAIT_SCRIPT_END 4002\nADD_POINT 1\nEND_SCRIPT", "FRAME_WAIT 30\nEND_SCRIPT");
		ScriptLine line = mgr.SearchScriptLine(4001);
		line.StartScript();
		// Script 4002 waits 30 frames. After 25 it is still running and 4001 has not passed
		// WAIT_SCRIPT_END, and by frame 35 both have ended.
		Frames(mgr, 25);
		Assert.False(mgr.SearchScriptLine(4002).IsEnd);
		Assert.Equal(0, line.ScPoint);
		Frames(mgr, 10);
		Assert.True(mgr.SearchScriptLine(4002).IsEnd);
		Assert.True(line.IsEnd);
		Assert.Equal(1, line.ScPoint);
	}

	[Fact]
	public void AFailedTrackCheckJumpsToItsEndMarker()
	{
		// The track check fails here, so the line resumes after END_CHK_POINT 1 and ScPoint is 10
		// rather than 11.
		ComicMgr mgr = Load("CHK_TRACK 1 5\nADD_POINT 1\nEND_CHK_POINT 1\nADD_POINT 10\nEND_SCRIPT");
		ScriptLine line = mgr.SearchScriptLine(4001);
		line.StartScript();
		Frames(mgr, 1);
		Assert.True(line.IsEnd);
		Assert.Equal(10, line.ScPoint);
	}

	[Fact]
	public void UnknownCommandsAreSteppedOverOnePerFrame()
	{
		ComicMgr mgr = Load("NO_SUCH_CMD 1\nNO_SUCH_CMD\nADD_POINT 1\nEND_SCRIPT");
		ScriptLine line = mgr.SearchScriptLine(4001);
		line.StartScript();
		Frames(mgr, 2);
		Assert.False(line.IsEnd);
		// Each unknown command takes one frame, so after two frames the cursor sits on ADD_POINT,
		// which runs with END_SCRIPT on the third frame.
		Assert.Equal(2, line.PutScliptNo);
		Frames(mgr, 1);
		Assert.True(line.IsEnd);
	}

	[Fact]
	public void MissingScriptFileIsNotLoaded()
	{
		ComicMgr mgr = Load("END_SCRIPT");
		event_data ed = new event_data();
		ed.event_no = 4999;
		mgr.AddLoadComicData(ed);
		// This second load runs after Load has deleted the script folder, so 4999 finds no file,
		// and the list keeps only 4001.
		Run(mgr._LoadComicData());
		Assert.Single(mgr.ComicList);
		Assert.Null(mgr.SearchScriptLine(4999));
	}
}
