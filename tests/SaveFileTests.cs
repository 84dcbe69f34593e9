/*
 * Checks SaveData's flag and option rules on fresh objects, then the save and record files,
 * written and read through a game manager from NewMgr. Each manager gets its own empty game
 * folder, so a file one test writes can't reach another. Save and Load go through SystemSS.dat
 * under GetAppPath. SaveRecord and LoadRecord go through the Record subfolder. Every test builds
 * its own objects and shares no state with the others.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process (objects, game folder, singletons), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// SaveData's flag rules (first-commit code over cBit32Array) and the save files cGameMgr writes with Encry:
// SystemSS.dat and the time-attack records. The game manager sits on an inactive object, so its boot does not run.
public class SaveFileTests
{
	/// <summary>
	/// A GUID names the temporary folder, so every call starts from an empty game folder that
	/// already holds Record, and nothing deletes it afterwards.
	/// </summary>
	static cGameMgr NewMgr()
	{
		string dir = Path.Combine(Path.GetTempPath(), "h5_" + Guid.NewGuid().ToString("N"));
		// SaveRecord writes into Record, and the record test searches it, so it has to exist
		// before any save.
		Directory.CreateDirectory(Path.Combine(dir, "Record"));
		Application.SetGameFolder(dir);
		GameObject go = new GameObject("mgr");
		go.SetActive(false);
		cGameMgr gm = go.AddComponent<cGameMgr>();
		gm.Loader = go.AddComponent<cAssetLoader>();
		return gm;
	}

	[Fact]
	public void NewSaveOpensFirstStoryAndTrainsAndUsesTheTwoStarters()
	{
		SaveData sd = new SaveData();
		Assert.True(sd.IsOpenStory(Define.eStory.eHX200));
		Assert.False(sd.IsClearStory(Define.eStory.eHX200));
		Assert.True(sd.IsOpenTrain((int)Define.eOrg.X200));
		Assert.False(sd.IsUseTrain((int)Define.eOrg.X200));
		// Ojh100 and Keikyu600 share the select list's slots of H2000 (the first cursor) and Yuri
		Assert.True(sd.IsOpenTrain((int)Define.eOrg.H2000) && sd.IsUseTrain((int)Define.eOrg.H2000));
		Assert.True(sd.IsOpenTrain((int)Define.eOrg.Yuri) && sd.IsUseTrain((int)Define.eOrg.Yuri));
		// a purchase-checked train stays unusable
		Assert.False(sd.IsUseTrain((int)Define.eOrg.KQ21XX));
	}

	[Fact]
	public void LoadedStoryFlagsKeepTheFirstStoryOpen()
	{
		SaveData sd = new SaveData();
		// A loaded word with only bit 0 set leaves eHX200 open and eE233 closed.
		sd.SetOpenStory(new uint[] { 1u });
		Assert.True(sd.IsOpenStory(Define.eStory.eHX200));
		Assert.True(sd.IsOpenStory(Define.eStory.eHX200));
		Assert.False(sd.IsOpenStory(Define.eStory.eE233));
	}

	[Fact]
	public void NewTrainsCountAsOpenEvenWithoutTheirFlag()
	{
		SaveData sd = new SaveData();
		Assert.Equal(35, sd.GetOpenTrainCnt());
		sd.SetOpenTrain(new uint[2]);
		// With both flag words zero, GetOpenTrainCnt still returns 24 of the new save's 35, yet
		// IsOpenTrain reports Mu2000 closed, so the count and the per-train check disagree.
		Assert.Equal(24, sd.GetOpenTrainCnt());
		Assert.False(sd.IsOpenTrain((int)Define.eOrg.Mu2000));
	}

	[Fact]
	public void UseTrainOpensNewTrainsAndIgnoresTrainsPastTheList()
	{
		SaveData sd = new SaveData();
		sd.SetOpenTrain(new uint[2]);
		sd.UseTrain(Define.eOrg.Mu2000);
		// MC86 lies past the train list, so UseTrain leaves it neither open nor usable, while
		// Mu2000 becomes both.
		sd.UseTrain(Define.eOrg.MC86);
		Assert.True(sd.IsOpenTrain((int)Define.eOrg.Mu2000));
		Assert.True(sd.IsUseTrain((int)Define.eOrg.Mu2000));
		Assert.False(sd.IsOpenTrain((int)Define.eOrg.MC86));
		Assert.False(sd.IsUseTrain((int)Define.eOrg.MC86));
	}

	[Fact]
	public void OptionDefaultsAndTheirWordRoundTrip()
	{
		SaveData sd = new SaveData();
		Assert.True(sd.IsLightEffect() && sd.IsRain() && sd.IsRef() && sd.IsKQSound() && sd.IsTokyo() && sd.IsGNSound());
		Assert.False(sd.IsOpTrainRand() || sd.IsLSMusic());
		sd.SetRain(false);
		sd.OpenLSMusic();
		SaveData copy = new SaveData();
		// All option switches travel in the single word from GetOption, so a fresh SaveData given
		// that word shows the same rain and music settings.
		copy.SetOption(sd.GetOption());
		Assert.False(copy.IsRain());
		Assert.True(copy.IsLSMusic());
	}

	[Fact]
	public void ProgressSurvivesSaveAndLoad()
	{
		cGameMgr gm = NewMgr();
		gm.mSaveData.SetClearStory(Define.eStory.eE233);
		gm.mSaveData.UseTrain(Define.eOrg.H4050);
		Assert.True(gm.Save());
		// The first eight bytes of the written file are this ASCII tag.
		Assert.Equal("DEN5_SYS", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(gm.GetAppPath() + "/SystemSS.dat"), 0, 8));

		// A fresh SaveData replaces the old one, so anything Load reports can only have come from
		// the file.
		gm.mSaveData = new SaveData();
		Assert.True(gm.Load());
		Assert.True(gm.mSaveData.IsClearStory(Define.eStory.eE233));
		Assert.True(gm.mSaveData.IsUseTrain((int)Define.eOrg.H4050));
		Assert.False(gm.mSaveData.IsUseTrain((int)Define.eOrg.X200));
	}

	[Fact]
	public void BrokenSaveIsRewrittenFromTheDefaults()
	{
		cGameMgr gm = NewMgr();
		// Twenty zero bytes stand in for a broken file. Load still returns true, but it rewrites
		// the file from defaults and drops the progress set in memory just before.
		File.WriteAllBytes(gm.GetAppPath() + "/SystemSS.dat", new byte[20]);
		gm.mSaveData.SetClearStory(Define.eStory.eE233);
		gm.mSaveData.UseTrain(Define.eOrg.H4050);
		Assert.True(gm.Load());
		Assert.NotEqual(20, new FileInfo(gm.GetAppPath() + "/SystemSS.dat").Length);
		Assert.False(gm.mSaveData.IsClearStory(Define.eStory.eE233));
		Assert.False(gm.mSaveData.IsUseTrain((int)Define.eOrg.H4050));
		Assert.True(gm.mSaveData.IsOpenStory(Define.eStory.eHX200));
	}

	[Fact]
	public void RecordReadsBackAndAHandEditedCopyIsRefused()
	{
		cGameMgr gm = NewMgr();
		gm.SelectStory = Define.eStory.eTQ5050;
		gm.SelTrain = new Define.eOrg[] { Define.eOrg.JR2000 };
		// SaveRecord takes minutes and seconds, and LoadRecord must hand back 2 and 12.5. The test
		// expects exactly one stage2_*.rec file of 56 bytes.
		Assert.True(gm.SaveRecord(2, 12.5f));
		string[] files = Directory.GetFiles(gm.GetAppPath() + "/Record", "stage2_*.rec");
		Assert.Single(files);
		Assert.Equal(56, new FileInfo(files[0]).Length);

		float ver = 0f, sec = 0f;
		int min = 0, train = 0;
		Assert.True(gm.LoadRecord(files[0], ref ver, ref min, ref sec, ref train));
		Assert.Equal(1.1f, ver);
		Assert.Equal(2, min);
		Assert.Equal(12.5f, sec);
		Assert.Equal((int)Define.eOrg.JR2000, train);

		// 1本目のコピーの分だけを書き換える
		byte[] b = File.ReadAllBytes(files[0]);
		// Flipping the lowest bit of byte 24 alone is enough for LoadRecord to return false.
		b[24] ^= 0x01;
		File.WriteAllBytes(files[0], b);
		Assert.False(gm.LoadRecord(files[0], ref ver, ref min, ref sec, ref train));
	}
}
