using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The shipped data (data/) as the start lays it out (GameFolder: x.den folders become zip bundles), read through
// the game's own loaders: boot tables, the opening's bundles, the menu's pictures and sounds. The game manager
// sits on an inactive object, so its boot does not run; the loaders are called one by one.
public class DataTests
{
	static void SetInstance<T>(T v) where T : MonoBehaviour
	{
		foreach (FieldInfo f in typeof(SingletonMonoBehaviour<T>).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
		{
			if (f.FieldType == typeof(T)) f.SetValue(null, v);
		}
	}

	static object Call(object o, string method)
	{
		object r = o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, null);
		for (IEnumerator e = r as IEnumerator; e != null && e.MoveNext(); ) { }
		return r;
	}

	[Fact]
	public void ShippedDataLoadsThroughTheGameReaders()
	{
		string game = Path.Combine(Path.GetTempPath(), "h9_" + Guid.NewGuid().ToString("N"));
		GameFolder.Make(StartRun.FindData(), game);
		Application.SetGameFolder(game);
		GameObject go = new GameObject("mgr");
		go.SetActive(false);
		cGameMgr gm = go.AddComponent<cGameMgr>();
		MaterialMgr mm = go.AddComponent<MaterialMgr>();
		SetInstance(gm);
		SetInstance(mm);
		gm.DataPath = game + "/InGameData/";
		gm.Loader = go.AddComponent<cAssetLoader>();
		gm.SoundMgr = go.AddComponent<cSoundMgr>();
		gm.FVTMgr = go.AddComponent<FVT_Mgr>();
		gm.IsShojaku = true;
		foreach (string n in new[] { "LoadStoryTbl", "LoadSysMsg", "LoadBaseComic", "LoadMusicTbl", "LoadTrainTbl" }) Call(gm, n);
		mm.LoadTbl();
		gm.FVTMgr.OpenFVT();

		// story_tbl: the seven books, their trains, two tracks each = the 14 story rows at the head of music_list
		Assert.Equal(7, gm.mStoryTbl.Count);
		int slot = 0;
		for (int s = 0; s < 7; s++)
		{
			StoryTbl st = gm.SearchStoryTbl((Define.eStory)s);
			Assert.DoesNotContain(Define.eOrg.SelectMax, st.TrainList);
			Assert.NotEmpty(st.BookNo);
			Assert.Equal(slot, gm.GetStoryBGMIndex(st.Story));
			foreach (string f in st.MusicList)
			{
				Assert.Equal(st.Story, gm.mMusicList[slot].Story);
				Assert.Equal(f, gm.mMusicList[slot++].FileName);
			}
		}
		Assert.Equal(14, slot);
		Assert.Equal(14, gm.SaveMusicList.Count);
		Assert.Equal(new[] { 0, 1, 2, 3 }, gm.mMusicList.FindAll(m => m.MusicType == Define.MusicType.Menu).ConvertAll(m => m.TrackNo));
		foreach (MusicTbl mt in gm.mMusicList)
		{
			BGM b = new BGM(mt.FileName);
			gm.Loader.LoadBGM(mt.FileName, b);
			Assert.NotNull(b.sound_table);
			Assert.True(b.loop.length >= (mt.FileName == "breakehanmer" ? 98f : 1f), mt.FileName);
		}
		Assert.DoesNotContain(gm.mTrainTbl, t => t.Org == Define.eOrg.SelectMax);
		Assert.NotEmpty(gm.mBaseLoadComic);

		// sys_msg: every row that boot, opening, menu and its windows look up, one message per language
		int[] need = { 0,0,34, 1,0,6, 2,0,10, 2,12,69, 2,100,106, 2,150,155, 2,160,168, 2,170,173, 2,180,181, 2,200,206,
			2,210,210, 2,221,225, 2,230,231, 2,300,303, 2,310,312, 2,320,322, 2,500,534, 2,550,553, 2,600,605, 2,650,652,
			3,0,4, 3,10,10, 5,0,6, 5,30,36, 6,0,7 };
		for (int k = 0; k < need.Length; k += 3)
		{
			for (int i = need[k + 1]; i <= need[k + 2]; i++)
			{
				SysMsgTbl m = gm.SearchSysMsg(need[k], i);
				Assert.True(m != null && m.Msg.Length == 2, need[k] + "," + i);
			}
		}
		gm.Langage = cGameMgr.LANG.EN;
		Assert.Equal("Yes", gm.SearchSysMsgString(2, 6));

		// tex_tbl rows resolve into museum_data; museum_tbl; H2000's livery count from body_color
		foreach (TexTblData t in mm.mTexTbl) Assert.NotNull(mm.LoadTex(t.name, FilterMode.Bilinear, TextureWrapMode.Clamp, true));
		MuseamBase mb = go.AddComponent<MuseamBase>();
		Call(mb, "LoadMuseumTbl");
		for (int i = 0; i < mb.StageCnt; i++) Assert.NotNull(mm.LoadSprite("museum_stage" + i));
		Assert.Equal(5, mb.StageCnt);
		Assert.Equal(2, mm.SearchBodyColor(Define.eOrg.H2000).ColorCnt);

		// select_list: one row per eOrg 0..34, every picture in its bundle
		TrainSelect ts = go.AddComponent<TrainSelect>();
		ts.LoadTrainList();
		foreach (string n in new[] { "chara_img", "chara_img2", "chara_name" }) Assert.NotNull(mm.AddAssetBundle(n));
		AssetBundle icons = mm.AddAssetBundle("select_icon");
		Assert.NotNull(gm.Loader.LoadTex(icons, "ICON_HATENA", FilterMode.Bilinear));
		for (int t = 0; t < 35; t++)
		{
			TrainIconList row = ts.mTrainIconList[t];
			Assert.Equal(((Define.eOrg)t).ToString(), row.mdl_name);
			Assert.NotNull(gm.Loader.LoadTex(icons, row.icon, FilterMode.Bilinear));
			Assert.NotNull(mm.LoadSprite(row.chara_name));
			Assert.NotNull(mm.LoadSprite(row.image1P_name));
		}
		foreach (string n in new[] { "kai2p", "kai2p_b", "miki2p", "miki2p_a", "miki2p_b", "tuka_b", "tuka_f", "wataru_d3_2p_w", "wataru_d3_2p_k" })
		{
			Assert.NotNull(mm.LoadSprite(n));
		}

		// opening: optbl's tables, the illustrations of the ten trains (op, op2), title call and caution voices
		gm.SelTrain = (Define.eOrg[])Call(gm, "CreateOPTrainList");
		Opening op = go.AddComponent<Opening>();
		typeof(Opening).GetField("OPTbl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(op, mm.AddAssetBundle("optbl"));
		mm.AddAssetBundle("op");
		mm.AddAssetBundle("op2");
		Call(op, "LoadStaffName");
		Call(op, "LoadTrainData");
		Assert.Equal(35, op.mOPTrainData.Count);
		foreach (OPTrainData d in op.mOPTrainData)
		{
			Assert.NotEqual(Define.eOrg.SelectMax, d.Train);
			foreach (int no in d.Staff_No) Assert.True(op.mStaffNameData[no].StrList.Count >= 2);
			if (Array.IndexOf(gm.SelTrain, d.Train) >= 0) Assert.All(d.Illust, x => Assert.NotNull(x));
			if (Array.IndexOf(gm.SelTrain, d.Train) >= 0) Assert.Equal(d.Illust2_Name.Length > 2 ? 2 : 1, d.Illust.Count);
		}
		AssetBundle tc = gm.Loader.GetAssetBundle("titlecall");
		Assert.NotNull(tc.LoadAsset<AudioClip>("caution_0"));
		Assert.NotNull(tc.LoadAsset<AudioClip>("titlecall_0"));

		// the SEs that boot loads by name
		cSoundMgr se = gm.SoundMgr;
		gm.LoadCommonSEComp(gm.Loader.GetAssetBundle("commonse").LoadAllAssetsAsync());
		gm.LoadBtlCommonSEComp(gm.Loader.GetAssetBundle("btlcommonse").LoadAllAssetsAsync());
		Assert.All(new[] { se.SelectSE, se.CanselSE, se.EnterSE, se.AssertSE, se.UI_Save, se.UI_Beep, se.UI_Select, se.UI_TglOn,
			se.UI_TglOff, se.UI_Open, se.UI_Close, se.BtlSE_Hurange, se.BtlSE_Breake, se.Jump, se.LideOn, se.OneLideOn, se.OneTrack,
			se.BackDrift }, x => Assert.NotNull(x));
		foreach (AudioClip[] a in new[] { se.BrakeOut, se.Clash, se.RainHit, se.LFull, se.OneClash, se.AmbHit_s, se.AmbHit_m }) Assert.All(a, x => Assert.NotNull(x));

		// menu pictures: mode icons, ranking tabs, book covers and overlays
		AssetBundle ui = gm.Loader.GetAssetBundle("menu_ui");
		AssetBundle rank = gm.Loader.GetAssetBundle("ranking");
		for (int i = 0; i < 5; i++) Assert.NotNull(gm.Loader.LoadSprite(ui, "menu_" + i, FilterMode.Bilinear, Define.PIVOT_CENTER));
		for (int i = 0; i < 7; i++) Assert.NotNull(gm.Loader.LoadSprite(rank, "stage" + i + "btn", FilterMode.Bilinear, Define.PIVOT_CENTER));
		mm.AddAssetBundle("book");
		for (int i = 31; i <= 43; i++) Assert.NotNull(mm.LoadTex("book_d" + i));
		for (int i = 0; i < 6; i++) Assert.NotNull(mm.LoadSprite("story_" + i));
		Directory.Delete(game, true);
	}
}
