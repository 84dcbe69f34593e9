/*
 * These tests change options through timed clicks in the options window. Most of them then call
 * Boot again with an empty script and 20 frames, so the asserts read what the new boot loaded from
 * the files written before. When Boot gets a third argument, it edits the data folder before the
 * game starts.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The options from the menu (OptionWnd, MenuSceneMgr, cGameMgr's save files), run from the real start as
// StartTests does: keys and pointer clicks from the key script, the written file read back by the next boot.
public class OptionTests : StartRun
{


	[Fact]
	public void AToggleAndAVolumeChangedInTheWindowAreSavedToOptionDat()
	{
		Boot(ToOption + "560 click mOptionWnd/RainBtn\n570 click mOptionWnd/BGMVol 0.25\n580 click mOptionWnd/SaveBtn\n", 590);
		// The earlier boot's choices now come from the saved file. IsRef checks that an untouched
		// option kept its value.
		cGameMgr gm = Boot("", 20);
		Assert.False(gm.mSaveData.IsRain());
		Assert.Equal(0.25f, gm.MasterBGMVol.Get());
		Assert.True(gm.mSaveData.IsRef());
	}

	[Fact]
	public void TheResolutionPickedFromTheScreensListIsApplied()
	{
		// Entry [1] of the list is expected to be 1600x900 full screen.
		Boot(ToOption + "560 click mOptionWnd/ResBtn\n580 click mSelectWnd/mGrid/SelectBtnBase(Clone)[1]\n", 600);
		Assert.Equal(1600, Screen.width);
		Assert.Contains("[Screen] 1600x900 full screen\n", mLog.ToString());
	}

	[Fact]
	public void TheMenuMusicChosenOnTheSoundTabIsPreviewedAndKeptForTheNextMenu()
	{
		// One Right press on the picker gives index 1, which is menu_bgm1 playing as BGM number
		// 5001.
		cGameMgr gm = Boot(ToOption + "560 click TabBtn/TabBtnList2\n590 click MenuBGMSel/Right\n600 click mOptionWnd/PlayMenuBGMBtn\n660 click mOptionWnd/SaveBtn\n", 670);
		Assert.Equal("menu_bgm1", gm.SoundMgr.MenuBGM.Title);
		Assert.True(gm.mMenuSceneMgr.MenuBGMPlayer.IsPlay());
		Assert.Equal(5001, gm.mMenuSceneMgr.MenuBGMPlayer.BGMNo);
		Assert.Equal(1, Boot("", 20).MenuBGMIndex);
	}

	[Fact]
	public void AButtonRebindIsSavedToKeyconfigDatAndDefaultResetsOnlyTheMemory()
	{
		cGameMgr gm = Boot(ToOption + "560 click mOptionWnd/KeyConfigBtn\n575 click mKeyConfigUI/ABtn\n590 Z down\n592 Z up\n" +
			"600 click mKeyConfigUI/SaveBtn\n610 click mKeyConfigUI/DefaultBtn\n", 620);
		// Default puts the in-memory binding back to Joystick1Button0, while the next boot still
		// reads Z from the file.
		Assert.Equal(KeyCode.Joystick1Button0, gm.mKeyData[0].SpeedUp);
		Assert.Contains("[UILabel ABtnLabel] Z\n", mLog.ToString());
		Assert.Equal(KeyCode.Z, Boot("", 20).mKeyData[0].SpeedUp);
	}

	[Fact]
	public void TheArrowKeysOpenATabAsItsButtonDoesSoLeftFromTheFirstShowsTheRanking()
	{
		// Left from the first tab wraps round to tab 4, the ranking.
		OptionWnd wnd = Boot(ToOption + "560 LeftArrow down\n561 LeftArrow up\n", 580).mMenuSceneMgr.mOptionWnd;
		Assert.True(wnd.TabTree[4].activeSelf);
		Assert.True(wnd.mTimeRanking.gameObject.activeSelf);
	}

	[Fact]
	public void ATruncatedMusicListDatIsResetTo14TracksAndWrittenBack()
	{
		// A two-byte file is too short to read, so it is replaced with 14 tracks and written back
		// larger.
		cGameMgr gm = Boot("", 20, d => File.WriteAllBytes(d + "../MusicList.dat", new byte[2]));
		Assert.Equal(14, gm.SaveMusicList.Count);
		Assert.True(new FileInfo(mGame + "/MusicList.dat").Length > 2);
	}

	[Fact]
	public void AStorySlotsChosenTrackIsSavedToMusicListDat()
	{
		cGameMgr gm = Boot(ToOption + "560 click mOptionWnd/MusicBtn\n575 click MusicSelEntity(Clone)/mBtn[1]\n590 click MusicInfoEntity(Clone)/SelectBtn[4]\n" +
			"610 click mCustomMusicWnd/SaveBtn\n", 620);
		Assert.Equal(4u, gm.SaveMusicList[1]);
		Assert.Equal(4u, Boot("", 20).SaveMusicList[1]);
		// Instance is the manager from the latest boot, and slot 0 keeps 10000.
		Assert.Equal(10000u, cGameMgr.Instance.SaveMusicList[0]);
	}
}
