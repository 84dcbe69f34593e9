using System;
using System.IO;
using UnityEngine;
using Xunit;

// The real start (player/) as the tests run it: the shipped data copied to a game folder, the first scene's root,
// a key script and the player loop, as `Player.exe --keys` runs them. The log goes to mLog.
public abstract class StartRun : IDisposable
{
	// The opening skips: the caution, to the logo, to the menu (player/keys/quit.txt)
	protected const string ToMenu = "150 Return down\n151 Return up\n200 Return down\n201 Return up\n360 Return down\n361 Return up\n";
	// then options (mode 3: two steps left), as player/keys/options.txt
	protected const string ToOption = ToMenu + "500 LeftArrow down\n501 LeftArrow up\n510 LeftArrow down\n511 LeftArrow up\n520 Return down\n521 Return up\n";

	protected string mGame;
	protected StringWriter mLog = new StringWriter();

	public static string FindData()
	{
		for (string d = AppDomain.CurrentDomain.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
		{
			if (Directory.Exists(Path.Combine(d, "data", "InGameData"))) return Path.Combine(d, "data");
		}
		throw new DirectoryNotFoundException("data/InGameData");
	}

	protected static string Keys(string name)
	{
		return File.ReadAllText(Path.Combine(FindData(), "../player/keys/" + name));
	}

	// 初回 (または prepare のある時) は新しいゲームフォルダ (prepare はその中を変える)、次からは同じフォルダで起動して frames だけ回す
	protected cGameMgr Boot(string keys, int frames, Action<string> prepare = null)
	{
		PlayerLoop.Reset();
		if (prepare != null || mGame == null)
		{
			mGame = Path.Combine(Path.GetTempPath(), "start_" + Guid.NewGuid().ToString("N"));
			GameFolder.Make(FindData(), mGame);
			prepare?.Invoke(mGame + "/InGameData/");
		}
		Application.SetGameFolder(mGame);
		Input.Script(keys);
		SceneRoot.Create().SetActive(true);
		return Run(frames);
	}

	// 新しいゲームフォルダで set が保存データを変えて保存し (話の進み具合や、テスト自身が使えるようにする列車)、もう一度起動して frames だけ回す
	protected cGameMgr BootSaved(Action<SaveData> set, string keys, int frames)
	{
		set(Boot("", 5).mSaveData);
		Assert.True(cGameMgr.Instance.Save());
		return Boot(keys, frames);
	}

	// SystemSS.dat を初期値に戻した保存データへゲーム自身の Load で読み直す
	protected static void Reload(cGameMgr gm)
	{
		gm.mSaveData.Init();
		Assert.True(gm.Load());
	}

	protected cGameMgr Run(int frames)
	{
		TextWriter out_ = Console.Out;
		Console.SetOut(mLog);
		try { PlayerLoop.Run(frames); }
		finally { Console.SetOut(out_); }
		return cGameMgr.Instance;
	}

	// SceneRoot.Create fills the stand-in's keepEmpty, which the other tests' blank objects must not see
	public virtual void Dispose()
	{
		PlayerLoop.Reset();
		Resources.keepEmpty.Clear();
	}
}
