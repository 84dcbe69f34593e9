/*
 * Loads a stage's comic scripts into ScriptLine objects for ScriptEngine to run, and builds the
 * hit checkers for events, weather, CPU trains and stations. cGameMgr fills the data lists through
 * the Init/Add pairs, then runs _LoadComicData before _LoadStart, because _LoadStart links each
 * event checker to its ScriptLine by script number and would get null for a script not yet read.
 * Checkers are made hidden and are only moved onto the rails later, by UpdateScript, once
 * cGameMgr.FlgChk(2u) holds. Sound effects share a pool of AudioPlayers tagged by script number
 * and SE index, and Remove resets everything for the next stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

//------------------------------------------------------------------------------------------------
// スクリプトの書式
// 番号 no のスクリプトは Loader.LoadString("comic", no) で読む (バンドル comic.den の中の no、
// 無ければ InGameData/comic/<no>.txt)。1 行 1 項目、項目はタブ区切り。空行、1 文字以下の行と
// // で始まる行は飛ばす。
//   IMG <名前>    画像。出てきた順に 0,1,2… (SET_COMIC の画像番号)。comic バンドルの <名前>、
//                 バンドルが無ければ InGameData/comic/<名前>.png
//   SE <名前>     効果音。出てきた順に番号 (PLAY_SE / STOP_SE)。comic バンドルの <名前>、
//                 バンドルが無ければ comicse バンドルの <名前>
//   BGM <名前>    曲。出てきた順に番号 (PLAY_BGM など)。bgm/<名前>.den
//   KOMA <数>     コマの数 (コマ番号 0〜数-1)
//   それ以外      コマンド 1 つ: ScriptEngine.eCmd の名前から先頭の e を除いたもの (WAIT,
//                 FRAME_WAIT, LABEL_PT, 223_HONE …。ComicPage が書き出す 画像設定 / 画像移動 /
//                 画像アルファ も可)、続けて引数を数値で。引数の文字列はそのまま pStr に入る
//                 (LABEL_PT のラベルは整数で書く: LABEL_PT 5)。知らない名前は飛ばすだけのコマンドになる。
// 例:
//   KOMA	1
//   IMG	op_title
//   SET_COMIC	0	0
//   COMIC_ALPHA	0	0	255	30	0
//   LABEL_PT	1
//   WAIT
//   END_SCRIPT
//------------------------------------------------------------------------------------------------

/// <summary>
/// コミック (ストーリースクリプト) の管理。ステージのイベントと共通スクリプトを読み込んで
/// ScriptLine を作り、ScriptEngine に回させる。イベントの判定箱、スクリプトのSE、カカポも持つ。
/// </summary>
public class ComicMgr : MonoBehaviour
{
	/// <summary>
	/// Create and _LoadStart point its ParentMgr back here; UpdateScript, the camera calls and
	/// Remove all go through it.
	/// </summary>
	public ScriptEngine			mScriptEngine	= null;		// スクリプト実行
	public GameObject			ComicKomaTree	= null;		// ページを置く場所
	public UIPanel				mPanel			= null;
	public Material				LightMat		= null;
	public Material				LightOverMat	= null;
	public Shader				NoAlphaShader	= null;
	public ParticleSystem		LightParticle	= null;		// コマの光 (CreateComicLightParticle で一度だけ作る)

	/// <summary>
	/// Each entry carries its ComicScript in sc. SearchScriptLine scans this list in order, and
	/// _LoadComicData skips numbers already present, so each script number appears once.
	/// </summary>
	public List<ScriptLine>		ComicList		= new List<ScriptLine>();	// 読み込んだ順
	/// <summary>
	/// Used twice: by _LoadComicData to choose which scripts to read (event_no is the script
	/// number), and by _LoadStart to choose which event checkers to make.
	/// </summary>
	public List<event_data>		LoadComicList	= new List<event_data>();	// 読み込むスクリプト
	public List<event_data>		RainList		= new List<event_data>();	// 天気
	/// <summary>
	/// SetCmd adds to this for every script read, and only Remove clears it, so LoadFVT gets the
	/// faces of all of the stage's scripts, each face once.
	/// </summary>
	public List<int>			FVTList			= new List<int>();			// スクリプトが使う顔
	public Vector3				Kakapo_Pos		= Vector3.zero;				// カカポ中のコマの位置

	private List<StationData>	StationList		= new List<StationData>();
	private List<event_data>	DosanList		= new List<event_data>();
	private List<cpu_data>		CPUList			= new List<cpu_data>();
	private List<AudioPlayer>	SEPlayerList	= new List<AudioPlayer>();
	/// <summary>
	/// Applied to each new or reused player in PlaySE, so a SetVol made before the first SE still
	/// takes effect.
	/// </summary>
	private float				SEVol			= 1f;
	private cInter				Kakapo_Len		= new cInter();
	private cInter				Kakapo_Angle	= new cInter();

	// 判定箱はレールができてから (レースが始まってから) 置く
	private List<HitChecker>	CheckerList		= new List<HitChecker>();
	/// <summary>
	/// Parallel to CheckerList: entry i is the rail for checker i. PutLater adds to both and Remove
	/// clears both, which keeps the indexes aligned.
	/// </summary>
	private List<int>			CheckerRail		= new List<int>();
	/// <summary>
	/// Starts true so UpdateScript places nothing before a stage is loaded. _LoadStart sets it to
	/// false; PutChecker and Remove set it back, so placement happens once per load.
	/// </summary>
	private bool				IsPutChecker	= true;

	// 判定箱の大きさ (1 フレームに進む距離より十分大きく、隣の線路の列車も入る)
	private static readonly Vector3 CHECKER_SIZE = new Vector3(20f, 20f, 20f);

	// ComicPage が書き出すコマンド名
	private static readonly Dictionary<string, ScriptEngine.eCmd> CmdAlias = new Dictionary<string, ScriptEngine.eCmd>()
	{
		{ "画像設定",		ScriptEngine.eCmd.eSET_COMIC },
		{ "画像移動",		ScriptEngine.eCmd.eSET_COMIC_POS_KOMA },
		{ "画像アルファ",	ScriptEngine.eCmd.eCOMIC_ALPHA },
	};

	/// <summary>
	/// 起動時に一度
	/// </summary>
	public IEnumerator Create()
	{
		mScriptEngine.ParentMgr = this;

		// With both at zero, Kakapo_Pos stays at the origin until a script sets a length.
		Kakapo_Len.Set(0f);
		Kakapo_Angle.Set(0f);

		yield break;
	}

	//------------------------------------------
	//  ステージのデータ (cGameMgr._loadstage)
	//------------------------------------------
	public void InitLoadComicData()					{ LoadComicList.Clear(); }
	public void AddLoadComicData(event_data p)		{ LoadComicList.Add(p); }
	public void InitStationData()					{ StationList.Clear(); }
	public void AddStationData(StationData p)		{ StationList.Add(p); }
	public void InitRainData()						{ RainList.Clear(); }
	public void AddRainData(event_data p)			{ RainList.Add(p); }
	public void InitDosanData()						{ DosanList.Clear(); }
	public void AddDosanData(event_data p)			{ DosanList.Add(p); }
	public void InitCPUData()						{ CPUList.Clear(); }
	public void AddCPUData(cpu_data p)				{ CPUList.Add(p); }

	/// <summary>
	/// LoadComicList のスクリプトを読み込む (同じ番号は一度だけ)。使う顔もまとめて読む。
	/// </summary>
	public IEnumerator _LoadComicData()
	{
		float f = Time.realtimeSinceStartup;

		for (int i = 0; i < LoadComicList.Count; i++)
		{
			// An event number listed more than once is read only the first time; later entries
			// reuse the same ScriptLine.
			if (SearchScriptLine(LoadComicList[i].event_no) == null)
			{
				ComicScript sc = LoadComic(LoadComicList[i].event_no);

				if (sc != null)
				{
					CreateScriptLine(sc);
				}
			}

			// After about 16 ms of work the loop yields a frame, so a long list of scripts is
			// spread over several frames.
			if (Time.realtimeSinceStartup - f > 0.016f)
			{
				yield return null;
				f = Time.realtimeSinceStartup;
			}
		}

		// Faces load after all scripts have been read, because SetCmd fills FVTList while each
		// script is parsed.
		yield return SingletonMonoBehaviour<cGameMgr>.Instance.FVTMgr.LoadFVT(FVTList);
	}

	/// <summary>
	/// スクリプト 1 本を読む。ファイルが無ければ null (Loader がログを出す)。
	/// </summary>
	private ComicScript LoadComic(int no)
	{
		cAssetLoader loader	= SingletonMonoBehaviour<cGameMgr>.Instance.Loader;
		// The key is the script number in decimal, so script 12 is looked up as "12".
		string text			= loader.LoadString("comic", no.ToString());

		if (text == null)
		{
			return null;
		}

		string[] line		= SingletonMonoBehaviour<cGameMgr>.Instance.ReadTblLine(text);
		AssetBundle ab		= loader.GetAssetBundle("comic");
		// When the comic bundle is open, SE clips come from it; otherwise they come from comicse.
		// With neither bundle, the SE still gets a null entry, so SE numbers keep counting in file
		// order.
		AssetBundle se_ab	= (ab != null) ? ab : loader.GetAssetBundle("comicse");
		ComicScript sc		= new ComicScript();
		List<string[]> cmd	= new List<string[]>();

		sc.ScriptNo = no;

		for (int i = 0; i < line.Length; i++)
		{
			string[] s = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[i]);

			// A line with no fields is skipped. IMG, SE, BGM and KOMA read s[1], so those lines
			// need an argument.
			if (s.Length == 0)
			{
				continue;
			}

			switch (s[0])
			{
			case "IMG":
				sc.SpriteFileList.Add(s[1]);
				// The position in SpriteList is the image number that SET_COMIC uses. Without a
				// bundle the image is read straight from the comic folder by name.
				sc.SpriteList.Add((ab != null) ?
					loader.LoadSprite(ab, s[1], FilterMode.Bilinear, Define.PIVOT_CENTER) :
					loader.LoadSprite_Direct("comic", s[1], FilterMode.Bilinear, Define.PIVOT_CENTER));
				break;
			case "SE":
				sc.SEFileList.Add(s[1]);
				sc.SEList.Add((se_ab != null) ? loader.LoadAudioClip(se_ab, s[1]) : null);
				break;
			case "BGM":
				{
					ScriptBGM bgm = new ScriptBGM();
					bgm.BGMData = new BGM(s[1]);
					loader.LoadBGM(s[1], bgm.BGMData);
					sc.BGMFileList.Add(s[1]);
					sc.BGMList.Add(bgm);
				}
				break;
			case "KOMA":
				// int.Parse accepts only a plain integer here. A second KOMA line replaces the
				// first.
				sc.KomaCnt = int.Parse(s[1]);
				break;
			default:
				// Commands are held until every line is read, because CreateCmd needs the command
				// count up front.
				cmd.Add(s);
				break;
			}
		}

		if (ab != null)
		{
			// Unload(false) closes the bundle but keeps the sprites and clips already taken from
			// it.
			ab.Unload(false);
		}

		sc.ImgCnt	= sc.SpriteList.Count;
		sc.SECnt	= sc.SEList.Count;
		sc.BGMCnt	= sc.BGMList.Count;

		sc.CreateCmd(cmd.Count);
		for (int i = 0; i < cmd.Count; i++)
		{
			SetCmd(sc, i, cmd[i]);
		}

		sc.IsLoad = true;

		return sc;
	}

	/// <summary>
	/// コマンド 1 行。知らない名前は -1 (ScriptEngine が飛ばす)。
	/// </summary>
	private void SetCmd(ComicScript sc, int index, string[] s)
	{
		// -1 marks an unknown command. It is still stored, so command indexes stay in file order.
		short cmd = -1;
		ScriptEngine.eCmd alias;

		// The names ComicPage writes are checked first. Any other name is tried with an e prefix,
		// so WAIT becomes eWAIT.
		if (CmdAlias.TryGetValue(s[0], out alias))
		{
			cmd = (short)alias;
		}
		else if (Enum.IsDefined(typeof(ScriptEngine.eCmd), "e" + s[0]))
		{
			cmd = (short)(ScriptEngine.eCmd)Enum.Parse(typeof(ScriptEngine.eCmd), "e" + s[0]);
		}
		else
		{
			Debug.LogError(sc.ScriptNo + " UnknownCmd!! " + s[0]);
		}

		// Each field after the name becomes one argument, kept both as text and as a number. A
		// field that is not a number stays 0 in param, while its text survives in p_str; for
		// example, "LABEL_PT 5" gives param {5} and p_str {"5"}.
		float[] param	= new float[s.Length - 1];
		string[] p_str	= new string[s.Length - 1];

		for (int i = 0; i < param.Length; i++)
		{
			p_str[i] = s[i + 1];
			// The invariant culture makes a decimal point parse the same way under any machine
			// locale.
			float.TryParse(s[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out param[i]);
		}

		sc.SetScriptCmd(index, cmd, (byte)param.Length, param, p_str);

		// 顔を出すコマンドの顔番号を集める (FVT_Mgr.LoadFVT で先に読む)
		if (cmd == (short)ScriptEngine.eCmd.eFVT_START ||
			cmd == (short)ScriptEngine.eCmd.eREC_FVT ||
			cmd == (short)ScriptEngine.eCmd.eTARBINE_LOOP)
		{
			// Only the first three arguments count as face numbers. Negatives are skipped and
			// repeats are ignored, so FVT_START 4 -1 4 adds 4 once.
			for (int i = 0; i < param.Length && i < 3; i++)
			{
				if (param[i] >= 0f && FVTList.Contains((int)param[i]) == false)
				{
					FVTList.Add((int)param[i]);
				}
			}
		}
	}

	/// <summary>
	/// 1 本分のページとコマを ComicKomaTree の下に作る
	/// </summary>
	private void CreateScriptLine(ComicScript sc)
	{
		GameObject obj = new GameObject(sc.ScriptNo.ToString());

		SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(ComicKomaTree.transform, obj.transform);

		ScriptLine line = obj.AddComponent<ScriptLine>();

		line.sc = sc;

		for (int i = 0; i < sc.KomaCnt; i++)
		{
			// One Koma prefab is made per frame number, 0 to KomaCnt-1, each inactive, and its
			// position in KomaList equals its Index.
			Koma koma = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/Koma", obj.transform).GetComponent<Koma>();

			koma.Index = i;
			koma.gameObject.SetActive(false);
			sc.KomaList.Add(koma);
		}

		ComicList.Add(line);
	}

	/// <summary>
	/// 判定を作る: イベント (型 0〜3)、雨、駅、CPU。レールの無いもの (rail_no が負) は作らない。
	/// どれも前から順につなぎ、止めておく (cGameMgr.BtlStart が先頭を動かす)。
	/// </summary>
	public IEnumerator _LoadStart()
	{
		// This is set again here because LoadStart_FromEditer never runs Create.
		mScriptEngine.ParentMgr = this;

		for (int i = 0; i < LoadComicList.Count; i++)
		{
			// Entries above Goal still have their script loaded but get no checker here.
			if (LoadComicList[i].event_type <= (int)Define.eEventType.Goal &&
				LoadComicList[i].rail_no >= 0)
			{
				AddChecker(mScriptEngine.mEventCheckerMgr, LoadComicList[i], null, LoadComicList[i].rail_no);
			}
		}

		for (int i = 0; i < RainList.Count; i++)
		{
			if (RainList[i].rail_no >= 0)
			{
				AddChecker(mScriptEngine.mRainCheckerMgr, RainList[i], null, RainList[i].rail_no);
			}
		}

		for (int i = 0; i < CPUList.Count; i++)
		{
			// CPU entries are made with no rail check, and since they pass no event_data, their
			// EventData and mScriptLine stay null.
			AddChecker(mScriptEngine.mCpuCheckerMgr, null, CPUList[i], CPUList[i].rail);
		}

		// Stations form their own chain in mStationList, each linked through Next to the one after
		// it, in StationList order.
		List<StationChecker> st = mScriptEngine.mStationCheckerMgr.mStationList;
		for (int i = 0; i < StationList.Count; i++)
		{
			StationChecker chk = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/StationChecker", mScriptEngine.mStationCheckerMgr.transform).GetComponent<StationChecker>();

			chk.p = StationList[i];
			if (st.Count > 0)
			{
				st[st.Count - 1].Next = chk;
			}
			st.Add(chk);
			PutLater(chk, StationList[i].rail_no);
		}

		// From here UpdateScript waits for the flag, then calls PutChecker once.
		IsPutChecker = false;

		yield break;
	}

	private void AddChecker(EventCheckerMgr mgr, event_data ed, cpu_data cpu, int rail)
	{
		EventChecker ec = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/EventChecker", mgr.transform).GetComponent<EventChecker>();

		ec.mEventCheckerMgr	= mgr;
		ec.EventData		= ed;
		ec.CpuData			= cpu;
		// Index is the position in this manager's list, so each manager's chain starts at 0 and
		// checker i-1 points to checker i.
		ec.Index			= mgr.mEventCheckerList.Count;
		// This lookup is why _LoadComicData has to finish first: a script that is not yet read
		// gives a null mScriptLine.
		ec.mScriptLine		= (ed != null) ? SearchScriptLine(ed.event_no) : null;

		if (ec.Index > 0)
		{
			mgr.mEventCheckerList[ec.Index - 1].Next = ec;
		}
		mgr.mEventCheckerList.Add(ec);
		PutLater(ec, rail);
	}

	private void PutLater(HitChecker p, int rail)
	{
		// Every checker gets this box size, whatever the prefab had.
		p.mBox.size = CHECKER_SIZE;
		// Kept inactive; PutChecker only sets the position and does not activate it.
		p.gameObject.SetActive(false);
		CheckerList.Add(p);
		CheckerRail.Add(rail);
	}

	/// <summary>
	/// 判定箱を各レールの頭 (RailLine 0) に置き、DosanData をレールに付ける。
	/// _LoadStart の時点ではまだ新しいステージのレールが無いので、レースが始まってから一度だけ。
	/// </summary>
	private void PutChecker()
	{
		// Set at the start, so a pass that hits a missing rail line is still not repeated next
		// frame.
		IsPutChecker = true;

		RailMgr rail_mgr = SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr;

		for (int i = 0; i < CheckerList.Count; i++)
		{
			RailLine line = rail_mgr.GetRailLine(CheckerRail[i], 0);

			if (line == null)
			{
				Debug.LogError(CheckerList[i].name + " RailLine None!!" + CheckerRail[i]);
				continue;
			}

			CheckerList[i].transform.position = line.transform.position;
			CheckerList[i].transform.rotation = line.transform.rotation;
		}

		for (int i = 0; i < DosanList.Count; i++)
		{
			// Dosan data goes onto whole rails. A number with no rail is skipped without a log.
			Rail rail = rail_mgr.GetRail(DosanList[i].rail_no);

			if (rail != null)
			{
				rail.DosanData = DosanList[i];
			}
		}
	}

	/// <summary>
	/// エディタ用: コルーチン無しでその場で読み込む
	/// </summary>
	public void LoadStart_FromEditer()
	{
		RunNow(_LoadComicData());
		RunNow(_LoadStart());
	}

	private void RunNow(IEnumerator e)
	{
		// Runs a coroutine to its end in one call and steps into any IEnumerator it yields, such
		// as the result of LoadFVT. Any other yielded value, such as null, is simply passed over.
		while (e.MoveNext())
		{
			if (e.Current is IEnumerator)
			{
				RunNow((IEnumerator)e.Current);
			}
		}
	}

	/// <summary>
	/// 番号のスクリプト。読み込まれていなければ null。
	/// </summary>
	public ScriptLine SearchScriptLine(int no)
	{
		for (int i = 0; i < ComicList.Count; i++)
		{
			if (ComicList[i].sc.ScriptNo == no)
			{
				return ComicList[i];
			}
		}

		return null;
	}

	//------------------------------------------
	//  更新 (cGameMgr)
	//------------------------------------------
	public void UpdateScript(float t)
	{
		// Placement is checked before the engine runs, so checkers are on the rails in the same
		// frame the flag turns on.
		if (IsPutChecker == false &&
			SingletonMonoBehaviour<cGameMgr>.Instance.FlgChk(2u))
		{
			PutChecker();
		}

		mScriptEngine.UpdateScript(t);

		// The two interpolators advance only while one of them is moving; once both stop,
		// Kakapo_Pos stays fixed.
		if (Kakapo_Len.IsStop() == false || Kakapo_Angle.IsStop() == false)
		{
			Kakapo_Len.UpDate(t);
			Kakapo_Angle.UpDate(t);
			UpdateKakapo();
		}
	}

	public void UpdateScriptCam(float t)
	{
		mScriptEngine.UpdateScriptCam(t);
	}

	public void UpdateCam(Camera cam)
	{
		mScriptEngine.UpdateCam(cam);
	}

	public void HideBG()
	{
		mScriptEngine.HideBG();
	}

	//------------------------------------------
	//  カカポ: コマを長さと角度 (度) の位置へずらす
	//------------------------------------------
	public void SetKakapo_Len(float len, cInter.eInter type, float t)
	{
		Kakapo_Len.Set(type, len, t);
		// Recomputed at once, so the start value applies without waiting for UpdateScript.
		UpdateKakapo();
	}

	public void SetKakapo_Angle(float angle, cInter.eInter type, float t)
	{
		Kakapo_Angle.Set(type, angle, t);
		UpdateKakapo();
	}

	private void UpdateKakapo()
	{
		// The angle is in degrees from +x toward +y: length 10 at 90 gives about (0, 10, 0), and
		// at 180 gives (-10, 0, 0).
		float rad = Kakapo_Angle.Get() * Mathf.Deg2Rad;

		Kakapo_Pos = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0f) * Kakapo_Len.Get();
	}

	public void CreateComicLightParticle()
	{
		// Made once; later calls return at once.
		if (LightParticle != null)
		{
			return;
		}

		LightParticle = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/ComicLightParticle", transform).GetComponent<ParticleSystem>();
		LightParticle.gameObject.SetActive(false);
	}

	//------------------------------------------
	//  SE: スクリプト番号と SE 番号で探す。空いたプレイヤーを使い回す。
	//------------------------------------------
	public void PlaySE(int script_no, int index, AudioClip clip)
	{
		AudioPlayer player = null;

		// The first player that is not playing is reused, so the pool grows only when every player
		// is busy.
		for (int i = 0; i < SEPlayerList.Count; i++)
		{
			if (SEPlayerList[i].Player.isPlaying == false)
			{
				player = SEPlayerList[i];
				break;
			}
		}

		if (player == null)
		{
			GameObject obj = new GameObject("ComicSE");

			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(transform, obj.transform);
			player			= obj.AddComponent<AudioPlayer>();
			player.Player	= obj.AddComponent<AudioSource>();
			SEPlayerList.Add(player);
		}

		// The tags let IsSEPlay and StopSE find this player; a reused player drops its old tags.
		player.AudioGroup		= script_no;
		player.AudioNo			= index;
		player.Player.clip		= clip;
		player.Player.volume	= SEVol;
		player.Player.Play();
	}

	public bool IsSEPlay(int script_no, int index, out AudioPlayer player)
	{
		// On success, player is the match. A stopped player with the same tags does not count.
		for (int i = 0; i < SEPlayerList.Count; i++)
		{
			player = SEPlayerList[i];

			if (player.AudioGroup == script_no &&
				player.AudioNo == index &&
				player.Player.isPlaying)
			{
				return true;
			}
		}

		player = null;
		return false;
	}

	public void StopSE(int script_no, int index)
	{
		// Stops every player with these tags, whether it is playing or not.
		for (int i = 0; i < SEPlayerList.Count; i++)
		{
			if (SEPlayerList[i].AudioGroup == script_no &&
				SEPlayerList[i].AudioNo == index)
			{
				SEPlayerList[i].Player.Stop();
			}
		}
	}

	public void StopAllSE()
	{
		for (int i = 0; i < SEPlayerList.Count; i++)
		{
			SEPlayerList[i].Player.Stop();
		}
	}

	/// <summary>
	/// 会話の音量 (MasterTalkVol)
	/// </summary>
	public void SetVol(float vol)
	{
		// Kept for later PlaySE calls and also pushed to the players already made.
		SEVol = vol;

		for (int i = 0; i < SEPlayerList.Count; i++)
		{
			SEPlayerList[i].Player.volume = vol;
		}
	}

	/// <summary>
	/// ステージを離れるとき: スクリプト、判定、リストを捨て、スクリプトカメラを切る
	/// </summary>
	public void Remove()
	{
		StopAllSE();

		for (int i = 0; i < ComicList.Count; i++)
		{
			ComicList[i].sc.Remove();
			Destroy(ComicList[i].gameObject);
		}
		ComicList.Clear();

		for (int i = 0; i < CheckerList.Count; i++)
		{
			// A destroyed Unity object compares equal to null, so a checker already gone is
			// skipped.
			if (CheckerList[i] != null)
			{
				Destroy(CheckerList[i].gameObject);
			}
		}
		CheckerList.Clear();
		CheckerRail.Clear();
		IsPutChecker = true;

		// These lists hold the checkers just destroyed, so they are emptied as well.
		mScriptEngine.mEventCheckerMgr.mEventCheckerList.Clear();
		mScriptEngine.mRainCheckerMgr.mEventCheckerList.Clear();
		mScriptEngine.mCpuCheckerMgr.mEventCheckerList.Clear();
		mScriptEngine.mStationCheckerMgr.mStationList.Clear();
		mScriptEngine.SearchedSC = null;
		mScriptEngine.EndScriptCam();
		mScriptEngine.RemoveScriptTrain();

		LoadComicList.Clear();
		RainList.Clear();
		StationList.Clear();
		DosanList.Clear();
		CPUList.Clear();
		// Cleared so the next stage collects only its own faces.
		FVTList.Clear();
	}
}
