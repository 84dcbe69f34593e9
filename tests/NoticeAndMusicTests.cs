using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Notices and dialogs (InfoMsgMgr, YNWnd, MsgWnd), the music window and its downloads (MusicSelWnd, OptionWnd,
// LoadURL), the track database, the music catalogue (MusicDBWnd) and the external pages, run from the real start
// as StartTests does. Downloads come from python3's http.server on 127.0.0.1, serving a folder the test makes;
// GAME_URL_MAP points the code's address there.
public class NoticeAndMusicTests : StartRun
{
	// The stage music window, its first row's track picker (MusicSelWnd)
	const string ToMusic = ToOption + "560 click mOptionWnd/MusicBtn\n575 click MusicSelEntity(Clone)/mBtn[1]\n";

	Process mServer;
	string mRoot;

	// HTTP は実時間で進むので、条件が立つまで 1 フレームずつ回す (20 秒まで)
	void Wait(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done() && sw.Elapsed.TotalSeconds < 20) Run(1);
	}

	void Click(string path)
	{
		Input.Script((Time.frameCount + 2) + " click " + path);
		Run(20);
	}

	// fill がサーバーのフォルダ (LoadURL の d5/) に置き、127.0.0.1 の空いたポートで配る
	void Serve(Action<string> fill)
	{
		string root = mRoot = Path.Combine(Path.GetTempPath(), "h19srv_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(root + "/d5/bgm");
		fill(root + "/d5/");
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		mServer = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1")
			{ WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
		Stopwatch sw = Stopwatch.StartNew();
		for (bool up = false; !up && sw.Elapsed.TotalSeconds < 10; )
		{
			try { using (TcpClient c = new TcpClient("127.0.0.1", port)) up = true; }
			catch (SocketException) { System.Threading.Thread.Sleep(50); }
		}
		Environment.SetEnvironmentVariable("GAME_URL_MAP", "http://www.download-host.example/=http://127.0.0.1:" + port + "/");
	}

	public override void Dispose()
	{
		base.Dispose();
		Environment.SetEnvironmentVariable("GAME_URL_MAP", null);
		if (mServer != null)
		{
			if (!mServer.HasExited) mServer.Kill();
			mServer.WaitForExit(5000);
			mServer.Dispose();
			Directory.Delete(mRoot, true);
		}
	}

	[Fact]
	public void SavedOptionsShowTheirNotice()
	{
		Boot(ToOption + "580 click mOptionWnd/SaveBtn\n", 600);
		Assert.Contains("[UILabel Label] 設定を保存しました\n", mLog.ToString());
	}

	[Fact]
	public void ARequestInTheFirstTenSecondsIsRefusedInTheYesNoWindowAndNoClosesIt()
	{
		cGameMgr gm = Boot(ToOption + "560 click mOptionWnd/DiskInfoChkBtn\n", 580);
		Assert.Contains("[UILabel WndLabel] しばらく待ってからもう一度お試しください\n", mLog.ToString());
		Assert.True(gm.mMenuSceneMgr.ErrMsgTree.activeSelf);
		Click("ErrMsgWnd/NoBtn");
		Assert.False(gm.mMenuSceneMgr.ErrMsgTree.activeSelf);
	}

	[Fact]
	public void TheShelfsMessageWindowShowsTheBooksText()
	{
		cGameMgr gm = Boot(ToMenu + "500 Return down\n501 Return up\n", 540);
		Assert.Contains("[UILabel MsgText] 最初の勝負。X200を追え。\n", mLog.ToString());
		Assert.Equal("最初の勝負。X200を追え。", gm.mMsgWnd.MsgText.text);
	}

	[Fact]
	public void TheMusicWindowShowsLockAndDownloadStateAndDownloadsATrackThenPreviewsIt()
	{
		// a shipped track's bundle, packed as the start packs a shipped <x>.den folder
		Serve(d =>
		{
			Directory.CreateDirectory(d + "../src/bgm");
			Directory.Move(d + "bgm", d + "../src/bgm/dl_bgm0.den");
			foreach (string f in Directory.GetFiles(FindData() + "/InGameData/bgm/hx200_bgm0.den")) File.Copy(f, d + "../src/bgm/dl_bgm0.den/" + Path.GetFileName(f));
			GameFolder.Make(d + "../src", d);
		});
		cGameMgr gm = Boot(ToMusic, 600, d => File.AppendAllText(d + "tbl/music_list.txt", "LS\t0\tls_bgm0\tLS 1\tLocked\nOther\t1\tdl_bgm0\tDL 1\tNot downloaded\n"));
		MusicSelWnd wnd = gm.mMenuSceneMgr.mOptionWnd.mMusicSelWnd;
		MusicInfoEntity ls = wnd.mMusicInfoList.First(e => e.mTbl.FileName == "ls_bgm0");
		MusicInfoEntity dl = wnd.mMusicInfoList.First(e => e.mTbl.FileName == "dl_bgm0");
		MusicInfoEntity open = wnd.mMusicInfoList.First(e => e.mTbl.FileName == "hx200_bgm0");
		// locked by its option flag; open but not in the game folder (the lock follows the label only once shown)
		Assert.True(ls.BlockBtn.gameObject.activeSelf && dl.DL_Label.gameObject.activeSelf);
		Assert.False(open.DL_Label.gameObject.activeSelf || open.BlockBtn.gameObject.activeSelf);
		Assert.Contains("[UILabel Ribon_Label] LS\n", mLog.ToString());

		Click("MusicInfoEntity(Clone)/PlayBtn[" + wnd.mMusicInfoList.IndexOf(dl) + "]");
		string file = mGame + "/InGameData/bgm/dl_bgm0.den";
		Wait(() => mLog.ToString().Contains("[UILabel WndLabel] ダウンロードが完了しました\n"));
		Assert.Equal(File.ReadAllBytes(mRoot + "/d5/bgm/dl_bgm0.den"), File.ReadAllBytes(file));
		Assert.False(dl.DL_Label.gameObject.activeSelf || dl.BlockBtn.gameObject.activeSelf);
		Assert.True(ls.BlockBtn.gameObject.activeSelf);

		Click("ErrMsgWnd/YesBtn");
		Click("MusicInfoEntity(Clone)/PlayBtn[" + wnd.mMusicInfoList.IndexOf(dl) + "]");
		Wait(() => gm.SoundMgr.ChkPlayer(dl.Index) != null);
		Assert.True(gm.SoundMgr.ChkPlayer(dl.Index).IsPlay());
	}

	[Fact]
	public void TheTrackDatabaseIsDownloadedAndReloaded()
	{
		// version '3', one disc of two tracks (times, total), no download data
		Serve(d => File.WriteAllBytes(d + "disk_info_ss.bin", new byte[] { 3, 1, 0, 2, 100, 0, 200, 0, 44, 1, 0, 0 }));
		cGameMgr gm = Boot(ToOption + "620 click mOptionWnd/DiskInfoChkBtn\n", 630);
		Wait(() => gm.TrackInfoVer == 3);
		Assert.True(File.Exists(mGame + "/InGameData/disk_info_ss.bin"));
		Assert.Equal(300, gm.mCD_Track_InfoList.Single().total_time);
		Run(5);
		Assert.Contains("[UILabel WndLabel] 曲データベースを更新しました\n", mLog.ToString());
		Assert.Contains("Ver:3\n", mLog.ToString());
	}

	[Fact]
	public void TheMusicCatalogueIsDownloadedAndItsRowsAndLinksShown()
	{
		// the catalogue bundle, packed as the start packs a shipped <x>.den folder
		Serve(d =>
		{
			string src = d + "../src/music_db.den/";
			Directory.CreateDirectory(src);
			File.WriteAllText(src + "music_db_tbl.txt", "107\n曲A\tTrack A\t0\t-1\ticon0\thttp://music.example/a\n曲B\tTrack B\t1\t-1\ticon0\t-\n");
			File.Copy(FindData() + "/InGameData/menu_ui.den/menu_2.bytes", src + "icon0.bytes");
			GameFolder.Make(d + "../src", d);
		});
		cGameMgr gm = Boot(ToMusic + "620 click mMusicSelWnd/InfoBtn\n", 640);
		// no catalogue yet: the table cannot be read
		Assert.Contains("[UILabel WndLabel] 読み込みに失敗しました\n", mLog.ToString());
		Click("ErrMsgWnd/YesBtn");
		Click("mMusicDBWnd/DBChkBtn");
		Wait(() => mLog.ToString().Contains("[UILabel WndLabel] 曲の一覧 107\n"));
		Assert.True(File.Exists(mGame + "/InGameData/music_db.den"));
		Run(10);
		Assert.Contains("[UILabel TitleLabel] 曲A\n", mLog.ToString());
		Assert.Contains("[UILabel TitleLabel] 曲B\n", mLog.ToString());
		Click("ErrMsgWnd/YesBtn");
		Click("MusicDBEntity(Clone)/URLBtn");
		Assert.Contains("OpenURL http://music.example/a\n", mLog.ToString());
		// a newer catalogue, fetched 10 s after the last, replaces the rows shown
		File.WriteAllText(mRoot + "/src/music_db.den/music_db_tbl.txt", "108\n曲C\tTrack C\t0\t-1\ticon0\t-\n曲D\tTrack D\t1\t-1\ticon0\t-\n");
		GameFolder.Make(mRoot + "/src", mRoot + "/d5");
		Run(600);
		Click("mMusicDBWnd/DBChkBtn");
		Wait(() => mLog.ToString().Contains("[UILabel WndLabel] 曲の一覧 108\n"));
		Run(10);
		Assert.Contains("[UILabel TitleLabel] 曲C\n", mLog.ToString());
		Assert.Contains("[UILabel TitleLabel] 曲D\n", mLog.ToString());
	}

	[Fact]
	public void TheVersionCheckOpensTheMakersPage()
	{
		Boot(ToOption + "560 click mOptionWnd/VerChkBtn\n", 580);
		Assert.Contains("OpenURL http://www.trainworks.example/\n", mLog.ToString());
	}
}
