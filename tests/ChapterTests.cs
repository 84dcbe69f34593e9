using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Chapter ends from the real start (player/keys/chapter4.txt: the fourth book's race won, its goal script clears the
// story, opens the next, makes its trains usable, saves and goes back to the menu), and the stages and scripts that
// story_tbl names and the scripts base_load_comic lists, read by the game's own StageTblMgr and ComicMgr.
public class ChapterTests : StartRun
{
	[Fact]
	public void TheFourthChapterEndClearsOpensUnlocksSavesAndReturnsToTheMenu()
	{
		cGameMgr gm = Boot(Keys("chapter4.txt"), 480);
		// story progress of a game that reached the fourth book, set by the game's own save data in the menu
		gm.mSaveData.SetOpenStory(Define.eStory.eTQ5000);
		Assert.False(gm.mSaveData.IsUseTrain((int)Define.eOrg.H8200));
		Run(420);
		Assert.Equal(Define.eStory.eTQ5000, gm.mStageTblMgr.Story);
		Assert.Equal(new[] { Define.eOrg.H8200, Define.eOrg.TQ5000 }, gm.SelTrain);
		Assert.True(gm.FlgChk(2));
		Run(750);
		Assert.Equal(0, gm.WinTrain);
		Assert.True(gm.mMenuSceneMgr.IsInit);
		// the file holds the flags: read back over reset defaults
		Assert.True(File.Exists(Path.Combine(mGame, "SystemSS.dat")));
		Reload(gm);
		Assert.True(gm.mSaveData.IsClearStory(Define.eStory.eTQ5000));
		Assert.True(gm.mSaveData.IsOpenStory(Define.eStory.eTQ300));
		Assert.False(gm.mSaveData.IsOpenStory(Define.eStory.eTQ8500));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.H8200));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.TQ5000));
	}

	[Fact]
	public void EveryStoryStageAndTheScriptsARaceLoadsOpen()
	{
		string game = Path.Combine(Path.GetTempPath(), "ch_" + Guid.NewGuid().ToString("N"));
		GameFolder.Make(FindData(), game);
		Application.SetGameFolder(game);
		GameObject go = new GameObject("mgr");
		go.SetActive(false);
		cGameMgr gm = go.AddComponent<cGameMgr>();
		foreach (FieldInfo f in typeof(SingletonMonoBehaviour<cGameMgr>).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
		{
			if (f.FieldType == typeof(cGameMgr)) f.SetValue(null, gm);
		}
		gm.DataPath = game + "/InGameData/";
		gm.Loader = go.AddComponent<cAssetLoader>();
		foreach (string n in new[] { "LoadStoryTbl", "LoadBaseComic" })
		{
			for (IEnumerator it = (IEnumerator)typeof(cGameMgr).GetMethod(n, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gm, null); it.MoveNext(); ) { }
		}
		StageTblMgr stage = go.AddComponent<StageTblMgr>();
		ComicMgr comic = go.AddComponent<ComicMgr>();
		MethodInfo load = typeof(ComicMgr).GetMethod("LoadComic", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal(7, gm.mStoryTbl.Count);
		foreach (StoryTbl st in gm.mStoryTbl)
		{
			Assert.True(stage.Open(gm.Loader.LoadString(st.StageDataName, "stagedata")), st.StageDataName);
			Assert.Equal(st.Story, stage.Story);
			// a start for each of the story's trains, a goal for the race and line mode
			Assert.True(stage.RailPos.Length >= st.TrainList.Count, st.StageDataName);
			Assert.Contains(stage.EventDataList, e => e.event_type == 3);
			foreach (event_data e in stage.EventDataList)
			{
				ComicScript sc = (ComicScript)load.Invoke(comic, new object[] { e.event_no });
				Assert.True(sc != null && sc.IsLoad && sc.ScriptCmdList.Length > 0, st.StageDataName + " " + e.event_no);
			}
		}
		// and the scripts that base_load_comic loads for every stage
		foreach (int no in gm.mBaseLoadComic)
		{
			ComicScript sc = (ComicScript)load.Invoke(comic, new object[] { no });
			Assert.True(sc != null && sc.IsLoad && sc.ScriptCmdList.Length > 0, "base " + no);
		}
		Directory.Delete(game, true);
	}
}
