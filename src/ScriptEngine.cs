/*
 * Interprets the command lists of ScriptLine objects and turns each command into calls on the game
 * manager, trains, cameras, sound and comic panels. UpdateScript is the per-frame entry point: it
 * reads the start and speed-up keys, runs every started, unfinished line through Put, then steps
 * script train speeds and the blur, background, blind and black-box tweens. Put calls UpDateScript
 * again and again; false means the command finished and the next one runs at once, and true means
 * the line waits for the next frame. Inq advances a line, while shared fields such as PushBtn,
 * CompWaitLine and the recorded hit link commands to input, load callbacks and collisions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ParentMgr, mScriptCam, BG, mScriptAudio, RailBuffPos and BuffPosRail are never assigned in this
/// class. BG must be set before Awake runs, because Awake uses it, and each of the others must be
/// set before the first command that uses it.
/// </summary>
public class ScriptEngine : ClassBase
{

	/// <summary>
	/// 親のデータ
	/// </summary>
	public ComicMgr			ParentMgr		= null;

	/// <summary>
	/// カメラ
	/// </summary>
	public ScriptCam		mScriptCam		= null;

	/// <summary>
	/// チェック用
	/// </summary>
	public EventCheckerMgr		mEventCheckerMgr		= null;

	/// <summary>
	/// 駅チェック
	/// </summary>
	public StationCheckerMgr	mStationCheckerMgr		= null;

	/// <summary>
	/// CPUチェック
	/// </summary>
	public EventCheckerMgr		mCpuCheckerMgr		= null;

	/// <summary>
	/// 雨チェック
	/// </summary>
	public EventCheckerMgr		mRainCheckerMgr		= null;

	/// <summary>
	/// RailBuffPos
	/// </summary>
	public Transform[]		RailBuffPos		= null;

	/// <summary>
	/// RailBuffPos
	/// </summary>
	public Rail[]			BuffPosRail		= null;

	/// <summary>
	/// BGの色
	/// </summary>
	public cInter			BGAlpha			= new cInter();

	/// <summary>
	/// Set on the frame the speed-up key goes down. While it is true, UpdateScript watches for the
	/// key's release instead, so a press only counts once it has been let go.
	/// </summary>
	public bool			PushWait		= false;

	/// <summary>
	/// True for one frame after the speed-up key is released. Every line run in that frame sees it,
	/// and UpdateScript then clears it with InitBtnWait.
	/// </summary>
	public bool			PushBtn			= false;

	/// <summary>
	/// True on the frame the start key is released. It sends lines inside a skip section to their
	/// SKIP_END, and SkipProc clears it again.
	/// </summary>
	public bool			SkipBtn			= false;

	/// <summary>
	/// MSG_BTL waits on this flag and consumes it by clearing it, so each time it is set, one
	/// MSG_BTL is released.
	/// </summary>
	public bool			InqWait			= false;

	/// <summary>
	/// Set by Inq when the speed-up key is still held as a WAIT or a blocking PLAY_SE begins. The
	/// next release then clears PushBtn instead of counting, so the press that ended one wait
	/// cannot also end the next one.
	/// </summary>
	public bool			BtnNutoralWait	= false;

	/// <summary>
	/// The one line waiting for a CET_LOAD to finish. While it is set, any other line reaching
	/// CET_LOAD keeps waiting; LoadTrainComp advances this line, and Inq clears the field.
	/// </summary>
	public ScriptLine		CompWaitLine	= null;

	/// <summary>
	/// Bit set read through ChkFlg and written through SetFlg; the camera commands toggle bits 8
	/// and 8192 in it.
	/// </summary>
	public ulong			ScriptEngineFlg	= 0;

	public UI2DSprite		BG				= null;

	/// <summary>
	/// Index into mTrainOrg whose own camera UpdateCam uses; -1 selects the script camera.
	/// TRAIN_CAM sets it, and SET_CAM, SET_CAM_EX and KOTEI_CAM put it back to -1.
	/// </summary>
	public int				ScCamTrain		= -1;

	/// <summary>
	/// Trains whose speed follows a script tween made by SetTrainSpeed, with at most one entry per
	/// TrainNo. UpdateScript drops an entry once it is null or its train no longer reports
	/// IsScriptSpeed.
	/// </summary>
	public List<ScriptTrain>	mScriptTrainList	= new List<ScriptTrain>();

	/// <summary>
	/// Motion-blur amount. BLUR_ON targets param1 / 10, BLUR_FLASH snaps it to 0, and UpdateBluer
	/// copies the value to the light camera and, times ten, to the line work.
	/// </summary>
	private cInter			BluerPow		= new cInter();

	/// <summary>
	/// Alpha of AMB_BOX_Color, which UpdateAMBBox sends to the sky object camera; ChangeAMBBkBox
	/// tweens it.
	/// </summary>
	private cInter			AMBBlackBoxAlpha	= new cInter();

	/// <summary>
	/// Only the alpha channel is ever written, so the colour keeps the zero RGB of Color.clear.
	/// </summary>
	private Color			AMB_BOX_Color		= Color.clear;

	/// <summary>
	/// 1 means normal lighting and 0 fully dimmed. StartBlindAtk tweens it to 0, EndBlindAtk tweens
	/// it back to 1, and UpdateBlindAtk maps it onto ambient light and bloom.
	/// </summary>
	public cInter			BlindAtkPer		= new cInter();

	/// <summary>
	/// Holds the scene's IsStartRain value from just before SCRIPT_RAIN forced rain on or off.
	/// </summary>
	public bool				Bk_Scene_Rain	= false;

	/// <summary>
	/// Plays SCRIPT_SOUND clips. While AudioTrainNo is a valid index, UpdateScript moves this
	/// source to that train's front body every frame.
	/// </summary>
	public AudioSource		mScriptAudio	= null;

	/// <summary>
	/// -1 leaves mScriptAudio where it is; SCRIPT_SOUND sets it and SCRIPT_SOUND_STOP resets it.
	/// </summary>
	public int				AudioTrainNo	= -1;

	/// <summary>
	/// TRAIN_OUTRUN writes param2 into x and param3 into y; z stays 0.
	/// </summary>
	public Vector3			SCOutrunPos		= Vector3.zero;

	/// <summary>
	/// TRAIN_OUTRUN writes only the z angle, taken from param4.
	/// </summary>
	public Vector3			SCOutrunRot		= Vector3.zero;

	/// <summary>
	/// Created lazily by CreateTakmis under this transform and starts inactive. Once it exists,
	/// UpdateCam moves it to the active camera every frame.
	/// </summary>
	public CamFrontTakmis	mCamFrontTakmis	= null;

	/// <summary>
	/// The Button attribute ties an inspector button to _Takmis with its label; the int itself is
	/// not read in this class.
	/// </summary>
	[Button("_Takmis", "タクミサイル")]
	public int _takmis;

	/// <summary>
	/// Created lazily by CreateTarbine. UpdateScript steps it with DeltaTime while it is active in
	/// the hierarchy, even when no script list exists.
	/// </summary>
	public TarbineMdl		mTarbine		= null;

	/// <summary>
	/// Inspector button for _Tarbine, in the same way as _takmis.
	/// </summary>
	[Button("_Tarbine", "ガスタービン")]
	public int _tarbine;

	/// <summary>
	/// Number of the FVT that TARBINE_LOOP is playing, or -1 when none is. TARBINE_S and
	/// TARBINE_LOOP_E reset it, so the next TARBINE_LOOP picks and starts a new one.
	/// </summary>
	public int				tarbine_fvt		= 0;

	/// <summary>
	/// Per-train sleep state saved by TARBINE_S and restored by TARBINE_E. CET_SLEEP also updates
	/// an entry while a backup exists, so the restore keeps the newer state.
	/// </summary>
	public List<bool>		SleepBackup = new List<bool>();

	/// <summary>
	/// Train index that TARBINE_STORY is currently starting; -1 when idle, and End resets it.
	/// </summary>
	public int				story_engine_index = -1;

	/// <summary>
	/// Scratch value for the front rail number that the rail-check commands read.
	/// </summary>
	private int				rail;

	/// <summary>
	/// Last body and collider passed to BodyHit. Inq clears both, so MSG_BTL_WAIT only sees hits
	/// reported while it is the current command.
	/// </summary>
	private TrainBody		AmbHitTrainBody		= null;

	private TrainCollision	AmbHitTrainBodyCol	= null;

	public bool Is2TrainCam()
	{
		// True only while the script camera's type is eCam_2Train.
		return (mScriptCam.CamType == ScriptCam._eCamType.eCam_2Train);
	}

	/// <summary>
	/// フラグセット
	/// </summary>
	/// <param name="flg"></param>
	/// <param name="b"></param>
	public void SetFlg(ulong flg, bool b = true)
	{
		// With b true the bits are ORed in, otherwise masked out, so one call can change several
		// bits. For example, SetFlg(8ul | 8192ul, false) clears both.
		if (b)
		{
			ScriptEngineFlg |= flg;
		}
		else
		{
			ScriptEngineFlg &= ~flg;
		}
	}

	/// <summary>
	/// フラグチェック
	/// </summary>
	/// <param name="flg"></param>
	/// <returns></returns>
	public bool ChkFlg(ulong flg)
	{
		// True when any of the given bits is set, not only when all of them are: ChkFlg(8ul |
		// 8192ul) is true with either bit alone.
		return ((ScriptEngineFlg & flg) != 0) ? true : false;
	}

	public void HideBG()
	{
		// BG_ALPHA and BG_START are the commands that make BG active again.
		BG.transform.gameObject.SetActive(false);
	}

	private void CreateTakmis()
	{
		// Loads the CamFrontEffectTak prefab only once; later calls return at once. The new object
		// starts inactive.
		if (mCamFrontTakmis != null)
		{
			return;
		}

		mCamFrontTakmis = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/CamFrontEffectTak", transform).GetComponent<CamFrontTakmis>();
		mCamFrontTakmis.gameObject.SetActive(false);
	}

	private void SetTakmisAlpha(float a, float t, cInter.eInter inter)
	{
		// Creating on first use lets TAKMIS_ALPHA work without an earlier TAKMIS_CREATE. a is the
		// target alpha, t the time and inter the curve, passed on to SetAlpha in that order.
		if (mCamFrontTakmis == null)
		{
			CreateTakmis();
		}

		mCamFrontTakmis.SetAlpha(inter, a, t);
	}

	private void SetTakmisPos(cInter.eInter inter, float x, float y, float z, float t)
	{
		// Also creates the effect on first use, so TAKMIS_POS needs no TAKMIS_CREATE before it.
		if (mCamFrontTakmis == null)
		{
			CreateTakmis();
		}

		mCamFrontTakmis.SetPos(inter, x, y, z, t);
	}

	private void _Takmis()
	{
		// Inspector test: fades the effect to alpha 1 over 1 with the eSub curve.
		SetTakmisAlpha(1f, 1f, cInter.eInter.eSub);
	}

	private void CreateTarbine()
	{
		// The model is instantiated only once and left inactive, but Create runs on every call, so
		// each StartTarbine goes through Create again before TarbineStart.
		if (mTarbine == null)
		{
			mTarbine = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/TarbineMdl", transform).GetComponent<TarbineMdl>();
			mTarbine.gameObject.SetActive(false);
		}

		mTarbine.Create();
	}

	private void StartTarbine()
	{
		CreateTarbine();

		mTarbine.TarbineStart();
	}

	private void _Tarbine()
	{
		StartTarbine();
	}

	void Awake()
	{
		// Starts with no script trains and BG shown at alpha 1, then creates the four checker
		// managers.
		mScriptTrainList.Clear();

		BG.transform.gameObject.SetActive(true);

		BGAlpha.Set(1f);

		CreateEventCheckMgr();

		CreateRainCheckMgr();
		
		CreateStationCheckMgr();

		CreateCPUCheckMgr();

		is_out_cam = false;

		// The blind and black-box values are applied right away, so the scene lighting and sky
		// colour match the tweens before any command runs.
		BlindAtkPer.Set(1f);

		UpdateBlindAtk();

		AMBBlackBoxAlpha.Set(0f);

		UpdateAMBBox();

		AudioTrainNo	= -1;
	}

	public void End()
	{
		// Drops the script-driven trains and ends the script camera before destroying the effect
		// objects.
		RemoveScriptTrain();

		ResetTransform();

		// Unity's == reports a destroyed object as null, so a later CreateTakmis or CreateTarbine
		// builds a fresh object.
		if (mCamFrontTakmis != null)
		{
			DestroyImmediate(mCamFrontTakmis.gameObject);
		}

		if (mTarbine != null)
		{
			DestroyImmediate(mTarbine.gameObject);
		}

		story_engine_index = -1;
	}

	/// <summary>
	/// Ends the script camera, then calls InitTransform with this object's transform for every
	/// anchor point. SET_CAM_RAIL makes the same call with a rail line's transform, so the anchors
	/// come back to the engine.
	/// </summary>
	public void ResetTransform()
	{
		mScriptCam.EndScriptCam();
		for (int i = 0; i < RailBuffPos.Length; i++)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(this.transform, RailBuffPos[i].transform);
		}
	}

	/// <summary>
	/// Only empties the list. The trains keep the last speed SetAdd gave them, and UpdateScript
	/// stops applying script speeds to them.
	/// </summary>
	public void RemoveScriptTrain()
	{
		for (int i = 0; i < mScriptTrainList.Count; i++)
		{
			if (mScriptTrainList[i] != null)
			{
				mScriptTrainList[i] = null;
			}
		}

		mScriptTrainList.Clear();
	}

	public void StartBlindAtk(float t)
	{
		// Tweens BlindAtkPer down to 0 over t and applies the current value at once; UpdateScript
		// keeps applying it until the tween stops.
		BlindAtkPer.Set(cInter.eInter.eSub, 0f, t);
		
		UpdateBlindAtk();
	}

	public void EndBlindAtk(float t)
	{
		// Tweens back to 1, full lighting, over t.
		BlindAtkPer.Set(cInter.eInter.eSub, 1f, t);
		
		UpdateBlindAtk();
	}

	public void ChangeAMBBkBox(float to, float t)
	{
		// Tweens the black box's alpha to the value to over t, and applies the first value
		// immediately.
		AMBBlackBoxAlpha.Set(cInter.eInter.eSub, to, t);
		
		UpdateAMBBox();
	}

	public void CreateEventCheckMgr()
	{
		// Each checker factory creates its object only while the field is still null, so later
		// calls keep the existing object.
		if (mEventCheckerMgr == null)
		{
			mEventCheckerMgr = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/EventCheckerMgr", transform).GetComponent<EventCheckerMgr>();
		}
	}

	public void CreateCPUCheckMgr()
	{
		if (mCpuCheckerMgr == null)
		{
			mCpuCheckerMgr = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/EventCheckerMgr", transform).GetComponent<EventCheckerMgr>();
		}
	}

	public void CreateRainCheckMgr()
	{
		if (mRainCheckerMgr == null)
		{
			mRainCheckerMgr = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/EventCheckerMgr", transform).GetComponent<EventCheckerMgr>();
		}
	}

	public void CreateStationCheckMgr()
	{
		// The station name manager is requested on every call, even when the station checker
		// already exists.
		SingletonMonoBehaviour<cGameMgr>.Instance.CreateStationNameMgr();

		if (mStationCheckerMgr == null)
		{
			mStationCheckerMgr = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/StationChkMgr", transform).GetComponent<StationCheckerMgr>();
		}
	}

	/// <summary>
	/// Per-frame driver, called with the frame step t. Input is read first so every line sees the
	/// same PushBtn, PushBtn is cleared only after all lines have run, and script speeds and tweens
	/// are stepped last so the commands of this frame already count.
	/// </summary>
	public void UpdateScript(float t)
	{
		if (mTarbine != null && mTarbine.gameObject.activeInHierarchy)
		{
			mTarbine.UpdateTarbine(SingletonMonoBehaviour<cGameMgr>.Instance.DeltaTime);
		}

		// With no parent or list nothing below can run; the turbine update above is then the only
		// work done.
		if (ParentMgr == null || ParentMgr.ComicList == null)
		{
			return;
		}

		// The checkers run only while FlgChk(2u) is true and train 0 exists; station checks use
		// train 0's front.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.FlgChk(2u) &&
			SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0) != null)
		{

			mEventCheckerMgr.EventChkUpdate(t);

			mStationCheckerMgr.StationChk(t, SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0).GetTop());
			
			mRainCheckerMgr.RainChkUpdate(t);
			
			mCpuCheckerMgr.CPUChkUpdate(t);

			// The bounds check keeps a stale AudioTrainNo from indexing past mTrainOrg, and -1
			// fails it.
			if (AudioTrainNo >= 0 && AudioTrainNo < SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length)
			{
				mScriptAudio.transform.position = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(AudioTrainNo).GetTopTrainBody().BodyPos.transform.position;
			}
		}

		// Keys are read only while RateCnt is 0 and player 0 has key data.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.RateCnt == 0 &&
			SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData != null &&
			SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData.Length != 0 &&
			SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0] != null)
		{
			SkipBtn = Input.GetKeyUp(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].StartKey);
			
			// A start-key release takes priority, and no speed-up handling happens in that frame.
			if (SkipBtn)
			{
				SkipProc(t);
			}
			else
			{
				// Two-stage press: GetKeyDown arms PushWait, then the following GetKeyUp gives
				// PushBtn. If Inq armed BtnNutoralWait, that first release is swallowed and
				// PushWait stays armed, so the next release counts.
				if (PushWait)
				{
					PushBtn = Input.GetKeyUp(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].SpeedUp);
	
					if (PushBtn &&
						BtnNutoralWait)
					{
						BtnNutoralWait	= false;
						PushBtn			= false;
					}
				}
				else
				{
					PushWait = Input.GetKeyDown(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].SpeedUp);
				}
			}
		}

		// Only lines whose script is loaded, that have started and that have not ended are run.
		for (int cnt = 0; cnt < ParentMgr.ComicList.Count; cnt++)
		{
			if (ParentMgr.ComicList[cnt].sc != null &&
				ParentMgr.ComicList[cnt].sc.IsLoad &&
				ParentMgr.ComicList[cnt].IsStart &&
				ParentMgr.ComicList[cnt].IsEnd == false)
			{
				Put(ParentMgr.ComicList[cnt], t);
			}
		}

		// Clearing after the loop lets every line see this frame's press; without it the same
		// release would also end a wait in the next frame.
		if (PushBtn)
		{
			InitBtnWait();
		}

		// Applies each script speed tween to its train through SetAdd. After RemoveAt the index
		// steps back, so the entry that moved into the freed slot is not skipped.
		for (int cnt = 0; cnt < mScriptTrainList.Count; cnt++)
		{
			if (mScriptTrainList[cnt] != null &&
				mScriptTrainList[cnt].org.mBtlTrain.IsScriptSpeed())
			{
				// A finished tween is not stepped any more, but its final value is applied every
				// frame while the train still reports IsScriptSpeed.
				if (mScriptTrainList[cnt].speed.IsStop() == false)
				{
					mScriptTrainList[cnt].speed.UpDate(t);
				}

				mScriptTrainList[cnt].org.mBtlTrain.SetAdd(mScriptTrainList[cnt].speed.Get(), 0f);
			}
			else
			{
				mScriptTrainList.RemoveAt(cnt);
				cnt--;
			}
		}

		// Each tween is stepped only while it runs; after it stops, the last applied value stays
		// in place.
		if (BluerPow.IsStop() == false)
		{
			BluerPow.UpDate(t);
			
			UpdateBluer();
		}
		

		if (BGAlpha.IsStop() == false)
		{
			BGAlpha.UpDate(t);
			BG.alpha = BGAlpha.Get();
		}

		if (BlindAtkPer.IsStop() == false)
		{
			BlindAtkPer.UpDate(t);
			UpdateBlindAtk();
		}

		if (AMBBlackBoxAlpha.IsStop() == false)
		{
			AMBBlackBoxAlpha.UpDate(t);
			UpdateAMBBox();
		}
	}

	/// <summary>
	/// Example: BLUR_ON with param1 = 5 targets 0.5, which gives MBPower 0.5 and a line-work Per of
	/// 5.
	/// </summary>
	private void UpdateBluer()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.LightCam.MBPower = BluerPow.Get();
		SingletonMonoBehaviour<cGameMgr>.Instance.mLineWork.Per = BluerPow.Get() * 10f;
	}

	/// <summary>
	/// For each running line inside a skip section, meaning IsSkip was set by SKIP_POINT, jumps to
	/// the next SKIP_END at or after the current command and runs the line at once. SKIP_END itself
	/// clears IsSkip. A line with no SKIP_END ahead only gets an error log and stays where it is.
	/// </summary>
	private void SkipProc(float t)
	{
		for (int cnt = 0; cnt < ParentMgr.ComicList.Count; cnt++)
		{
			if (ParentMgr.ComicList[cnt].sc != null &&
				ParentMgr.ComicList[cnt].sc.IsLoad &&
				ParentMgr.ComicList[cnt].IsStart &&
				ParentMgr.ComicList[cnt].IsEnd == false &&
				ParentMgr.ComicList[cnt].IsSkip)
			{
				int ret = SearchCmdNext(
						ParentMgr.ComicList[cnt],
						(int)eCmd.eSKIP_END
						);
				if (ret >= 0)
				{
					ParentMgr.ComicList[cnt].PutScliptNo = ret;

					Put(ParentMgr.ComicList[cnt], t);
				}
				else
				{
					Debug.LogError(ParentMgr.ComicList[cnt].name + " NoSkipPoint!!");
				}
			}
		}

		SkipBtn = false;
	}

	/// <summary>
	/// Steps only the script camera; UpdateScript does not call this method.
	/// </summary>
	public void UpdateScriptCam(float t)
	{
		mScriptCam.CamUpdate(t);
	}

	/// <summary>
	/// Runs up to 100 commands of one line in this frame and stops early when UpDateScript returns
	/// true. An exception logs the line name, command index and code, then ends the line, which
	/// takes it out of UpdateScript's loop. After the loop the line's own UpdateScript runs with t.
	/// </summary>
	private void Put(ScriptLine sc_line, float t)
	{
		for (int cnt = 0; cnt < 100; cnt++)
		{
			try
			{
				if (UpDateScript(sc_line, t))
				{
					break;
				}
			}
			catch (Exception err)
			{
				int cmd = sc_line.PutScliptNo;
				
				// The index check keeps the log line itself from throwing when the failing index
				// is past the end of the list.
				if (cmd < sc_line.sc.ScriptCmdList.Length)
				{
					Debug.LogError(sc_line.name + "cmd:" + cmd + " " + sc_line.sc.ScriptCmdList[cmd].cmd + " " + err.ToString());
				}
				else
				{
					Debug.LogError(sc_line.name + "cmd:" + cmd + " " + err.ToString());
				}
				
				sc_line.End();
				
				break;
			}
		}

		sc_line.UpdateScript(t);
	}

	/// <summary>
	/// Moves a line to its next command and clears every per-command field: wait time, SE state,
	/// audio player, awaited script and FVT number. It also releases CompWaitLine if this line
	/// holds it and forgets any recorded hit.
	/// </summary>
	private void Inq(ScriptLine sc_line)
	{
		if (CompWaitLine == sc_line)
		{
			CompWaitLine			= null;
		}
		sc_line.WaitTime			= 0f;
		sc_line.WaitSkipFlg			= false;
		sc_line.PlaySEFlg			= false;
		sc_line.ChkAudioPlayer		= null;
		sc_line.EndWaitScript		= null;
		sc_line.Play_FVT			= -1;
		sc_line.PutScliptNo++;
		
		InitHitBody();

		// Inq may step past the last command; UpDateScript then returns true for that line every
		// frame.
		if (sc_line.PutScliptNo < 0 ||
			sc_line.sc				== null ||
			sc_line.PutScliptNo		>= sc_line.sc.ScriptCmdList.Length)
		{
			return;
		}

		// A key still held when a WAIT, or a PLAY_SE with param4 = 0, begins would end that
		// command on release; BtnNutoralWait makes UpdateScript ignore that release.
		if (Input.GetKey(SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[0].SpeedUp))
		{
			ScriptCmdData cmd = sc_line.sc.ScriptCmdList[sc_line.PutScliptNo];

			if (cmd.cmd == (short)eCmd.eWAIT ||
				(cmd.cmd == (short)eCmd.ePLAY_SE && ((int)cmd.cmd_param[4]) == 0))
			{
				BtnNutoralWait	= true;
			}
		}
	}

	private void InitBtnWait()
	{
		// Drops both stages of the press, so the next PushBtn needs a new GetKeyDown.
		PushWait	= false;
		PushBtn		= false;
	}

	/// <summary>
	/// Executes the current command of a line. True stops the line for this frame (waiting, ended
	/// or out of range); false lets Put run the next command at once, and every case that breaks
	/// ends at the final return false. Parameters are floats: times in 60ths of a second are
	/// divided by 60, volumes in percent by 100 and colours from 0 to 255 by 255, while indices are
	/// cast to int.
	/// </summary>
	bool UpDateScript(ScriptLine sc_line, float t)
	{
		if (sc_line.PutScliptNo < 0 ||
			sc_line.sc == null ||
			sc_line.PutScliptNo >= sc_line.sc.ScriptCmdList.Length)
		{
			return true;
		}

		ScriptCmdData cmd = sc_line.sc.ScriptCmdList[sc_line.PutScliptNo];

		// A WAIT_BTN_MARK stored a label in BtnGotoNo, and a press jumps there before the current
		// command runs. GotoLabel leaves the line just past the label; if the command there is a
		// WAIT, it is passed as well and the press is used up.
		if (PushBtn &&
			sc_line.BtnGotoNo > 0)
		{
			GotoLabel(sc_line, sc_line.BtnGotoNo.ToString());
			
			sc_line.BtnGotoNo = -1;
			
			if (sc_line.sc.ScriptCmdList[sc_line.PutScliptNo].cmd == (short)eCmd.eWAIT)
			{
				Inq(sc_line);
				
				InitBtnWait();
			}

			// Read again because the jump changed PutScliptNo.
			cmd = sc_line.sc.ScriptCmdList[sc_line.PutScliptNo];
		}

		switch (cmd.cmd)
		{
		case (short)eCmd.eEND_SCRIPT:
			// Returns true so Put stops after End.
			sc_line.End();
			return true;
		case (short)eCmd.eBTL_START:
			SingletonMonoBehaviour<cGameMgr>.Instance.BtlStart();
			
			Inq(sc_line);
			
			return false;
		case (short)eCmd.eBTL_END:
			SingletonMonoBehaviour<cGameMgr>.Instance.BtlEnd();
			Inq(sc_line);
			return false;
		case (short)eCmd.eEV_SCH_GOAL:
			// Only in story mode. If no loaded event has the goal type, SearchScriptType returns
			// -1, SearchScript logs and returns null, and nothing starts.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.IsStoryMode())
			{
				StartScript(SearchScriptType(Define.eEventType.GoalEvent));
			}
			Inq(sc_line);
			return false;
		case (short)eCmd.eBGM_PLAY:
			// For the two train types tested here, stage BGM 0 is not started while IsKQSound()
			// and FlgChk(2u) are both true; the command still advances.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length != 0 &&
				(SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0).mBtlTrain.OrgInfo.Org == Define.eOrg.KQ2199 ||
				SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0).mBtlTrain.OrgInfo.Org == Define.eOrg.KQ21XX))
			{
				if (((int)cmd.cmd_param[0]) == 0 &&
					SingletonMonoBehaviour<cGameMgr>.Instance.IsKQSound() &&
					SingletonMonoBehaviour<cGameMgr>.Instance.FlgChk(2u))
				{
					Inq(sc_line);
					return false;
				}
			}

			SingletonMonoBehaviour<cGameMgr>.Instance.PlayStageBGM((int)cmd.cmd_param[0]);
			
			Inq(sc_line);
			
			return false;
		case (short)eCmd.eSET_BGM:
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayStageBGM((int)cmd.cmd_param[0], cmd.cmd_param[1]);
			
			Inq(sc_line);
			
			return false;
		case (short)eCmd.eBGM_VOL:
			// param0 is the volume in percent, param1 the fade in 60ths and param2 is passed first
			// as an int: 80 and 30 give 0.8 over 0.5 s.
			SingletonMonoBehaviour<cGameMgr>.Instance.ChangeStageBGMVol((int)cmd.cmd_param[2],
										cmd.cmd_param[0] / 100f,
										cmd.cmd_param[1] / 60f);
			Inq(sc_line);
			return false;
		case (short)eCmd.ePAUSE_BGM_VOL:
			SingletonMonoBehaviour<cGameMgr>.Instance.PauseBGMVol((int)cmd.cmd_param[0], (int)cmd.cmd_param[1]);
			Inq(sc_line);
			return false;
		case (short)eCmd.eSE_VOL:
			// Volume in percent, time in 60ths and curve code from param2.
			SingletonMonoBehaviour<cGameMgr>.Instance.ChangeSEVol(cmd.cmd_param[0] / 100f,
										cmd.cmd_param[1] / 60f,
										(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			return false;
		case (short)eCmd.ePIRIOD_VOL:
			SingletonMonoBehaviour<cGameMgr>.Instance.SetHumikiriVol(
										(cInter.eInter)((int)cmd.cmd_param[2]),
										cmd.cmd_param[0] / 100f,
										cmd.cmd_param[1] / 60f);
			Inq(sc_line);
			return false;
		case (short)eCmd.eSTOP_BGM:
			SingletonMonoBehaviour<cGameMgr>.Instance.StopStageBGM((int)cmd.cmd_param[0], cmd.cmd_param[1] / 60f);
			Inq(sc_line);
			return false;
		case (int)eCmd.eFRAME_WAIT:
			// The first pass turns param0 frames into seconds, so 90 becomes 1.5 s, and a value of
			// zero or less advances at once.
			if (sc_line.WaitTime <= 0f)
			{
				sc_line.WaitTime = cmd.cmd_param[0] / 60f;
				if (sc_line.WaitTime <= 0f)
				{
					Inq(sc_line);
					return false;
				}
			}

			if (sc_line.WaitTime >= 0f)
			{
				// The step is divided by GameSpeed(): at GameSpeed 2 a step of t = 0.1 removes
				// only 0.05 s.
				sc_line.WaitTime -= t / SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed();
				if (sc_line.WaitTime <= 0f)
				{
					Inq(sc_line);
					return false;
				}
			}
			return true;
		case (int)eCmd.eSPEED:
			// param0 and param2 are passed as given, param1 as seconds.
			SingletonMonoBehaviour<cGameMgr>.Instance.ChangeSpeed(
													cmd.cmd_param[0],
													cmd.cmd_param[1] / 60f,
													cmd.cmd_param[2]
													);
			Inq(sc_line);
			break;
		case (int)eCmd.eUI_ON:
			// Turns manager flag 32768u on, then shows the train UI when param0 > 0 and hides it
			// otherwise, over param1 / 60 seconds.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMgrFlg(32768u, true);

			float uittime = cmd.cmd_param[1] / 60f;

			if (cmd.cmd_param[0] > 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.ShowUI(uittime);
			}
			else
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.HideUI(uittime);
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eUI_RECORD:
			// Waits while the record UI is already active. Otherwise it shows the UI and advances,
			// but still ends this frame's run by returning true.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.RecordUITree.activeSelf == false)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.ShowRecord();

				Inq(sc_line);
			}
			return true;
		case (int)eCmd.eFIRST_CAM:
			// Switches train 0 to camera mode 3 and updates its camera with the main camera
			// straight away.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMgrFlg(32768u, true);
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg != null &&
				SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length != 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg[0].CamModeChange(3);
				SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg[0].UpdateTrainCam(SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mMainCamera.ThisCam);
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_OUTRUN:
			// Stores the outrun offset and angle, then gives body param1 of train param0 the
			// script-outrun flag. A body index past BodyList is ignored, but the lights are still
			// changed.
			SCOutrunPos = Vector3.zero;
			SCOutrunPos.x = cmd.cmd_param[2];
			SCOutrunPos.y = cmd.cmd_param[3];
			SCOutrunRot = Vector3.zero;
			SCOutrunRot.z = cmd.cmd_param[4];

			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetOutRunLight();
					
					int body = (int)cmd.cmd_param[1];

					if (body < org.BodyList.Length)
					{

						org.BodyList[body].SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_SCRIPT_OUTRUN, true);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_WIPER:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// Always passes false to SetWiper; only param0, the train, is read.
					org.SetWiper(false);
				}
				
				Inq(sc_line);
			}
			break;
		case (int)eCmd.eRAIN_EFECT:
			// Manager flag 4u follows param0 > 0.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMgrFlg(4u, (cmd.cmd_param[0] > 0));
			
			Inq(sc_line);
			break;
		case (int)eCmd.eSTOP_3D:
			SingletonMonoBehaviour<cGameMgr>.Instance.Stop3D((cmd.cmd_param[0] > 0));

			Inq(sc_line);
			break;
		case (int)eCmd.eBLUR_FLASH:
			// Blur drops to 0 at once, with no tween.
			BluerPow.Set(0f);
			UpdateBluer();
			Inq(sc_line);
			break;
		case (int)eCmd.eBLUR_ON:
			// Curve from param3, amount in tenths from param1 (5 becomes 0.5), time in 60ths from
			// param2.
			BluerPow.Set(
					(cInter.eInter)((int)cmd.cmd_param[3]),
					cmd.cmd_param[1] / 10f,
					cmd.cmd_param[2] / 60f
					);
			UpdateBluer();
			Inq(sc_line);
			break;
		case (int)eCmd.eSET_CAMERA:

			sc_line.SetSceneTx((int)cmd.cmd_param[0], cmd.cmd_param[1], cmd.cmd_param[2]);

			Inq(sc_line);
			break;
		case (int)eCmd.eCET_LENS:
			// Same call as SET_CAMERA, with -1 in place of the two values SET_CAMERA passes.
			sc_line.SetSceneTx((int)cmd.cmd_param[0], -1f, -1f);

			Inq(sc_line);
			break;
		case (int)eCmd.eCET_AZEL:
			// Train flag 131072ul follows param1 > 0 for train param0.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetTrainFlg((int)cmd.cmd_param[0],
								131072ul,
								(cmd.cmd_param[1] > 0));
			Inq(sc_line);
			break;
		case (int)eCmd.eCET_SLEEP:
			// Sets train flag 16384ul and calls Sleep with the same value, and while TARBINE_S's
			// backup covers this index, updates it too so TARBINE_E restores the new state. The
			// try guards only the backup write.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetTrainFlg((int)cmd.cmd_param[0],
								16384ul,
								(cmd.cmd_param[1] > 0));
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);
				
				if (org != null)
				{
					org.Sleep((cmd.cmd_param[1] > 0));
				}
			}

			try
			{
				if (SleepBackup.Count > (int)cmd.cmd_param[0])
				{
					SleepBackup[(int)cmd.cmd_param[0]] = (cmd.cmd_param[1] > 0);
				}
			}
			catch
			{
				Debug.LogError("SLEEP_TRAIN Err!!" + SleepBackup.Count);
			}

			Inq(sc_line);
			break;
		// Only one line may wait for a train load. The first one stores itself in CompWaitLine and
		// starts LoadBtlTrain with LoadTrainComp as callback, and every line keeps returning true
		// here until the callback advances CompWaitLine; another line arriving meanwhile starts
		// its own load once CompWaitLine is free.
		case (int)eCmd.eCET_LOAD:

			if (CompWaitLine == null)
			{
				CompWaitLine = sc_line;

				SingletonMonoBehaviour<cGameMgr>.Instance.LoadBtlTrain((Define.eOrg)((int)cmd.cmd_param[1]), (int)cmd.cmd_param[0], LoadTrainComp);
			}
			return true;
		// Saves each existing train's flag 16384ul into SleepBackup in train order, puts every
		// train to sleep, stops train updates and starts the turbine model.
		case (int)eCmd.eTARBINE_S:
			tarbine_fvt = -1;

			SleepBackup.Clear();
			
			for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length; i++)
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(i);

				if (org != null)
				{
					SleepBackup.Add(org.mBtlTrain.ChkFlg(16384ul));
					org.Sleep(true);
				}
			}

			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUpdate = false;

			StartTarbine();
			
			Inq(sc_line);
			break;

		// Restores the flag and Sleep state of every train index from SleepBackup and hides the
		// model. The backup is then cleared and train updates resume whatever happened inside the
		// try.
		case (int)eCmd.eTARBINE_E:

			try
			{
				for (int i = 0; i < SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length; i++)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.SetTrainFlg(
						i,
						16384ul,
						SleepBackup[i]);

					TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(i);

					if (org != null)
					{
						org.Sleep(SleepBackup[i]);
					}
				}

				if (mTarbine != null)
				{
					mTarbine.Hide();
				}
			}
			catch
			{
				Debug.LogError("END_TARBINE Err!!" + SleepBackup.Count);
			}

			SleepBackup.Clear();

			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUpdate = true;

			{
				// Train 0 then gets its turbine smoke and, if it is a block checker, a fresh block
				// check.
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0);

				if (org != null)
				{
					org.TarbinSmoke();

					if (org.IsBlockCheker)
					{
						org.BlockCheck();
					}
				}
			}

			Inq(sc_line);
			break;

		case (int)eCmd.eTARBIN_STORY:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// The Deki type runs StoryGN; every other type starts its turbine with 1.2.
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.StoryGN();
					}
					else
					{
						org.TarbinStart(1.2f);
					}
				}
			}
			Inq(sc_line);
			break;
		// param1 > 0 starts the boost. The target is 180 km/h plus 10 per RB26Cnt, capped at 200:
		// with RB26Cnt 1 and the train at 150 km/h, the target is 190 and the accel time (190 -
		// 150) / 40 = 1 s. A train already at or above the target keeps its speed.
		case (int)eCmd.eTARBIN_STORY_UV:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (cmd.cmd_param[1] > 0f)
					{
						if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
						{
							float uvkm = 180f + SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mUVFire.RB26Cnt * 10f;
							if (uvkm > 200f)
							{
								uvkm = 200f;
							}

							if (SingletonMonoBehaviour<cGameMgr>.Instance.ToKm(org.GetSpeed()) < uvkm)
							{
								float accel_time = (uvkm - SingletonMonoBehaviour<cGameMgr>.Instance.ToKm(org.GetSpeed())) / 40f;

								SetTrainSpeed(org, SingletonMonoBehaviour<cGameMgr>.Instance.DSpeed(uvkm), cInter.eInter.eAdd, accel_time);
							}

							// RB26Cnt is read again after UseRB26, so the turbine multiplier 1 +
							// count * 0.15 uses the count as UseRB26 left it.
							SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mUVFire.UseRB26();

							org.TarbinStart(1f + SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mUVFire.RB26Cnt * 0.15f);

							org.mBtlTrain.SetFlg(32768ul, true);
						}

						SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mTrainSound.UV_Play();
					}
					else
					{
						// param1 <= 0 ends the boost: the turbine stops, bit 32768ul is cleared
						// and the UV state is reset.
						if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
						{
							org.TarbinEnd();

							org.mBtlTrain.SetFlg(32768ul, false);

							SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mUVFire.ResetUV();
						}

						SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mTrainSound.UV_Stop();
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eCHANGE_RAIL:
			// The UV sound stops first, then train param0 runs TrackBomb with param1.
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mTrainSound.UV_Stop();

			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.TrackBomb((int)cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.e223_HONE:
			SingletonMonoBehaviour<cGameMgr>.Instance.Play223Hone((int)cmd.cmd_param[0]);

			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_SE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.PlaySE((int)cmd.cmd_param[1], (int)cmd.cmd_param[2]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eFULLDRIFT:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0);

				if (org != null)
				{
					// Only these two train types win on this command; any other train is left as
					// it is.
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.H2300 ||
						org.mBtlTrain.OrgInfo.Org == Define.eOrg.AE86)
					{
						org.Win();
					}
				}
			}
			Inq(sc_line);
			break;
		// Each of the Deki commands acts only when train param0 is of the Deki type and passes
		// param1 through; for other trains the command just advances.
		case (int)eCmd.eDEKI_B_OPEN:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.Deki_BackOpen(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eDEKI_GN_MOVE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.Deki_GN_Move(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eDEKI_TAMIYA_START:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.Deki_TamiyaStart(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eDEKI_GN_START:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.Deki_GN_Start(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eDEKI_GN_END:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.Deki_GN_End(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eDEKI_TRANSAM:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.Deki_UseTransam(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eDEKI_AIR:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
					{
						org.Deki_FrontOpen(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;

		case (int)eCmd.eDEKI_SP_TRA:
			// Accepted and passed over with no effect.
			Inq(sc_line);
			break;

		// The first pass (tarbine_fvt < 0) picks the FVT: param2 in free-run mode, otherwise
		// param0, or param1 for the three stories listed, then starts it and waits. Later passes
		// wait until FVTMgr reports it stopped, then count WaitTime down and call StopFVT with
		// true before advancing. tarbine_fvt stays set after that, until TARBINE_LOOP_E or
		// TARBINE_S resets it.
		case (int)eCmd.eTARBINE_LOOP:
			if (tarbine_fvt < 0)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFreeRunMode())
				{
					tarbine_fvt = (int)cmd.cmd_param[2];
				}
				else
				{
					tarbine_fvt = (int)cmd.cmd_param[0];

					if (SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory == Define.eStory.eTQ5050 ||
						SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory == Define.eStory.eTQ8500 ||
						SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory == Define.eStory.eTQ8500Last)
					{
						tarbine_fvt = (int)cmd.cmd_param[1];
					}
				}

				PlayFVT(tarbine_fvt);
				
				return true;
			}

			if (IsStopFVT(tarbine_fvt))
			{
				if (sc_line.WaitTime < 0f)
				{
					sc_line.WaitTime = 0.5f;
					
					return true;
				}

				sc_line.WaitTime -= t / SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed();
				if (sc_line.WaitTime <= 0f)
				{
					StopFVT(tarbine_fvt, true);
					Inq(sc_line);
					return false;
				}
			}
			return true;
		case (int)eCmd.eTARBINE_LOOP_E:
			// Stops the loop's FVT with false, if one was picked, and forgets it.
			if (tarbine_fvt >= 0)
			{
				StopFVT(tarbine_fvt, false);
			}

			tarbine_fvt = -1;
			Inq(sc_line);
			break;
		case (int)eCmd.eMAP_NIGHT:
			
			// param0 0 fades stage BGM out over 3 s when IsTokyo() is true; 1 gives train 0 a
			// turbo and then plays the night BGM under the same setting; 2 gives the turbo only.
			if ((int)cmd.cmd_param[0] == 0)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsTokyo())
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.StopStageBGM(-1, 3f);
				}
			}
			else if ((int)cmd.cmd_param[0] == 1)
			{
				Turbo(0);
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsTokyo())
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlayTokyoNight();
				}
			}
			else if ((int)cmd.cmd_param[0] == 2)
			{
				Turbo(0);
			}

			Inq(sc_line);
			break;

		case (int)eCmd.eGN_SOUND:
			
			// All four sub-commands do nothing unless IsGNSound() is true. 0 calls GetStageBGMTime
			// and then fades the stage BGM out over 3 s, 1 plays, 2 stops and 3 records.
			if ((int)cmd.cmd_param[0] == 0)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsGNSound())
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.GetStageBGMTime();
					
					SingletonMonoBehaviour<cGameMgr>.Instance.StopStageBGM(-1, 3f);
				}
			}
			else if ((int)cmd.cmd_param[0] == 1)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsGNSound())
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.PlayGNDeki();
				}
			}
			else if ((int)cmd.cmd_param[0] == 2)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsGNSound())
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.StopGNDeki();
				}
			}
			else if ((int)cmd.cmd_param[0] == 3)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsGNSound())
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.GNSoundRec();
				}
			}

			Inq(sc_line);
			break;

		case (int)eCmd.eCHK_BTL_LOG:

			// In story mode the label is param0 when Is2000Btl() is true and param1 otherwise; in
			// other modes it is param2.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.IsStoryMode())
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.Is2000Btl())
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[0]).ToString());
					return false;
				}
				else
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[1]).ToString());
					return false;
				}
			}
			else
			{
				GotoLabel(sc_line, ((int)cmd.cmd_param[2]).ToString());
				return false;
			}
		case (int)eCmd.eCHANGE_BODY:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetBodyColor((int)cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTUNNEL_PARTICLE:
			// Train flag 8388608ul follows param1 > 0.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetTrainFlg((int)cmd.cmd_param[0],
													8388608ul,
													(cmd.cmd_param[1] > 0));
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_FIT:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetFitPer(cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eEVENT_TRAIN_SET:
			// param3 is optional: with fewer than four parameters, ToRail gets 0 as its last
			// value.
			if (cmd.cmd_param.Length >= 4)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.ToRail((int)cmd.cmd_param[0],
																(int)cmd.cmd_param[1],
																(int)cmd.cmd_param[2], cmd.cmd_param[3]);
			}
			else
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.ToRail((int)cmd.cmd_param[0],
																(int)cmd.cmd_param[1],
																(int)cmd.cmd_param[2], 0f);
			}

			Inq(sc_line);
			break;
		
		case (int)eCmd.eCHG_SPEED:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);
				if (org != null)
				{
					// param1 is in km/h and converted by DSpeed, param2 is in frames and param3 is
					// the curve. SetTrainSpeed keeps the tween in mScriptTrainList, and
					// UpdateScript applies it.
					SetTrainSpeed(org, SingletonMonoBehaviour<cGameMgr>.Instance.DSpeed(cmd.cmd_param[1]), (cInter.eInter)cmd.cmd_param[3], cmd.cmd_param[2] / 60f);
				}
			}
			Inq(sc_line);
			break;

		case (int)eCmd.eCPU_STOP:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);
				if (org != null)
				{
					// Removes every script speed entry of this train and clears CPU flag 16u, so
					// UpdateScript no longer applies a script speed to it.
					for (int cnt = 0; cnt < mScriptTrainList.Count; cnt++)
					{
						if (mScriptTrainList[cnt].org.TrainNo == org.TrainNo)
						{
							mScriptTrainList.RemoveAt(cnt);
							cnt--;
						}
					}
				}

				if (org != null)
				{
					org.mBtlTrain.SetCPUFlg(16u, false);
				}
			}
			Inq(sc_line);
			break;

		// Advances once train param1 is faster than param2 km/h. With param3 > 0 it times out
		// after param3 / 60 s, counted with t not divided by GameSpeed, and continues after the
		// SPEED_UP_END whose param0 equals this param0. With no such marker it logs and keeps
		// waiting, and the timer starts again.
		case (int)eCmd.eCHK_SPEED_UP:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[1]);
				if (org != null &&
					SingletonMonoBehaviour<cGameMgr>.Instance.ToKm(org.GetSpeed()) > cmd.cmd_param[2])
				{
					Inq(sc_line);
					return false;
				}
				if (cmd.cmd_param[3] > 0f)
				{
					if (sc_line.WaitTime <= 0f)
					{
						sc_line.WaitTime = cmd.cmd_param[3] / 60f;
					}

					sc_line.WaitTime -= t;
					if (sc_line.WaitTime <= 0f)
					{
						float[] prs = new float[1];
						prs[0]		= cmd.cmd_param[0];
						
						int ret		= SearchCmdNext(
											sc_line,
											(int)eCmd.eSPEED_UP_END,
											prs
											);
						if (ret >= 0)
						{
							sc_line.PutScliptNo = ret;

							Inq(sc_line);
							return false;
						}

						Debug.LogError("END_CHK_TRAIN_SPEED_U Err");
					}
				}
			}
			return true;
		// Mirror of CHK_SPEED_UP: advances once the train is slower than param2, and times out to
		// SPEED_DOWN_END.
		case (int)eCmd.eCHK_SPEED_DOWN:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[1]);
				if (org != null &&
					SingletonMonoBehaviour<cGameMgr>.Instance.ToKm(org.GetSpeed()) < cmd.cmd_param[2])
				{
					Inq(sc_line);
					return false;
				}
				if (cmd.cmd_param[3] > 0f)
				{
					if (sc_line.WaitTime <= 0f)
					{
						sc_line.WaitTime = cmd.cmd_param[3] / 60f;
					}

					sc_line.WaitTime -= t;
					if (sc_line.WaitTime <= 0f)
					{
						float[] prs = new float[1];
						prs[0]		= cmd.cmd_param[0];

						int ret		= SearchCmdNext(
											sc_line,
											(int)eCmd.eSPEED_DOWN_END,
											prs
											);
						if (ret >= 0)
						{
							sc_line.PutScliptNo = ret;

							Inq(sc_line);
							return false;
						}

						Debug.LogError("END_CHK_TRAIN_SPEED_D Err");
					}
				}
			}
			return true;
		case (int)eCmd.eSPEED_UP_END:
			// End markers reached in normal flow are simply passed.
			Inq(sc_line);
			break;
		case (int)eCmd.eSPEED_DOWN_END:
			Inq(sc_line);
			break;
		case (int)eCmd.eRAIN_DIR:
			
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// The train's direction is set; for train 0 the rain tree also turns, with
					// identity for a positive param1 and 180 degrees about Y otherwise.
					org.SetDir((int)cmd.cmd_param[1]);
				}
			}

			if ((int)cmd.cmd_param[0] == 0)
			{
				if ((int)cmd.cmd_param[1] > 0)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.RainDirTree.localRotation = Quaternion.identity;
				}
				else
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.RainDirTree.localRotation = Quaternion.Euler(0f, 180f, 0f);
				}
			}

			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_ADD:
			{
				// Places train param1 on the rail, bone and position of train param0, then copies
				// its add speed and its add-per, the latter with 0.1.
				TrainOrg org1 = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org1 != null)
				{
					RailPos pos = org1.GetPos();

					SingletonMonoBehaviour<cGameMgr>.Instance.ToRail((int)cmd.cmd_param[1],
																	pos.r.Parent.RailIndex,
																	pos.r.BoneNo,
																	pos.p);

					TrainOrg org2 = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[1]);
					if (org2 != null)
					{
						org2.GetSpeed();

						org2.mBtlTrain.SetAdd(org1.mBtlTrain.GetAdd(), 0f);
						
						org2.mBtlTrain.SetAddPer(org1.mBtlTrain.GetAddPer(), 0.1f);
					}		
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eHIT_ONOFF:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);
				if (org != null)
				{
					org.SetTrainCol(cmd.cmd_param[1] > 0f);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eSELECT_CPU:
			// Hands train param0 to the CPU root and switches it to CPU control; with no CPU root
			// nothing changes.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot != null)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot.mCPUTrain = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot.mCPUTrain != null)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot.mCPUTrain.mBtlTrain.m_Controll = BtlTrain.eControll.eCONT_CPU;
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eCHK_TRAIN:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				// A param1 of MC86 also accepts the K80, AE86 and Deki types. A match goes to
				// label param2; otherwise, and when the train is missing, the jump is to label
				// param3.
				if (org != null &&
					(org.mBtlTrain.OrgInfo.Org == (Define.eOrg)((int)cmd.cmd_param[1]) ||
					(org.mBtlTrain.OrgInfo.Org == Define.eOrg.K80 && ((int)cmd.cmd_param[1]) == (int)Define.eOrg.MC86) ||
					(org.mBtlTrain.OrgInfo.Org == Define.eOrg.AE86 && ((int)cmd.cmd_param[1]) == (int)Define.eOrg.MC86) ||
					(org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki && ((int)cmd.cmd_param[1]) == (int)Define.eOrg.MC86)
					)
				)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[2]).ToString());
					return false;
				}
				else
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());
					return false;
				}
			}
		case (int)eCmd.eU_LINE_END:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				// Jumps to label param1 when the train reports IsOneTrack(), otherwise, and when
				// it is missing, to label param2.
				if (org != null &&
					org.IsOneTrack())
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[1]).ToString());
					return false;
				}
				else
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[2]).ToString());
					return false;
				}
			}
		case (int)eCmd.eCPU_UTURUN:
			{
				TrainOrg org1 = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org1 != null)
				{
					// The sign of param1 picks the CPU flags: positive sets 4u only, negative sets
					// 2u only, and zero clears both.
					if (cmd.cmd_param[1] > 0f)
					{
						org1.mBtlTrain.SetCPUFlg(2u, false);
						org1.mBtlTrain.SetCPUFlg(4u, true);
					}
					else if (cmd.cmd_param[1] < 0f)
					{
						org1.mBtlTrain.SetCPUFlg(2u, true);
						org1.mBtlTrain.SetCPUFlg(4u, false);
					}
					else
					{
						org1.mBtlTrain.SetCPUFlg(2u, false);
						org1.mBtlTrain.SetCPUFlg(4u, false);
					}
				}

				Inq(sc_line);
			}
			break;
		case (int)eCmd.eWAIT_UTURN:
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_TEX:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.ChangeForTex((int)cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eKAISO_MODE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.KaisoToDuel();
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTAKMIS_CREATE:
			CreateTakmis();
			Inq(sc_line);
			break;
		case (int)eCmd.eTAKMIS_POS:
			SetTakmisPos((cInter.eInter)((int)cmd.cmd_param[4]),
						cmd.cmd_param[0],
						cmd.cmd_param[1],
						cmd.cmd_param[2],
						cmd.cmd_param[3]
						);
			Inq(sc_line);
			break;
		case (int)eCmd.eTAKMIS_ALPHA:
			SetTakmisAlpha(cmd.cmd_param[0], cmd.cmd_param[1],
							(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_FRONT_DOOR:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.FrontDoor((((int)cmd.cmd_param[1]) > 0), cmd.cmd_param[2], (cInter.eInter)((int)cmd.cmd_param[3]));
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eENEMY_EVASION:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.mBtlTrain.SetCPUFlg(1u, cmd.cmd_param[1] > 0f);
				}
			}
			Inq(sc_line);
			break;
		// param0 is the train, where a negative value means any of trains 0, 1 and 2, and param1
		// is the rail. A timeout of param2 frames continues after the END_WAIT_RAIL with the same
		// param0; unlike the speed checks, it advances even when no marker is found.
		case (int)eCmd.eWAIT_RAIL:
			if (WaitRail((int)cmd.cmd_param[0], (int)cmd.cmd_param[1], -1))
			{
				Inq(sc_line);
				return false;
			}

			if (cmd.cmd_param[2] > 0f)
			{
				if (sc_line.WaitTime <= 0f)
				{
					sc_line.WaitTime = cmd.cmd_param[2] / 60f;
				}

				sc_line.WaitTime -= t;
				if (sc_line.WaitTime <= 0f)
				{
					float[] prs = new float[1];
					prs[0]		= cmd.cmd_param[0];

					int ret		= SearchCmdNext(
										sc_line,
										(int)eCmd.eEND_WAIT_RAIL,
										prs
										);
					if (ret >= 0)
					{
						sc_line.PutScliptNo = ret;
					}

					Inq(sc_line);
					return false;
				}
			}
			return true;
		// Advances when train param0's front rail equals any of params 1 to 4, otherwise waits.
		// The timed jump to END_WAIT_RAIL from param5 is reached only when GetTrainOrg returns
		// null.
		case (int)eCmd.eWAIT_RAIL_MULTI:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					rail = org.GetTopTrainBody().GetTopRail();
					if (rail == (int)cmd.cmd_param[1] ||
						rail == (int)cmd.cmd_param[2] ||
						rail == (int)cmd.cmd_param[3] ||
						rail == (int)cmd.cmd_param[4])
					{
						Inq(sc_line);
						return false;
					}

					return true;
				}

				if (cmd.cmd_param[5] > 0f)
				{
					if (sc_line.WaitTime <= 0f)
					{
						sc_line.WaitTime = cmd.cmd_param[5] / 60f;
					}

					sc_line.WaitTime -= t;
					if (sc_line.WaitTime <= 0f)
					{
						float[] prs = new float[1];
						prs[0]		= cmd.cmd_param[0];

						int ret		= SearchCmdNext(
											sc_line,
											(int)eCmd.eEND_WAIT_RAIL,
											prs
											);
						if (ret >= 0)
						{
							sc_line.PutScliptNo = ret;
						}

						Inq(sc_line);
						return false;
					}
				}
			}
			return true;
		case (int)eCmd.eRANDOM_GOTO:
			{
				// Collects up to four positive labels and picks one uniformly: params 10, 0, 30, 0
				// give labels 10 and 30 at 50% each. With none positive the command just advances.
				List<int> labels = new List<int>();

				for (int cnt = 0; cnt < 4; cnt++)
				{
					if (cmd.cmd_param[cnt] > 0f)
					{
						labels.Add((int)cmd.cmd_param[cnt]);
					}
				}

				if (labels.Count <= 0)
				{
					Inq(sc_line);
					return false;
				}

				int index = UnityEngine.Random.Range(0, labels.Count);

				GotoLabel(sc_line, labels[index].ToString());
				return false;
			}
		// Checks six rail and label pairs, params 1 to 12, in order and jumps on the first match.
		// param13 is the timeout, after which the line continues past the END_WAIT_RAIL with the
		// same param0.
		case (int)eCmd.eCHK_RAIL_GOTO:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					rail = org.GetTopTrainBody().GetTopRail();
					if (rail == (int)cmd.cmd_param[1])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[2]).ToString());
						return false;
					}
					if (rail == (int)cmd.cmd_param[3])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[4]).ToString());
						return false;
					}
					if (rail == (int)cmd.cmd_param[5])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[6]).ToString());
						return false;
					}
					if (rail == (int)cmd.cmd_param[7])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[8]).ToString());
						return false;
					}
					if (rail == (int)cmd.cmd_param[9])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[10]).ToString());
						return false;
					}
					if (rail == (int)cmd.cmd_param[11])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[12]).ToString());
						return false;
					}
				}

				if (cmd.cmd_param[13] > 0f)
				{
					if (sc_line.WaitTime <= 0f)
					{
						sc_line.WaitTime = cmd.cmd_param[13] / 60f;
					}

					sc_line.WaitTime -= t;
					if (sc_line.WaitTime <= 0f)
					{
						float[] prs = new float[1];
						prs[0]		= cmd.cmd_param[0];

						int ret		= SearchCmdNext(
											sc_line,
											(int)eCmd.eEND_WAIT_RAIL,
											prs
											);
						if (ret >= 0)
						{
							sc_line.PutScliptNo = ret;
						}

						Inq(sc_line);
						return false;
					}
				}
			}
			return true;
		case (int)eCmd.eWAIT_RAIL_BONE:
			// Like WAIT_RAIL, but the front rail line's BoneNo must also equal param2; the timeout
			// is param3.
			if (WaitRail((int)cmd.cmd_param[0], (int)cmd.cmd_param[1], (int)cmd.cmd_param[2]))
			{
				Inq(sc_line);
				return false;
			}

			if (cmd.cmd_param[3] > 0f)
			{
				if (sc_line.WaitTime <= 0f)
				{
					sc_line.WaitTime = cmd.cmd_param[3] / 60f;
				}

				sc_line.WaitTime -= t;
				if (sc_line.WaitTime <= 0f)
				{
					float[] prs = new float[1];
					prs[0]		= cmd.cmd_param[0];

					int ret		= SearchCmdNext(
										sc_line,
										(int)eCmd.eEND_WAIT_RAIL,
										prs
										);
					if (ret >= 0)
					{
						sc_line.PutScliptNo = ret;
					}

					Inq(sc_line);
					return false;
				}
			}
			return true;
		case (int)eCmd.eEND_WAIT_RAIL:
			Inq(sc_line);
			break;
		case (int)eCmd.eCREATE_AURA:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.CreateTrainAura();
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eSET_AURA:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetTrainAura(cmd.cmd_param[1], cmd.cmd_param[2]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_JUMP:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetTrainJump(0, cmd.cmd_param[1], cmd.cmd_param[2]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_LV_JUMP:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetTrainLvJumpPer(cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_UPDOWN:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// The up-down value goes to every body of the train.
					for (int cnt = 0; cnt < org.BodyList.Length; cnt++)
					{
						org.BodyList[cnt].Set_UpDown(cmd.cmd_param[1], false);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eWHEEL_FIRE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// Wheel fire is set on both sides of every body.
					for (int cnt = 0; cnt < org.BodyList.Length; cnt++)
					{
						org.BodyList[cnt].SetWheelFire_L(cmd.cmd_param[1]);
						org.BodyList[cnt].SetWheelFire_R(cmd.cmd_param[1]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eKATARIN:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetKatarin(cmd.cmd_param[1], cmd.cmd_param[2] / 60f, (cInter.eInter)((int)cmd.cmd_param[3]));
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eCHK_LEFT_RAIL:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// Passes 0 as the value; CHANGE_TRACK makes the same calls with 1.
					org.ChkLeft_Rail(0, 0f, true, -1);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eCHK_RIGHT_RAIL:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.ChkRight_Rail(0, 0f, true, -1);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eCHANGE_TRACK:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// A positive param1 goes right and a negative one left; 0 does nothing.
					if ((int)cmd.cmd_param[1] > 0)
					{
						org.ChkRight_Rail(0, 1f, true, -1);
					}
					else if ((int)cmd.cmd_param[1] < 0)
					{
						org.ChkLeft_Rail(0, 1f, true, -1);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eRESERVE:
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_UPDATE:
			// param0 = 0 turns train updates on, and any other value turns them off.
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUpdate = cmd.cmd_param[0] == 0f;
			Inq(sc_line);
			break;
		case (int)eCmd.eGAME_FLG:
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMgrFlg(8u, (cmd.cmd_param[0] > 0f));
			Inq(sc_line);
			break;
		case (int)eCmd.eCAM_OUT:
			// Positive: sets bit 8, moves rain volume to 0.75 over 0.5 s and switches to the
			// outside camera. Otherwise it clears bits 8 and 8192, moves rain back to 1 and
			// switches to the inside camera.
			if (cmd.cmd_param[0] > 0f)
			{
				SetFlg(8ul, true);
				SingletonMonoBehaviour<cGameMgr>.Instance.RainVol.Set(cInter.eInter.eFlat, 0.75f, 0.5f);
				OutCam();
			}
			else
			{
				SetFlg(8ul | 8192ul, false);
				SingletonMonoBehaviour<cGameMgr>.Instance.RainVol.Set(cInter.eInter.eFlat, 1f, 0.5f);
				InCam();
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eSET_CAM:
			// The three fixed-camera commands share this opening: outside camera with rain at
			// 0.75, script camera in charge (ScCamTrain -1) and bit 8 replaced by bit 8192.
			SingletonMonoBehaviour<cGameMgr>.Instance.RainVol.Set(cInter.eInter.eFlat, 0.75f, 0.5f);
			OutCam();

			ScCamTrain		= -1;

			SetFlg(8ul, false);
			SetFlg(8192ul, true);

			mScriptCam.SetCam((int)cmd.cmd_param[0], (int)cmd.cmd_param[1]);
			Inq(sc_line);
			break;
		case (int)eCmd.eSET_CAM_EX:
			SingletonMonoBehaviour<cGameMgr>.Instance.RainVol.Set(cInter.eInter.eFlat, 0.75f, 0.5f);
			OutCam();

			ScCamTrain		= -1;

			SetFlg(8ul, false);
			SetFlg(8192ul, true);

			// params 0 and 5 go as ints, 1 and 6 as floats, 2 to 4 and 7 to 9 as two vectors,
			// followed by the fixed values 0.5 and 0.
			mScriptCam.SetCam((int)cmd.cmd_param[0],
							(int)cmd.cmd_param[5],
							cmd.cmd_param[1],
							cmd.cmd_param[6],
							new Vector3(cmd.cmd_param[2], cmd.cmd_param[3], cmd.cmd_param[4]),
							new Vector3(cmd.cmd_param[7], cmd.cmd_param[8], cmd.cmd_param[9]),
							0.5f, 0f);
			Inq(sc_line);
			break;
		case (int)eCmd.eKOTEI_CAM:
			SingletonMonoBehaviour<cGameMgr>.Instance.RainVol.Set(cInter.eInter.eFlat, 0.75f, 0.5f);
			OutCam();

			ScCamTrain		= -1;

			SetFlg(8ul, false);
			SetFlg(8192ul, true);

			mScriptCam.SetKoteiCam();
			Inq(sc_line);
			break;
		case (int)eCmd.eKOTEI_BLEND:
			// Blend value param0, time param1 / 60, curve param2.
			mScriptCam.SetKoteiBlend(cmd.cmd_param[0], cmd.cmd_param[1] / 60f, (cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eCAM_PER:
			// Value param0, curve param1, time param2 / 60; CAM_TARGET_PER uses the same layout.
			mScriptCam.SetCamPer((cInter.eInter)((int)cmd.cmd_param[1]), cmd.cmd_param[0], cmd.cmd_param[2] / 60f);
			Inq(sc_line);
			break;
		case (int)eCmd.eCAM_TARGET_PER:
			mScriptCam.SetCamTargetPer((cInter.eInter)((int)cmd.cmd_param[1]), cmd.cmd_param[0], cmd.cmd_param[2] / 60f);
			Inq(sc_line);
			break;
		case (int)eCmd.eTARGET_TRACK:
			mScriptCam.SetTargetTrack((int)cmd.cmd_param[0], (int)cmd.cmd_param[1], (int)cmd.cmd_param[2]);
			Inq(sc_line);
			break;
		case (int)eCmd.eCHANGE_CAM:
			mScriptCam.ChangeCam((int)cmd.cmd_param[0], (int)cmd.cmd_param[1]);
			Inq(sc_line);
			break;
		case (int)eCmd.eCHANGE_CAM_BODY:
			mScriptCam.ChangeCamBody((int)cmd.cmd_param[0], (int)cmd.cmd_param[1]);
			Inq(sc_line);
			break;
		case (int)eCmd.eBLIND_ATK:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// Applied per train; for train 0 the scene lighting also dims or recovers over
					// param2.
					org.BlindAtk(cmd.cmd_param[1] > 0f, cmd.cmd_param[2]);
				}

				if ((int)cmd.cmd_param[0] == 0)
				{
					if (cmd.cmd_param[1] > 0f)
					{
						StartBlindAtk(cmd.cmd_param[2]);
					}
					else
					{
						EndBlindAtk(cmd.cmd_param[2]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eATK_IN_LIGHT:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.ShowInLight(cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eATK_LIGHT:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.ShowLight(cmd.cmd_param[1]);
				}

				// The scene lighting recovers whatever train param0 is, even when it is missing.
				EndBlindAtk(cmd.cmd_param[1]);
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eATK_LIGHT_OUT:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.HideLight(cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_LIGHT:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// param1 0 turns both lights off, 1 shows only the inside light, 2 shows both;
					// other values change nothing. param2 is the time.
					if ((int)cmd.cmd_param[1] == 0)
					{
						org.HideLight(cmd.cmd_param[2]);
						org.HideInLight(cmd.cmd_param[2]);
					}
					else if ((int)cmd.cmd_param[1] == 1)
					{
						org.HideLight(cmd.cmd_param[2]);
						org.ShowInLight(cmd.cmd_param[2]);
					}
					else if ((int)cmd.cmd_param[1] == 2)
					{
						org.ShowLight(cmd.cmd_param[2]);
						org.ShowInLight(cmd.cmd_param[2]);
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eHIT_OPEN:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				// Shows the first body's D37 decal when it has one.
				if (org != null &&
					org.BodyList[0].mTrainBodyData.D37_Decal != null)
				{
					org.BodyList[0].mTrainBodyData.D37_Decal.SetActive(true);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eHIT_OPEN39:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				// Shows the D39 decal and, when a D39 smoke point exists, bursts the hit particle
				// there with ChkFireStop 0.1.
				if (org != null &&
					org.BodyList[0].mTrainBodyData.D39_Decal != null)
				{
					org.BodyList[0].mTrainBodyData.D39_Decal.SetActive(true);

					if (org.BodyList[0].mTrainBodyData.D39_Smoke != null)
					{
						org.BodyList[0].mTrainBodyData.BodyHitParticle.transform.position = org.BodyList[0].mTrainBodyData.D39_Smoke.transform.position;
						org.BodyList[0].mTrainBodyData.BodyHitParticle.Play();
						org.BodyList[0].ChkFireStop = 0.1f;
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eHIT_FIRE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// param1 > 0 sets IsD39Fire, enables the fire light, moves the fire particle
					// to FireTree and plays it. Otherwise it turns them off and bursts smoke at
					// D39_Smoke; HIT_FIRE37 differs only in using D37_Smoke.
					if ((int)cmd.cmd_param[1] > 0)
					{
						org.BodyList[0].mTrainBodyData.IsD39Fire = true;
						if (org.BodyList[0].mTrainBodyData.FireLight != null)
						{
							org.BodyList[0].mTrainBodyData.FireLight.enabled = true;
						}

						if (org.BodyList[0].mTrainBodyData.FireTree != null)
						{
							SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(org.BodyList[0].mTrainBodyData.FireTree,org.BodyList[0].mTrainBodyData.BodyFireParticle.transform);
						}

						org.BodyList[0].mTrainBodyData.PlayFireParticle();
					}
					else
					{
						org.BodyList[0].mTrainBodyData.IsD39Fire = false;
						if (org.BodyList[0].mTrainBodyData.FireLight != null)
						{
							org.BodyList[0].mTrainBodyData.FireLight.enabled = false;
						}

						org.BodyList[0].mTrainBodyData.StopFireParticle();

						if (org.BodyList[0].mTrainBodyData.D39_Smoke != null)
						{
							org.BodyList[0].mTrainBodyData.BodyHitParticle.transform.position = org.BodyList[0].mTrainBodyData.D39_Smoke.transform.position;
							org.BodyList[0].mTrainBodyData.BodyHitParticle.Play();
							org.BodyList[0].ChkFireStop = 0.1f;
						}
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eHIT_FIRE37:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if ((int)cmd.cmd_param[1] > 0)
					{
						org.BodyList[0].mTrainBodyData.IsD39Fire = true;
						if (org.BodyList[0].mTrainBodyData.FireLight != null)
						{
							org.BodyList[0].mTrainBodyData.FireLight.enabled = true;
						}

						if (org.BodyList[0].mTrainBodyData.FireTree != null)
						{
							SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(org.BodyList[0].mTrainBodyData.FireTree, org.BodyList[0].mTrainBodyData.BodyFireParticle.transform);
						}

						org.BodyList[0].mTrainBodyData.PlayFireParticle();
					}
					else
					{
						org.BodyList[0].mTrainBodyData.IsD39Fire = false;
						if (org.BodyList[0].mTrainBodyData.FireLight != null)
						{
							org.BodyList[0].mTrainBodyData.FireLight.enabled = false;
						}

						org.BodyList[0].mTrainBodyData.StopFireParticle();

						if (org.BodyList[0].mTrainBodyData.D37_Smoke != null)
						{
							org.BodyList[0].mTrainBodyData.BodyHitParticle.transform.position = org.BodyList[0].mTrainBodyData.D37_Smoke.transform.position;
							org.BodyList[0].mTrainBodyData.BodyHitParticle.Play();
							org.BodyList[0].ChkFireStop = 0.1f;
						}
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTOKYO_02:

			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.To920();
				}

			}

			Inq(sc_line);
			break;
		case (int)eCmd.eSCRIPT_SOUND:
			// param0 picks the train the source follows, and param1 indexes the script's SEList
			// for a one-shot clip.
			AudioTrainNo = (int)cmd.cmd_param[0];
			mScriptAudio.PlayOneShot(sc_line.sc.SEList[(int)cmd.cmd_param[1]]);
			Inq(sc_line);
			break;
		case (int)eCmd.eSCRIPT_SOUND_STOP:
			AudioTrainNo = -1;
			mScriptAudio.Stop();
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_SND_STOP:
			SingletonMonoBehaviour<cGameMgr>.Instance.StopTrainSound = cmd.cmd_param[0] > 0f;
			Inq(sc_line);
			break;
		case (int)eCmd.eSMOKE_UP39:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// Each smoke plays only while its decal is active in the hierarchy.
					if (org.BodyList[0].mTrainBodyData.D39_Decal != null &&
						org.BodyList[0].mTrainBodyData.D39_Decal.activeInHierarchy)
					{
						org.BodyList[0].mTrainBodyData.D39_Smoke.Play();
					}

					if (org.BodyList[0].mTrainBodyData.D37_Decal != null &&
						org.BodyList[0].mTrainBodyData.D37_Decal.activeInHierarchy)
					{
						org.BodyList[0].mTrainBodyData.D37_Smoke.Play();
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eBTL_ADD:
			SingletonMonoBehaviour<cGameMgr>.Instance.AddBtlPoint((int)cmd.cmd_param[0], (int)cmd.cmd_param[1]);
			Inq(sc_line);
			break;
		case (int)eCmd.eCHK_POINT:
		case (int)eCmd.eCHK_TRACK:
			// Advances when ChkBtlPoint(param0, param1) holds. Otherwise NextChkPoint moves to the
			// next END_CHK_ENEMY, CHK_TRACK or END_CHK_POINT with the same param0, and false runs
			// that command now, so a chain of CHK_TRACKs sharing an id is tried in order. With
			// none ahead the line waits.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.ChkBtlPoint((int)cmd.cmd_param[0],
																		(int)cmd.cmd_param[1]))
			{
				Inq(sc_line);
				return false;
			}

			if (NextChkPoint(cmd, sc_line))
			{
				return false;
			}

			return true;
		case (int)eCmd.eEND_CHK_POINT:
			Inq(sc_line);
			break;
		// Watches train param0 for param2 / 60 s. Mode param1 3 passes on a non-zero GetHuriko, 4
		// on a track change, drift or one-track drift, 8 on a right one-wheel drift, and 9 when
		// neither jump flag is set. A pass jumps to label param3; the timeout, or a missing train,
		// jumps to param4.
		case (int)eCmd.eCHK_ENEMY:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					if (sc_line.WaitTime <= 0f)
					{
						sc_line.WaitTime = cmd.cmd_param[2] / 60f;
					}

					if ((int)cmd.cmd_param[1] == 3 &&
						org.GetTopTrainBody().GetHuriko() != 0)
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());
						return false;
					}

					if ((int)cmd.cmd_param[1] == 4 &&
						org.GetTopTrainBody().ChkBtlFlg(
									TrainBody.eTrailBtlFlg.eTBF_CNG_F_TRACK,
									TrainBody.eTrailBtlFlg.eTBF_CNG_B_TRACK,
									TrainBody.eTrailBtlFlg.eTBF_DRIFT))
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());
						return false;
					}
					if ((int)cmd.cmd_param[1] == 4 &&
						org.GetTopTrainBody().ChkBtlFlg(
									TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_L,
									TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R))
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());
						return false;
					}
					if ((int)cmd.cmd_param[1] == 8 &&
						org.GetTopTrainBody().ChkBtlFlg(
									TrainBody.eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());
						return false;
					}
					if ((int)cmd.cmd_param[1] == 9)
					{
						if (org.GetTopTrainBody().ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_JMP_F_TRACK) == false &&
							org.GetTopTrainBody().ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_JMP_B_TRACK) == false)
						{
							GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());
							return false;
						}
					}

					sc_line.WaitTime -= t;
					if (sc_line.WaitTime <= 0f)
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[4]).ToString());
						return false;
					}
				}
				else
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[4]).ToString());
					return false;
				}
			}
			return true;
		case (int)eCmd.eJOYSTICK_MUKI:

			// param0 < 0 waits for left input on pad 0 (digital or either stick) or the keyboard;
			// otherwise param1 > 0 waits for right. Either one jumps to label param2.
			if (cmd.cmd_param[0] < 0f)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Digital.x < 0f ||
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Left.x < 0f ||
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Right.x < 0f ||
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.KeyBordX < 0)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[2]).ToString());

					return false;
				}
			}
			else if (cmd.cmd_param[1] > 0f)
			{
				if (SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Digital.x > 0f ||
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Left.x > 0f ||
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Right.x > 0f ||
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.KeyBordX > 0)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[2]).ToString());

					return false;
				}
			}

			// param1 is also the timeout in 60ths, which jumps to label param3, so with param1 <=
			// 0 there is no timeout.
			if (cmd.cmd_param[1] > 0f)
			{
				if (sc_line.WaitTime <= 0f)
				{
					sc_line.WaitTime = cmd.cmd_param[1] / 60f;
				}

				sc_line.WaitTime -= t;
				if (sc_line.WaitTime <= 0f)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());

					return false;
				}
			}

			return true;
		case (int)eCmd.eTRAIN_PATTERN:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.CreateTQ5000Prefab();
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_PATTERN_FLAG:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.SetFlagmentEffect();
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_PATTERN_CHK:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeTQ5000FlagPos(cmd.cmd_param[0],
							cmd.cmd_param[1] / 60f,
							(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eCREATE_EFFECT_CAM:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.CreateEffectCamera();
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_CHG_EFFECT:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.ChangeEffectAll();
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_CHG_NORMAL:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.ChangeNormal();
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_CHG_EFFECT2:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.ChangeEffect((int)cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_POS_UPDATE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					org.IsPosUpdate = cmd.cmd_param[1] > 0f;
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eCAM_FOG_DENSITY:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectFogDensity(cmd.cmd_param[0],
				cmd.cmd_param[1],
				(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eCAM_FOG_COLOR:
			// RGB from 0 to 255: 255, 128, 0 becomes 1, about 0.5, and 0.
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mMainCamera.EffectFogColor = new Color
															(cmd.cmd_param[0] / 255f, cmd.cmd_param[1] / 255f, cmd.cmd_param[2] / 255f);
			Inq(sc_line);
			break;
		case (int)eCmd.eEFFECT_CAM_ALPHA:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectCamAlpha(cmd.cmd_param[0],
				cmd.cmd_param[1],
				(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eEFFECT_CAM_USE:
			if (cmd.cmd_param[0] > 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.UseEffectCamera();
			}
			else
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.EndEffectCamera();
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eEFFECT_CAM_USE_RGB:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.UseEffectCameraRGB((cmd.cmd_param[0] > 0));
			Inq(sc_line);
			break;
		case (int)eCmd.eEFFECT_CAM_USE_RGB_SCALE:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectCamRGBScale(cmd.cmd_param[0],
				cmd.cmd_param[1],
				(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eEFFECT_CAM_USE_NOISE:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectCamNoise(cmd.cmd_param[0],
				cmd.cmd_param[1],
				(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eEFFECT_CAM_USE_GRITCH:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectGritch(cmd.cmd_param[0],
				cmd.cmd_param[1],
				(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eEFFECT_CAM_USE_BLOCK_NOISE:
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectCamBlockNoise(cmd.cmd_param[0],
				cmd.cmd_param[1],
				(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);
			break;
		case (int)eCmd.eBLIND_FOG_DENSITY:
			SingletonMonoBehaviour<cGameMgr>.Instance.ChangeBlindFogDensity(cmd.cmd_param[0], cmd.cmd_param[1]);
			Inq(sc_line);
			break;
		case (int)eCmd.eRAIL_NEXT:
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr != null)
			{
				Rail next_rail = SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.GetRail((int)cmd.cmd_param[0]);

				if (next_rail != null)
				{
					next_rail.NextSort((int)cmd.cmd_param[1]);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_CAM:
			// Switches to train param0's own camera, which UpdateCam follows from now on. An index
			// past mTrainOrg logs and ends the line.
			SingletonMonoBehaviour<cGameMgr>.Instance.RainVol.Set(cInter.eInter.eFlat, 1f, 0.5f);
			

			InCam();

			SetFlg(8ul, false);
			SetFlg(8192ul, true);

			ScCamTrain		= (int)cmd.cmd_param[0];
			
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg == null ||
				SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length <= ScCamTrain)
			{
				Debug.Log("TrainErr!!");
				
				sc_line.End();
				
				return true;
			}

			// param1 0 selects camera mode 0 and 1 selects mode 3; other values keep the current
			// mode.
			if ((int)cmd.cmd_param[1] == 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg[ScCamTrain].CamModeChange(0);
			}
			else if ((int)cmd.cmd_param[1] == 1)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg[ScCamTrain].CamModeChange(3);
			}
			
			Inq(sc_line);
			break;
		case (int)eCmd.eCAM_LENGTH:
			// param3 is cast to int before dividing, so a fraction of a frame is dropped.
			mScriptCam.ChangeLength((int)cmd.cmd_param[0],
							(cInter.eInter)((int)cmd.cmd_param[2]), (int)cmd.cmd_param[1],
							(int)cmd.cmd_param[3] / 60f);
			Inq(sc_line);
			break;
		case (int)eCmd.eOFFSET:
			mScriptCam.SetOffset((int)cmd.cmd_param[0],
									(cInter.eInter)((int)cmd.cmd_param[4]), new Vector3(
												cmd.cmd_param[1],
												cmd.cmd_param[2],
												cmd.cmd_param[3]),
												cmd.cmd_param[5] / 60f);
			Inq(sc_line);
			break;
		case (int)eCmd.eTARGET_OFFSET:

			mScriptCam.SetTargetOffset((int)cmd.cmd_param[0],
									(cInter.eInter)((int)cmd.cmd_param[4]), new Vector3(
												cmd.cmd_param[1],
												cmd.cmd_param[2],
												cmd.cmd_param[3]),
												cmd.cmd_param[5] / 60f);
			Inq(sc_line);
			break;

		case (int)eCmd.eSET_CAM_RAIL:
			// Attaches anchor slot param2 to the line at rail param0, bone param1, and records
			// that rail in BuffPosRail for SET_CAM_POS. A missing manager or line only logs, and
			// the command advances either way.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr != null)
			{
				RailLine bn = SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.GetRailLine((int)cmd.cmd_param[0],
					(int)cmd.cmd_param[1]);

				if (bn != null)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(bn.transform, RailBuffPos[(int)cmd.cmd_param[2]]);
					BuffPosRail[(int)cmd.cmd_param[2]] = bn.Parent;
				}
				else
				{
					Debug.LogError("RailLine None!!");
				}
			}
			else
			{
				Debug.LogError("RailMgr Null!!");
			}

			Inq(sc_line);
			break;
		case (int)eCmd.eSET_CAM_POS:
			{
				// Tweens the fixed camera to the offset in params 1 to 3 from anchor slot param0
				// over param4 / 60 s, with curve param5.
				mScriptCam.SetKoteiCamPos((cInter.eInter)((int)cmd.cmd_param[5]),
					new Vector3(cmd.cmd_param[1],
				cmd.cmd_param[2],
				cmd.cmd_param[3]),
				cmd.cmd_param[4] / 60f, RailBuffPos[(int)cmd.cmd_param[0]]);

				// The block change uses train 1's Dir when train 0 has flag 16384ul and train 1
				// exists, otherwise train 0's; Dir stays 1 when no train exists.
				int	org = 1;
				TrainOrg train = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0);

				if (train != null &&
					train.mBtlTrain.ChkFlg(16384ul))
				{
					train = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(1);
				}

				if (train == null)
				{
					train = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(0);
				}

				if (train != null)
				{
					org = train.Dir;
				}

				SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.mRailBlockMgr.ChangeBlock(org,
					BuffPosRail[(int)cmd.cmd_param[0]].BlockNo, -1, 1, 3);
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eRAIL_BLOCK:
			SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.mRailBlockMgr.BlockSet((int)cmd.cmd_param[0],
				((int)cmd.cmd_param[1] > 0) ? true : false);
			Inq(sc_line);
			break;
		case (int)eCmd.eBLOCK_MOVE:
			SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.mRailBlockMgr.MoveBlock((int)cmd.cmd_param[0],
				(cInter.eInter)((int)cmd.cmd_param[1]),
				cmd.cmd_param[2], cmd.cmd_param[3], cmd.cmd_param[4], cmd.cmd_param[5]);
			
			Inq(sc_line);
			break;
		case (int)eCmd.eTRAIN_FLASH_CLEAR:
			SingletonMonoBehaviour<cGameMgr>.Instance.LightCam.InitFlashObjectWaitTime();
			Inq(sc_line);
			break;
		case (int)eCmd.eSET_CAM_POS_T:
			// Target version of SET_CAM_POS, with the same parameter layout but no block change.
			mScriptCam.SetKoteiCamTargetPos((cInter.eInter)((int)cmd.cmd_param[5]),
				new Vector3(cmd.cmd_param[1],
					cmd.cmd_param[2],
					cmd.cmd_param[3]),
				cmd.cmd_param[4] / 60f, RailBuffPos[(int)cmd.cmd_param[0]]);
			Inq(sc_line);
			break;
		case (int)eCmd.eRAIN_SE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null &&
					org.mTrainSound != null)
				{
					// Volume in percent, time in 60ths.
					org.mTrainSound.RainSE(cmd.cmd_param[1] / 100f, cmd.cmd_param[2] / 60f);
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eSCRIPT_RAIN:
			// A negative param0 hands rain back to the scene, which starts or stops it from
			// IsStartRain. Zero forces rain off and a positive value forces it on; both first save
			// IsStartRain into Bk_Scene_Rain.
			if (cmd.cmd_param[0] < 0f)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsScriptRain = false;

				if (SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsStartRain)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StartRain();
				}
				else
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StopRain();
				}
			}
			else if (cmd.cmd_param[0] == 0f)
			{
				Bk_Scene_Rain = SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsStartRain;
				
				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StopRain();
				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsScriptRain = true;
			}
			else
			{
				Bk_Scene_Rain = SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsStartRain;

				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StartRain();
				SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.IsScriptRain = true;
			}

			Inq(sc_line);
			break;
		case (int)eCmd.eRAIN:
			// Manager flag 1u follows param0 > 0. When the IsRain() setting is on, every active
			// ambient object starts or stops its particles to match.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMgrFlg(1u, (cmd.cmd_param[0] > 0));

			if (SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsRain())
			{
				if (cmd.cmd_param[0] > 0)
				{
					for (int cnt = 0; cnt < SingletonMonoBehaviour<cGameMgr>.Instance.mAmbMgr.AmbList.Count; cnt++)
					{
						if (SingletonMonoBehaviour<cGameMgr>.Instance.mAmbMgr.AmbList[cnt].gameObject.activeInHierarchy)
						{
							SingletonMonoBehaviour<cGameMgr>.Instance.mAmbMgr.AmbList[cnt].StartParticle();
						}
					}
				}
				else
				{
					for (int cnt = 0; cnt < SingletonMonoBehaviour<cGameMgr>.Instance.mAmbMgr.AmbList.Count; cnt++)
					{
						if (SingletonMonoBehaviour<cGameMgr>.Instance.mAmbMgr.AmbList[cnt].gameObject.activeInHierarchy)
						{
							SingletonMonoBehaviour<cGameMgr>.Instance.mAmbMgr.AmbList[cnt].StopParticle();
						}
					}
				}
			}
			
			Inq(sc_line);
			break;
		case (int)eCmd.eEVENT_CHECK:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					// Turning block checking on also runs one check right away.
					org.IsBlockCheker = ((int)cmd.cmd_param[1]) > 0;
					
					if (org.IsBlockCheker)
					{
						org.BlockCheck();
					}
				}
			}
			Inq(sc_line);
			break;
		// Params: 0 train, 1 body index, 2 timeout in frames, 3 rail, 4 top, 5 left, 6 right, 7
		// back, and 8 the label for timeout or rail. A hit from BodyHit on another train or body
		// is dropped, and the wait goes on.
		case (int)eCmd.eMSG_BTL_WAIT:
			{
				if (sc_line.WaitTime <= 0f)
				{
					sc_line.WaitTime = cmd.cmd_param[2] / 60f;
				}

				sc_line.WaitTime -= t / SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed();
				if (sc_line.WaitTime <= 0f)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[8]).ToString());
					return false;
				}

				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null)
				{
					rail = org.GetTopTrainBody().GetTopRail();
					if (rail == (int)cmd.cmd_param[3])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[8]).ToString());
						return false;
					}
				}

				if (AmbHitTrainBody == null || AmbHitTrainBodyCol == null)
				{
					return true;
				}

				if (AmbHitTrainBody.mParentOrg.TrainNo != (int)cmd.cmd_param[0])
				{
					InitHitBody();
					return true;
				}

				if (AmbHitTrainBody.m_OrgNo != (int)cmd.cmd_param[1])
				{
					InitHitBody();
					return true;
				}

				// The sides are tested in the order back, right, left, top, each with its own
				// label.
				if (AmbHitTrainBodyCol.ColliderType == TrainBody.eTrainCollider.Back)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[7]).ToString());
					return false;
				}

				if (AmbHitTrainBodyCol.ColliderType == TrainBody.eTrainCollider.Right)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[6]).ToString());
					return false;
				}

				if (AmbHitTrainBodyCol.ColliderType == TrainBody.eTrainCollider.Left)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[5]).ToString());
					return false;
				}

				if (AmbHitTrainBodyCol.ColliderType == TrainBody.eTrainCollider.Top)
				{
					GotoLabel(sc_line, ((int)cmd.cmd_param[4]).ToString());
					return false;
				}
			}
			return true;
		case (int)eCmd.ePLAY_BGM:
			{
				int id						= (int)cmd.cmd_param[0];
				ScriptBGM sc_bgm			= sc_line.sc.GetBGM(id);
				if (sc_bgm != null)
				{
					// BGM ids are ScriptNo * 100 + id, so script 37 with id 2 gives 3702. param1 <
					// 0 is passed as the bool and param2 as the next value.
					SingletonMonoBehaviour<cGameMgr>.Instance.PlayBGM(
						sc_line.sc.ScriptNo * 100 + id,
						sc_bgm.BGMData,
						(cmd.cmd_param[1] < 0f), cmd.cmd_param[2], -1f);
				}

				Inq(sc_line);
				return false;
			}
		case (int)eCmd.eBGM_CHG_VOL:
			{
				int id						= (int)cmd.cmd_param[0];
				SingletonMonoBehaviour<cGameMgr>.Instance.ChangeBGMVol(
											sc_line.sc.ScriptNo * 100 + id,
											cmd.cmd_param[1] / 100f, cmd.cmd_param[2] / 60f);
				Inq(sc_line);
				return false;
			}
		case (int)eCmd.eBGM_STOP:
			{
				int id						= (int)cmd.cmd_param[0];
				SingletonMonoBehaviour<cGameMgr>.Instance.StopBGM(
											sc_line.sc.ScriptNo * 100 + id, 
											cmd.cmd_param[1] / 60f);
				Inq(sc_line);
				return false;
			}
		case (int)eCmd.eOTHER_BGM:
			{
				int param_bgm				= (int)cmd.cmd_param[0];
				// The OTHER_ commands build the BGM id from another script found through
				// SearchScript; a missing script only skips the call.
				ScriptLine sc_line_other	= SearchScript(param_bgm);

				if (sc_line_other != null)
				{
					int id					= (int)cmd.cmd_param[1];
					ScriptBGM sc_bgm		= sc_line_other.sc.GetBGM(id);

					if (sc_bgm != null)
					{
						SingletonMonoBehaviour<cGameMgr>.Instance.PlayBGM(
								sc_line_other.sc.ScriptNo * 100 + id,
								sc_bgm.BGMData,
								(cmd.cmd_param[2] < 0f), cmd.cmd_param[3], -1f);
					}
				}

				Inq(sc_line);
				return false;
			}
		case (int)eCmd.eOTHER_PLAY_BGM:
			{
				int param_bgm				= (int)cmd.cmd_param[0];
				ScriptLine sc_line_other	= SearchScript(param_bgm);

				if (sc_line_other != null)
				{
					int id					= (int)cmd.cmd_param[1];
					ScriptBGM sc_bgm		= sc_line_other.sc.GetBGM(id);

					if (sc_bgm != null)
					{
						SingletonMonoBehaviour<cGameMgr>.Instance.PlayBGM(
							sc_line_other.sc.ScriptNo * 100 + id,
							sc_bgm.BGMData,
							(cmd.cmd_param[2] < 0f), cmd.cmd_param[3], cmd.cmd_param[4]);
					}
				}

				Inq(sc_line);
				return false;
			}
		case (int)eCmd.eOTHER_BGM_VOL:
			{
				int param_bgm				= (int)cmd.cmd_param[0];
				ScriptLine sc_line_other	= SearchScript(param_bgm);

				if (sc_line_other != null)
				{
					int id					= (int)cmd.cmd_param[1];
					SingletonMonoBehaviour<cGameMgr>.Instance.ChangeBGMVol(
						sc_line_other.sc.ScriptNo * 100 + id,
						cmd.cmd_param[2] / 100f, cmd.cmd_param[3] / 60f);
				}

				Inq(sc_line);
				return false;
			}
		case (int)eCmd.eOTHER_STOP_BGM:
			{
				int param_bgm = (int)cmd.cmd_param[0];
				ScriptLine sc_line_other = SearchScript(param_bgm);

				if (sc_line_other != null)
				{
					int id = (int)cmd.cmd_param[1];
					SingletonMonoBehaviour<cGameMgr>.Instance.StopBGM(
						sc_line_other.sc.ScriptNo * 100 + id,
						cmd.cmd_param[2] / 60f);
				}

				Inq(sc_line);
				return false;
			}
		case (int)eCmd.ePLAY_SE:
			// A missing SE list or an index past its end logs and advances.
			if (sc_line.sc.SEList == null ||
				sc_line.sc.SEList.Count <= (int)cmd.cmd_param[0])
			{
				Debug.LogError(sc_line.sc.ScriptNo + " PlayComicSE!!");
				Inq(sc_line);
				return false;
			}

			// First pass: plays the sound. With param3 = 0 the line moves on at once without
			// waiting for it.
			if (sc_line.PlaySEFlg == false)
			{
				sc_line.PlaySEFlg = true;
				ParentMgr.PlaySE(sc_line.sc.ScriptNo, (int)cmd.cmd_param[0], sc_line.sc.SEList[(int)cmd.cmd_param[0]]);
				if ((int)cmd.cmd_param[3] == 0)
				{
					Inq(sc_line);
					return false;
				}
			}
			else
			{
				// With param4 = 0 a press cuts the sound short, and a WAIT right after it is
				// passed too.
				if ((int)cmd.cmd_param[4] == 0)
				{
					if (PushBtn)
					{
						ParentMgr.StopSE(sc_line.sc.ScriptNo, (int)cmd.cmd_param[0]);
						Inq(sc_line);

						if (sc_line.sc.ScriptCmdList[sc_line.PutScliptNo].cmd == (short)eCmd.eWAIT)
						{
							Inq(sc_line);
						}

						InitBtnWait();
						return false;
					}
				}

				// param3 > 0 waits for the sound: the player is fetched once through IsSEPlay and
				// then polled until it stops.
				if ((int)cmd.cmd_param[3] > 0)
				{
					if (sc_line.ChkAudioPlayer == null)
					{
						if (ParentMgr.IsSEPlay(
							sc_line.sc.ScriptNo,
							(int)cmd.cmd_param[0],
							out sc_line.ChkAudioPlayer) == false)
						{
							Inq(sc_line);
							return false;
						}
					}
					else if (sc_line.ChkAudioPlayer.Player.isPlaying == false)
					{
						Inq(sc_line);
						return false;
					}
				}
			}
			return true;
		case (int)eCmd.eSTOP_SE:
			ParentMgr.StopSE(sc_line.sc.ScriptNo, (int)cmd.cmd_param[0]);
			Inq(sc_line);
			break;
		case (int)eCmd.eALLSTOP_SE:
			ParentMgr.StopAllSE();
			Inq(sc_line);
			break;
		case (int)eCmd.eSKIP_POINT:
			// param0 > 0 opens a skip section, and SKIP_END closes it.
			sc_line.IsSkip = (cmd.cmd_param[0] > 0f);
			Inq(sc_line);
			break;

		case (int)eCmd.eSKIP_END:
			sc_line.IsSkip = false;
			Inq(sc_line);
			break;

		case (int)eCmd.eSET_FADE_SPRITE:
			// A negative param0 restores the background sprite; otherwise the sprite is fade_d
			// plus the number, so 3 gives fade_d3.
			if (cmd.cmd_param[0] < 0f)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.ChangeFadeBKSprite();
			}
			else
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.ChangeFadeSprite("fade_d" + ((int)cmd.cmd_param[0]).ToString());
			}
			Inq(sc_line);
			break;

		case (int)eCmd.eFADE:

			// params 1 to 3 are colour components used as given, from 0 to 1. param0 0 fades in
			// and anything else fades out, over param4 / 60 s.
			Color col = new Color(cmd.cmd_param[1], cmd.cmd_param[2], cmd.cmd_param[3], 1.0f );

			if ((int)cmd.cmd_param[0] == 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.FadeIn(
					col,
					cInter.eInter.eFlat,
					cmd.cmd_param[4] / 60f
					);
			}
			else
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.FadeOut(
					col,
					cInter.eInter.eFlat,
					cmd.cmd_param[4] / 60f
					);
			}

			Inq(sc_line);
			break;
		case (int)eCmd.eCHANGE_SCENE:
			// The coroutine fades and leaves for the menu, while the line advances right away.
			StartCoroutine(ChangeScene());
			Inq(sc_line);
			break;

		case (int)eCmd.eWAIT:

			// Holds the line until a press, and drops any pending WAIT_BTN_MARK jump so it does
			// not fire on a later press.
			if (PushBtn)
			{
				sc_line.BtnGotoNo = -1;
				Inq(sc_line);

				InitBtnWait();
				return false;
			}
			
			return true;

		case (int)eCmd.eWAIT_BTN_MARK:
			// Arms a press jump to label param0. It fires from the check at the top of
			// UpDateScript on whichever command is current, and only for labels above 0.
			sc_line.BtnGotoNo = (int)cmd.cmd_param[0];
			Inq(sc_line);
			break;

		// Passes only after InqWait is set, and clears it again.
		case (int)eCmd.eMSG_BTL:
			if (InqWait == true)
			{
				InqWait = false;
				Inq(sc_line);
				return false;
			}

			return true;
						
		case (int)eCmd.eSET_COMIC_POS:
			// The comic commands forward to the ScriptLine, with times in 60ths and curve codes
			// cast to cInter.eInter.
			sc_line.SetEyePos(new Vector3(cmd.cmd_param[0], cmd.cmd_param[1], 0f),
						cmd.cmd_param[2] / 60f,
						(cInter.eInter)((int)cmd.cmd_param[3]));
			Inq(sc_line);
			
			break;

		case (int)eCmd.eSET_COMIC_ZOOM:
			sc_line.SetZoom(	cmd.cmd_param[0],
								cmd.cmd_param[1] / 60f,
								(cInter.eInter)((int)cmd.cmd_param[2]));
			Inq(sc_line);

			break;

		case (int)eCmd.eSET_COMIC:
			sc_line.SetComic(	(int)cmd.cmd_param[0],
								(int)cmd.cmd_param[1]);
			Inq(sc_line);
			
			break;

		case (int)eCmd.eSET_COMIC_POS_KOMA:
			sc_line.SetComicPos((int)cmd.cmd_param[0],
								cmd.cmd_param[1],
								cmd.cmd_param[2],
								cmd.cmd_param[3] / 60f,
								(cInter.eInter)((int)cmd.cmd_param[4]));
			Inq(sc_line);

			break;

		case (int)eCmd.eCOMIC_ALPHA:
			// Both alpha values come from 0 to 255: 0 and 255 become 0 and 1.
			sc_line.SetComicAlpha(	(int)cmd.cmd_param[0],
									cmd.cmd_param[1] / 255f,
									cmd.cmd_param[2] / 255f,
									cmd.cmd_param[3] / 60f,
									(cInter.eInter)((int)cmd.cmd_param[4]));
			Inq(sc_line);

			break;

		case (int)eCmd.eCOMIC_SCALE:
			sc_line.SetComicScale(	(int)cmd.cmd_param[0],
									cmd.cmd_param[1],
									cmd.cmd_param[2],
									cmd.cmd_param[3] / 60f,
									(cInter.eInter)((int)cmd.cmd_param[4]));
			Inq(sc_line);

			break;

		case (int)eCmd.eCOMIC_SHAKE:
			sc_line.SetComicShake(	(int)cmd.cmd_param[0],
									(cmd.cmd_param[1] > 0f)
									);
			Inq(sc_line);
			
			break;

		case (int)eCmd.eKOMA_OFFSET_Z:

			sc_line.KomaOffsetDepth = (int)cmd.cmd_param[0];

			Inq(sc_line);
			
			break;

		case (int)eCmd.eNO_TIME_SCALE:
			sc_line.SetNoTimeScale(	(int)cmd.cmd_param[0],
									(cmd.cmd_param[1] > 0f)
									);
			Inq(sc_line);

			break;
		
		case (int)eCmd.eLIGHT_ON:
			// param2 <= 0 uses SetLight, and a positive value uses SetLightOver.
			if ((int)cmd.cmd_param[2] <= 0)
			{
				sc_line.SetLight((int)cmd.cmd_param[0], (cmd.cmd_param[1] > 0f));
			}
			else
			{
				sc_line.SetLightOver((int)cmd.cmd_param[0], (cmd.cmd_param[1] > 0f));
			}
			Inq(sc_line);

			break;

		case (int)eCmd.eLIGHT_PARTICLE:
			ParentMgr.CreateComicLightParticle();
			Inq(sc_line);

			break;

		case (int)eCmd.eKOMA_PARTICLE:
			sc_line.SetComicParticle((int)cmd.cmd_param[0],
									(cmd.cmd_param[1] > 0f));
			Inq(sc_line);

			break;

		case (int)eCmd.eKAKAPO_PARAM:

			// Length: value param0, curve param2, with param1 passed last. Angle: value param3,
			// curve param5, with param4 passed last.
			ParentMgr.SetKakapo_Len(cmd.cmd_param[0], (cInter.eInter)((int)cmd.cmd_param[2]), cmd.cmd_param[1]);
			ParentMgr.SetKakapo_Angle(cmd.cmd_param[3], (cInter.eInter)((int)cmd.cmd_param[5]), cmd.cmd_param[4]);
			
			Inq(sc_line);

			break;

		case (int)eCmd.eKAKAPO:
			sc_line.SetComicKakapo((int)cmd.cmd_param[0],
									(cmd.cmd_param[1] > 0f));
			Inq(sc_line);
			break;

		case (int)eCmd.eWAIT_COMIC_ANIME:
			
			// Advances once ChkKomaAnime reports true for panel param0.
			if (sc_line.ChkKomaAnime((int)cmd.cmd_param[0]))
			{
				Inq(sc_line);
				
				return false;
			}
			
			return true;

		case (int)eCmd.eCLEAR_COMIC:
			sc_line.HideAllComic();
			Inq(sc_line);
			
			break;

		case (int)eCmd.eIS_STORY_OR_BTL:
			// Story mode goes to label param1, any other mode to param0.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.IsStoryMode())
			{
				GotoLabel(sc_line, ((int)cmd.cmd_param[1]).ToString());
			}
			else
			{
				GotoLabel(sc_line, ((int)cmd.cmd_param[0]).ToString());
			}
			return false;
		
		case (int)eCmd.eIS_BTL_MODE:
			// Logs, then always jumps to label param1.
			Debug.LogError("NoUse!! IS_BTL_MODE");
			GotoLabel(sc_line, ((int)cmd.cmd_param[1]).ToString());
			return false;
		
		case (int)eCmd.eIS_FREERUN_MODE:
			if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFreeRunMode())
			{
				GotoLabel(sc_line, ((int)cmd.cmd_param[0]).ToString());
			}
			else
			{
				GotoLabel(sc_line, ((int)cmd.cmd_param[1]).ToString());
			}
			return false;

		case (int)eCmd.eWAIT_WIN_TRAIN:

			// Continues when WinTrain equals param0; otherwise skips to the next
			// END_WAIT_WIN_TRAIN and continues past it.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.WinTrain == (int)cmd.cmd_param[0])
			{
				Inq(sc_line);
				return false;
			}
			else
			{
				int ret						= SearchCmdNext(sc_line, (int)eCmd.eEND_WAIT_WIN_TRAIN);
				
				if (ret >= 0)
				{
					sc_line.PutScliptNo		= ret;
					
					Inq(sc_line);
					
					return false;
				}
			}

			return false;

		case (int)eCmd.eEND_WAIT_WIN_TRAIN:
			Inq(sc_line);
			break;

		case (int)eCmd.eOPEN_STORY:
			SingletonMonoBehaviour<cGameMgr>.Instance.OpenStory((Define.eStory)((int)cmd.cmd_param[0]), false);
			Inq(sc_line);
			break;

		case (int)eCmd.eCLEAR_STORY:
			SingletonMonoBehaviour<cGameMgr>.Instance.ClearStory((Define.eStory)((int)cmd.cmd_param[0]));
			Inq(sc_line);
			break;

		case (int)eCmd.eUNLOCK:
			SingletonMonoBehaviour<cGameMgr>.Instance.UseTrain((Define.eOrg)((int)cmd.cmd_param[0]), false);
			Inq(sc_line);
			break;

		case (int)eCmd.eGAME_SAVE:

			if (SingletonMonoBehaviour<cGameMgr>.Instance.pLiveSplit() != null)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.pLiveSplit().StopBtl();
			}

			SingletonMonoBehaviour<cGameMgr>.Instance.Save();
			Inq(sc_line);
			break;

		case (int)eCmd.eBG_ALPHA:
			// Shows or hides BG by param0 and snaps its alpha to 1 with no tween.
			BG.transform.gameObject.SetActive(cmd.cmd_param[0] > 0f);

			BGAlpha.Set(1f);
			BG.alpha = BGAlpha.Get();
			Inq(sc_line);
			break;

		case (int)eCmd.eBG_START:
			BG.transform.gameObject.SetActive(true);

			// Tweens the alpha to param0 / 255 over param1 / 60 s with curve param2, so 255 and 30
			// give 1 over 0.5 s.
			BGAlpha.Set((cInter.eInter)((int)cmd.cmd_param[2]),
						cmd.cmd_param[0] / 255f,
						cmd.cmd_param[1] / 60f);

			BG.alpha = BGAlpha.Get();
			Inq(sc_line);
			break;

		case (int)eCmd.eBG_END:
			// Advances once the BG_START tween has stopped.
			if (BGAlpha.IsStop() == true)
			{
				Inq(sc_line);
				return false;
			}

			return true;

		case (int)eCmd.eSTART_SCRIPT:
			StartScript((int)cmd.cmd_param[0]);
			Inq(sc_line);
			break;

		case (int)eCmd.eGOTO_SCRIPT:

			// The number is looked up as a label in this line's own script; a number equal to this
			// script's own number logs and holds the line.
			if (sc_line.sc.ScriptNo == (int)cmd.cmd_param[0])
			{
				Debug.LogError("自身を呼び出し");

				return true;
			}

			GotoLabel(sc_line, ((int)cmd.cmd_param[0]).ToString());

			return false;

		case (int)eCmd.eRETURN_LABEL:
			// Searches backward from the current command, which GotoLabel cannot do, so a script
			// can loop back.
			ReturnLabel(sc_line, cmd.cmd_param[0].ToString());

			return false;

		case (int)eCmd.eWAIT_SCRIPT_END:
			
			// Finds script param0 once and keeps it in EndWaitScript; advances when that line has
			// ended or has not started. A script that cannot be found keeps the line waiting, and
			// SearchScript logs on every pass.
			if (sc_line.EndWaitScript == null)
			{
				sc_line.EndWaitScript = SearchScript((int)cmd.cmd_param[0]);
			}

			if ((sc_line.EndWaitScript != null &&
				sc_line.EndWaitScript.IsEnd) ||
				(sc_line.EndWaitScript != null &&
				sc_line.EndWaitScript.IsStart == false))
			{
				Inq(sc_line);
				
				return false;
			}
			
			return true;

		case (int)eCmd.eSTOP_SCRIPT:
			EndScript((int)cmd.cmd_param[0]);
			Inq(sc_line);
			break;

		case (int)eCmd.eTIME_LINE:
			// Marks the start for IS_TIME_LINE, in real time.
			StartTimeLine(sc_line);
			Inq(sc_line);
			break;

		case (int)eCmd.eIS_TIME_LINE:
			// Compares elapsed 60ths of a second; see GetTimeLine.
			if (GetTimeLine(sc_line) >= cmd.cmd_param[0])
			{
				Inq(sc_line);
				return false;
			}
			return true;

		case (int)eCmd.eBG_COLOR:
			Color color = new Color(cmd.cmd_param[0] / 255f, cmd.cmd_param[1] / 255f, cmd.cmd_param[2] / 255f);

			BG.color = color;

			Inq(sc_line);
			break;

		case (int)eCmd.eREC_FVT:

			// The first pass stores FVT param0, plays it with param1 as the previous FVT, and
			// waits.
			if (sc_line.Play_FVT < 0)
			{
				sc_line.Play_FVT = (int)cmd.cmd_param[0];
				
				PlayFVT(sc_line.Play_FVT, (int)cmd.cmd_param[1]);
				
				return true;
			}

			// Once FVTMgr reports it stopped, the first such pass adds a BGM record check of 2 and
			// sets 0.5 s. When that has run out, with steps divided by GameSpeed as in FRAME_WAIT,
			// StopFVT(…, true) runs and the line advances.
			if (IsStopFVT(sc_line.Play_FVT))
			{
				if (sc_line.WaitTime <= 0f)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.AddStageBGMRecChk(2f);
					sc_line.WaitTime = 0.5f;
					
					return true;
				}

				sc_line.WaitTime -= t / SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed();
				if (sc_line.WaitTime <= 0f)
				{
					StopFVT(sc_line.Play_FVT, true);
					
					Inq(sc_line);
					
					return false;
				}
			}
			return true;

		case (int)eCmd.eFVT_START:
			PlayFVT((int)cmd.cmd_param[0]);
			Inq(sc_line);

			break;

		case (int)eCmd.eWAIT_FVT:
			
			if (IsStopFVT((int)cmd.cmd_param[0]))
			{
				Inq(sc_line);
				
				return false;
			}

			return true;

		case (int)eCmd.eFVT_STOP:

			// Stops with false; FVT_STOP2 stops the same FVT with true.
			StopFVT((int)cmd.cmd_param[0], false);

			Inq(sc_line);

			break;

		case (int)eCmd.eFVT_STOP2:

			StopFVT((int)cmd.cmd_param[0], true);

			Inq(sc_line);

			break;

		case (int)eCmd.eFVT_NOTIME:

			SingletonMonoBehaviour<cGameMgr>.Instance.FVTMgr.SetNoTimeScale((int)cmd.cmd_param[0]);

			Inq(sc_line);

			break;

		case (int)eCmd.eMSG_OFF:

			SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.Hide();

			Inq(sc_line);

			break;

		case (int)eCmd.eSCREEN_SHOT:
			Debug.LogError("未使用コマンド");

			Inq(sc_line);

			break;
		case (int)eCmd.eENGINE_START:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);
				if (org != null)
				{
					org.EngineStart();
				}
				Inq(sc_line);
			}
			break;
		case (int)eCmd.eENGINE_STOP:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);
				if (org != null)
				{
					org.EngineStop();
				}
				Inq(sc_line);
			}
			break;

		case (int)eCmd.eTARBINE_STORY:

			// Starts engines for train indexes 0 and 1 in turn. A JR2000 train gets EngineStart
			// and a 2 s pause, and any other type a zero pause that runs out on the same pass.
			// After index 1, or when the next train is missing, the index goes back to -1 and the
			// line advances.
			if (sc_line.WaitTime <= 0f)
			{
				if (story_engine_index <= 0)
				{
					story_engine_index = 0;
				}

				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(story_engine_index);
				if (org != null &&
					org.mBtlTrain.OrgInfo.Org == Define.eOrg.JR2000)
				{
					org.EngineStart();
					sc_line.WaitTime = 2f;
				}
				else
				{
					sc_line.WaitTime = 0f;
				}
			}

			if (sc_line.WaitTime >= 0f)
			{
				sc_line.WaitTime -= t / SingletonMonoBehaviour<cGameMgr>.Instance.GameSpeed();
					
				if (sc_line.WaitTime <= 0f)
				{
					story_engine_index++;

					if (story_engine_index >= 2)
					{
						story_engine_index = -1;

						Inq(sc_line);

						return false;
					}

					TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(story_engine_index);
					if (org == null)
					{
						story_engine_index = -1;

						Inq(sc_line);

						return false;
					}

					if (org != null &&
						org.mBtlTrain.OrgInfo.Org == Define.eOrg.JR2000)
					{
						org.EngineStart();
						sc_line.WaitTime = 2f;
					}
				}
			}
			return true;

		case (int)eCmd.eDEKI_ENG_STORY:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);

				if (org != null &&
					org.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
				{
					// 0 runs StoryGN, 1 starts script 37003, and other values do nothing; only the
					// Deki type is affected.
					switch ((int)cmd.cmd_param[1])
					{
					case 0:
						org.StoryGN();
						break;
					case 1:
						StartScript(37003);
						break;
					}
				}
			}
			Inq(sc_line);
			break;
		case (int)eCmd.eSET_CPU_MODE:
			{
				Define.eCPU mode = (Define.eCPU)((int)cmd.cmd_param[1]);
				// params 2 to 6 go as one array to every train from index HumanCnt to the end of
				// mTrainOrg.
				float[] prm = new float[] { cmd.cmd_param[2], cmd.cmd_param[3], cmd.cmd_param[4], cmd.cmd_param[5], cmd.cmd_param[6] };

				for (int cnt = SingletonMonoBehaviour<cGameMgr>.Instance.HumanCnt;
						cnt < SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length; cnt++)
				{
					TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(cnt);
					if (org != null)
					{
						org.mBtlTrain.SetCPUMode(mode, prm);
					}
				}
			}
			Inq(sc_line);
			break;

		case (int)eCmd.eCPU_SPD_MAX:
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mControll != null &&
				SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot != null)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot.SetSpdMax(cmd.cmd_param[0], cmd.cmd_param[1]);
			}

			Inq(sc_line);

			break;

		case (int)eCmd.eCPU_BREAKE:
			{
				TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg((int)cmd.cmd_param[0]);
				if (org != null)
				{
					org.mBtlTrain.SetCpuBreake(cmd.cmd_param[1]);
				}

				Inq(sc_line);
			}
			break;

		// param0 0 waits for the CPU root to reach eTP_Btm and 1 for eTP_TOP. The timeout of
		// param2 frames continues after the END_CHK_USE_PURAN whose param0 equals this param1.
		case (int)eCmd.eCHK_USE_PURAN:

			if (sc_line.WaitTime <= 0f)
			{
				sc_line.WaitTime = cmd.cmd_param[2] / 60f;
			}

			if (SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot != null)
			{
				if (cmd.cmd_param[0] == 0f &&
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot.mTrainPos == Define.eTrainBtlPos.eTP_Btm)
				{
					Inq(sc_line);

					return false;
				}
				else if (cmd.cmd_param[0] == 1f &&
					SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot.mTrainPos == Define.eTrainBtlPos.eTP_TOP)
				{
					Inq(sc_line);

					return false;
				}
			}

			if (sc_line.WaitTime >= 0f)
			{
				sc_line.WaitTime -= t;
				if (sc_line.WaitTime <= 0f)
				{
					float[] prs = new float[1];
					prs[0] = cmd.cmd_param[1];

					int ret = SearchCmdNext(
										sc_line,
										(int)eCmd.eEND_CHK_USE_PURAN,
										prs
										);
					if (ret >= 0)
					{
						sc_line.PutScliptNo = ret;

						Inq(sc_line);

						return false;
					}
				}
			}
			return true;

		// Advances once the CPU root's train_len is below param0. The timeout of param2 frames
		// continues after the END_CHK_STOP_CPU whose param0 equals this param1.
		case (int)eCmd.eCHK_HUMAN_NUM:

			if (sc_line.WaitTime <= 0f)
			{
				sc_line.WaitTime = cmd.cmd_param[2] / 60f;
			}

			if (SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot != null &&
				SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mCPURoot.train_len < cmd.cmd_param[0])
			{
				Inq(sc_line);

				return false;
			}

			if (sc_line.WaitTime >= 0f)
			{
				sc_line.WaitTime -= t;
				if (sc_line.WaitTime <= 0f)
				{
					float[] prs = new float[1];
					prs[0] = cmd.cmd_param[1];

					int ret = SearchCmdNext(
										sc_line,
										(int)eCmd.eEND_CHK_STOP_CPU,
										prs
										);
					if (ret >= 0)
					{
						sc_line.PutScliptNo = ret;

						Inq(sc_line);

						return false;
					}
				}
			}
			return true;

		case (int)eCmd.eEND_CHK_USE_PURAN:
		case (int)eCmd.eEND_CHK_STOP_CPU:
			Inq(sc_line);

			break;

		case (int)eCmd.eSTATION_CHANGE:
			// The station number is read from param1; param0 is not used.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetStation((int)cmd.cmd_param[1]);
			Inq(sc_line);
			break;
		case (int)eCmd.eSTATION_SHOW:
			SingletonMonoBehaviour<cGameMgr>.Instance.ShowStation((int)cmd.cmd_param[0]);
			Inq(sc_line);
			break;
		case (int)eCmd.eSTAFF_CREATE:
			SingletonMonoBehaviour<cGameMgr>.Instance.CreateStaffroll();
			Inq(sc_line);
			break;
		case (int)eCmd.eSTAFF_PLAY:

			if (SingletonMonoBehaviour<cGameMgr>.Instance.mStaffRoll != null)
			{
				// 0 creates the roll, 1 shows it and 2 shows the logo; other values only advance.
				if ((int)cmd.cmd_param[0] == 0)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mStaffRoll.Create();
				}
				else if ((int)cmd.cmd_param[0] == 1)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mStaffRoll.Show();
				}
				else if ((int)cmd.cmd_param[0] == 2)
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mStaffRoll.ShowLogo();
				}
			}


			Inq(sc_line);
			break;
		case (int)eCmd.eSTAFF_WAIT:

			// With no staff roll the line stays here.
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mStaffRoll != null &&
				SingletonMonoBehaviour<cGameMgr>.Instance.mStaffRoll.IsEnd())
			{
				Inq(sc_line);
				return false;
			}

			return true;

		case (int)eCmd.eLABEL_PT:
			// Reaching the label of a pending press jump cancels that jump.
			if ((int)cmd.cmd_param[0] == sc_line.BtnGotoNo)
			{
				sc_line.BtnGotoNo = -1;
			}

			Inq(sc_line);
			break;

		case (int)eCmd.eADD_POINT:
			sc_line.AddPoint((int)cmd.cmd_param[0]);
			Inq(sc_line);
			break;

		case (int)eCmd.eCHK_SC_POINT:
			{
				// Compares another script's ScPoint with param1: at least that value goes to label
				// param2, otherwise to param3. A missing script just advances.
				ScriptLine next = SearchScript((int)cmd.cmd_param[0]);
				if (next != null)
				{
					if (next.ScPoint >= (int)cmd.cmd_param[1])
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[2]).ToString());
					}
					else
					{
						GotoLabel(sc_line, ((int)cmd.cmd_param[3]).ToString());
					}

					return false;
				}
				else
				{
					Inq(sc_line);
				}
			}

			break;

		default:
			// Unknown codes are skipped, but returning true ends this frame's run for the line.
			Inq(sc_line);
			return true;
		}

		// Every case that breaks ends here, so Put goes on with the next command.
		return false;
	}

	/// <summary>
	/// レールが指定のものにあるかチェック
	/// </summary>
	/// <returns></returns>
	private bool WaitRail(int train_no, int rail_no, int bone_no)
	{
		// A negative train_no means any train: trains 0 and 1 are always checked, and train 2 only
		// when mTrainOrg has more than two entries. A null train counts as no match, and bone_no <
		// 0 matches on the rail alone.
		if (train_no < 0)
		{
			if (WaitRail(0, rail_no, bone_no))
			{
				return true;
			}
			if (WaitRail(1, rail_no, bone_no))
			{
				return true;
			}
			if (SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg.Length > 2 &&
				WaitRail(2, rail_no, bone_no))
			{
				return true;
			}

			return false;
		}

		TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(train_no);

		if (org != null &&
			org.GetTopTrainBody().GetTopRail() == rail_no)
		{
			if (bone_no < 0)
			{
				return true;
			}
			else if (bone_no >= 0 &&
				org.GetTopTrainBody().GetTopRailLine().BoneNo == bone_no)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void InitHitBody()
	{
		AmbHitTrainBody		= null;
		AmbHitTrainBodyCol	= null;
	}

	/// <summary>
	/// 当たった瞬間チェック
	/// </summary>
	/// <param name="body"></param>
	/// <param name="hit_body"></param>
	/// <returns></returns>
	public bool BodyHit(TrainBody body, TrainCollision hit_body )
	{
		// Records the latest hit for MSG_BTL_WAIT and overwrites any earlier one; it always
		// returns false.
		AmbHitTrainBody		= body;
		AmbHitTrainBodyCol	= hit_body;

		return false;
	}

	/// <summary>
	/// イベントタイプからシナリオを探す
	/// </summary>
	/// <param name="event_type"></param>
	/// <returns></returns>
	public int SearchScriptType(Define.eEventType event_type)
	{
		// Returns the event_no of the first loaded event with this type, or -1 after an error log.
		for (int cnt = 0; cnt < ParentMgr.LoadComicList.Count; cnt++)
		{
			if (ParentMgr.LoadComicList[cnt].event_type == (int)event_type)
			{
				return ParentMgr.LoadComicList[cnt].event_no;
			}
		}

		Debug.LogError("SearchScriptType!! " + event_type.ToString());

		return -1;
	}

	/// <summary>
	/// シナリオ番号からテキストを探す
	/// </summary>
	/// <param name="script_no"></param>
	/// <returns></returns>
	public event_data SearchEventData( int script_no )
	{
		// First loaded event whose event_no matches, or null.
		for (int cnt = 0; cnt < ParentMgr.LoadComicList.Count; cnt++)
		{
			if (ParentMgr.LoadComicList[cnt].event_no == script_no)
			{
				return ParentMgr.LoadComicList[cnt];
			}
		}

		return null;
	}

	/// <summary>
	/// One-entry cache for SearchScript. Nothing here clears it, so it keeps the last line found.
	/// </summary>
	public ScriptLine SearchedSC = null;

	/// <summary>
	/// シナリオ番号からシーン情報を探す
	/// </summary>
	/// <param name="script_no"></param>
	/// <returns></returns>
	public ScriptLine SearchScript(int script_no)
	{
		// The cache is checked before the list, so repeated lookups of the same number skip the
		// scan.
		if (SearchedSC != null &&
			SearchedSC.sc.ScriptNo == script_no)
		{
			return SearchedSC;
		}

		for (int cnt = 0; cnt < ParentMgr.ComicList.Count; cnt++)
		{
			// Every entry's sc is read here, so each line in ComicList needs its script data set.
			if (ParentMgr.ComicList[cnt].sc.ScriptNo == script_no)
			{
				SearchedSC = ParentMgr.ComicList[cnt];
				return ParentMgr.ComicList[cnt];
			}
		}

		Debug.LogError("SearchScript!! " + script_no);
		
		return null;
	}

	/// <summary>
	/// シナリオスタート
	/// </summary>
	/// <param name="script_no"></param>
	public void StartScript(int script_no)
	{
		// A missing number leads only to SearchScript's log.
		ScriptLine sc_line = SearchScript(script_no);
		
		if (sc_line	!= null)
		{
			sc_line.StartScript();
		}
	}

	
	/// <summary>
	/// シナリオ終わり
	/// </summary>
	/// <param name="script_no"></param>
	public void EndScript(int script_no)
	{
		ScriptLine sc_line = SearchScript(script_no);
		
		if (sc_line	!= null)
		{
			sc_line.End();
			
		}
	}

	/// <summary>
	/// シナリオカメラ終了
	/// </summary>
	public void EndScriptCam()
	{
		// Clears both camera bits at once.
		SetFlg(8192ul | 8ul, false);
	}

	/// <summary>
	/// チェックポイントまで進める
	/// </summary>
	/// <param name="sc"></param>
	/// <param name="sc_line"></param>
	/// <returns></returns>
	bool NextChkPoint(ScriptCmdData sc, ScriptLine sc_line)
	{
		// Searches from the command after the current one for the first end or track marker whose
		// param0 equals this command's param0 cast to int, and leaves PutScliptNo on it so that it
		// runs next.
		for (int cnt = sc_line.PutScliptNo + 1; cnt < sc_line.sc.ScriptCmdList.Length; cnt++)
		{
			if ((sc_line.sc.ScriptCmdList[cnt].cmd == (int)eCmd.eEND_CHK_ENEMY &&
				sc_line.sc.ScriptCmdList[cnt].cmd_param[0] == (int)sc.cmd_param[0]) ||
				(sc_line.sc.ScriptCmdList[cnt].cmd == (int)eCmd.eCHK_TRACK &&
				sc_line.sc.ScriptCmdList[cnt].cmd_param[0] == (int)sc.cmd_param[0]) ||
				(sc_line.sc.ScriptCmdList[cnt].cmd == (int)eCmd.eEND_CHK_POINT &&
				sc_line.sc.ScriptCmdList[cnt].cmd_param[0] == (int)sc.cmd_param[0]))
			{
				sc_line.PutScliptNo = cnt;

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ラベルまで進める
	/// </summary>
	/// <param name="sc_line"></param>
	/// <param name="label"></param>
	void GotoLabel(ScriptLine sc_line, string label)
	{
		// Searches forward from the current command, inclusive, for a LABEL_PT whose first string
		// equals label; Inq then moves past it, so execution resumes after the label. A label
		// behind the current command is not found: the error is logged and the line stays put.
		for (int cnt = sc_line.PutScliptNo; cnt < sc_line.sc.ScriptCmdList.Length; cnt++)
		{
			if (sc_line.sc.ScriptCmdList[cnt].cmd == (int)eCmd.eLABEL_PT &&
				sc_line.sc.ScriptCmdList[cnt].pStr[0] == label)
			{
				sc_line.PutScliptNo = cnt;

				Inq(sc_line);

				return;
			}
		}

		Debug.LogError(sc_line.sc.ScriptNo + " No Label!!" + label);
	}

	void ReturnLabel(ScriptLine sc_line, string label)
	{
		// Same match as GotoLabel, searching backward from the current command down to index 0.
		for(int cnt = sc_line.PutScliptNo; cnt >= 0; cnt--)
		{
			if (cnt < 0) break;

			if (sc_line.sc.ScriptCmdList[cnt].cmd == (int)eCmd.eLABEL_PT &&
				sc_line.sc.ScriptCmdList[cnt].pStr[0] == label)
			{
				sc_line.PutScliptNo = cnt;

				Inq(sc_line);

				return;
			}
		}

		Debug.LogError(sc_line.sc.ScriptNo + " No Label!!" + label);
	}

	/// <summary>
	/// 指定のコマンドを探す
	/// </summary>
	/// <param name="sc_line"></param>
	/// <param name="cmd"></param>
	/// <param name="p"></param>
	/// <returns></returns>
	int SearchCmdNext(ScriptLine sc_line, int cmd, float[] p = null)
	{
		// Returns the first command of this code at or after the current index whose leading
		// parameters equal p element by element, with a null p matching any, or -1. p = {4} finds
		// the first one whose param0 is 4; callers set PutScliptNo to the result and call Inq, so
		// the marker itself is passed.
		for (int cnt = sc_line.PutScliptNo; cnt < sc_line.sc.ScriptCmdList.Length; cnt++)
		{
			if (sc_line.sc.ScriptCmdList[cnt].cmd == cmd)
			{
				if (p == null)
				{
					return cnt;
				}
				else
				{
					bool flg = true;

					for (int cnt2 = 0; cnt2 < p.Length; cnt2++)
					{
						if (sc_line.sc.ScriptCmdList[cnt].cmd_param[cnt2] != p[cnt2])
						{
							flg = false;
							break;
						}
					}

					if (flg)
					{
						return cnt;
					}
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// カメラの実処理
	/// </summary>
	public void UpdateCam( Camera cam )
	{
		// A train index in ScCamTrain gives that train's camera priority over the script camera.
		if (ScCamTrain >= 0)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg[ScCamTrain].UpdateTrainCam(cam);
		}
		else
		{
			mScriptCam.UpdateCam(cam);
		}

		// Once created, the front effect follows whichever camera is in use and is stepped with
		// DeltaTime.
		if (mCamFrontTakmis != null)
		{
			mCamFrontTakmis.transform.position	= cam.transform.position;
			mCamFrontTakmis.transform.rotation	= cam.transform.rotation;

			mCamFrontTakmis.TakUpdate(SingletonMonoBehaviour<cGameMgr>.Instance.DeltaTime);
		}
	}

	private void SetTrainSpeed(TrainOrg org, float speed, cInter.eInter inter, float t)
	{
		// Keeps one tween per TrainNo: an existing entry restarts from the train's current speed,
		// otherwise a new ScriptTrain is added. The first tween value is applied at once, and
		// UpdateScript applies the rest.
		for (int cnt = 0; cnt < mScriptTrainList.Count; cnt++)
		{
			if (mScriptTrainList[cnt].org.TrainNo == org.TrainNo)
			{
				mScriptTrainList[cnt].speed.Set(inter, org.GetSpeed(), speed, t);

				mScriptTrainList[cnt].org.mBtlTrain.SetAdd(mScriptTrainList[cnt].speed.Get(), 0f);

				return;
			}
		}

		ScriptTrain script = new ScriptTrain( org );
		
		script.speed.Set(inter, org.GetSpeed(), speed, t);

		mScriptTrainList.Add(script);

		script.org.mBtlTrain.SetAdd(script.speed.Get(), 0f);
	}

	private void StartTimeLine(ScriptLine sc_line)
	{
		// realtimeSinceStartup is not affected by time scale or GameSpeed.
		sc_line.mTimeLine = Time.realtimeSinceStartup;
	}

	private float GetTimeLine(ScriptLine sc_line)
	{
		// Elapsed real time in 60ths of a second: 1.5 s after TIME_LINE gives 90, so IS_TIME_LINE
		// 90 passes then.
		return (Time.realtimeSinceStartup - sc_line.mTimeLine) * 60f;
	}

	private void PlayFVT(int fvt_no, int prev = -1)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.FVTMgr.StartFVT(fvt_no, prev);
		// Each start also adds a BGM record check of 1.
		SingletonMonoBehaviour<cGameMgr>.Instance.AddStageBGMRecChk(1f);
	}

	private void StopFVT(int fvt_no, bool flg)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.FVTMgr.StopFVT(fvt_no, flg);
	}

	private bool IsStopFVT(int fvt_no)
	{
		return SingletonMonoBehaviour<cGameMgr>.Instance.FVTMgr.IsStop(fvt_no);
	}

	private void InCam()
	{
		// is_out_cam has to be set before UpdateBlindAtk, which reads it; OutCam keeps the same
		// order.
		is_out_cam = false;
		UpdateBlindAtk();
		SingletonMonoBehaviour<cGameMgr>.Instance.InCam();
	}

	private void OutCam()
	{
		is_out_cam = true;
		UpdateBlindAtk();
		SingletonMonoBehaviour<cGameMgr>.Instance.OutCam();
	}

	private bool is_out_cam		= false;
	private float blind_per		= 0f;

	private void UpdateBlindAtk()
	{
		// Outside the train camera the value is forced to 1. At 1 the bloom threshold is 0.02 +
		// 0.38 = 0.40, the intensity 0.75 and the blur size 0.25; at 0 they are 0.02, 1.2 and 1.0.
		// Ambient and reflection intensity equal blind_per.
		if (is_out_cam == false)
		{
			blind_per	= BlindAtkPer.Get();
		}
		else
		{
			blind_per	= 1f;
		}

		RenderSettings.ambientIntensity		= blind_per;
		RenderSettings.reflectionIntensity	= blind_per;

		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mLightCamera.bloom.threshold	= 0.02f + (blind_per * (0.50f - 0.12f));
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mLightCamera.bloom.intensity	= 1.2f - (blind_per * (1.2f - 0.75f));
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mLightCamera.bloom.blurSize		= 1f - (blind_per * (1f - 0.25f));
	}

	private void UpdateAMBBox()
	{
		// Only the alpha changes before the colour is sent to the sky object camera.
		AMB_BOX_Color.a = AMBBlackBoxAlpha.Get();

		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.mSkyObjectCam.SetColor(AMB_BOX_Color);
	}

	private IEnumerator ChangeScene()
	{
		// Fades out over 1, checks the fade alpha tween every frame until it stops, and then
		// leaves for the menu.
		SingletonMonoBehaviour<cGameMgr>.Instance.FadeOut(1f);

		while (SingletonMonoBehaviour<cGameMgr>.Instance.mFade.FadeAlpha.IsStop() == false)
		{
			yield return null;
		}

		SingletonMonoBehaviour<cGameMgr>.Instance.toMenu();

		yield break;
	}

	/// <summary>
	/// Load callback for CET_LOAD. The new train is indexed and put to sleep, and then the waiting
	/// line is released; Inq clears CompWaitLine for it, so the next CET_LOAD can take a line.
	/// </summary>
	private void LoadTrainComp(int train_index)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.ResetTrainOrg();
		SingletonMonoBehaviour<cGameMgr>.Instance.SearchTrainFlash(train_index);

		TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(train_index);
		if (org != null)
		{
			org.Sleep(true);
		}

		// Uses CompWaitLine rather than a captured line, so it advances whichever line set it in
		// CET_LOAD.
		Inq(CompWaitLine);
	}

	private void Turbo(int org_no)
	{
		// Applies Turbo(1.03) to the train when it exists; the UI turbo is switched on even
		// without a train.
		TrainOrg org = SingletonMonoBehaviour<cGameMgr>.Instance.GetTrainOrg(org_no);
		if (org != null)
		{
			org.mBtlTrain.Turbo(1.03f);
		}

		SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.TurboOn();
	}

	/// <summary>
	/// Script command codes: the value of each is the number a script line stores in cmd.
	/// </summary>
	public enum eCmd
	{
		/// <summary>
		/// Member order fixes the codes: eSKIP_END is 0, eWAIT 1, and so on. Inserting or
		/// reordering members changes what stored scripts mean, so new codes go at the end.
		/// </summary>
		eSKIP_END,
		eWAIT,
		ePLAY_SE,
		eEND_SCRIPT,
		eBTL_START,
		eBTL_END,
		eEV_SCH_GOAL,
		eBGM_PLAY,
		eSET_BGM,
		eBGM_VOL,
		ePAUSE_BGM_VOL,
		eSE_VOL,
		ePIRIOD_VOL,
		eSTOP_BGM,
		eFRAME_WAIT,
		eSPEED,
		eUI_ON,
		eUI_RECORD,
		eFIRST_CAM,
		eTRAIN_OUTRUN,
		eTRAIN_WIPER,
		eRAIN_EFECT,
		eSTOP_3D,
		eBLUR_FLASH,
		eBLUR_ON,
		eSET_CAMERA,
		eCET_LENS,
		eCET_AZEL,
		eCET_SLEEP,
		eCET_LOAD,
		eTARBINE_S,
		eTARBINE_E,
		eTARBIN_STORY,
		eTARBIN_STORY_UV,
		eCHANGE_RAIL,
		e223_HONE,
		eTRAIN_SE,
		eFULLDRIFT,
		eDEKI_B_OPEN,
		eDEKI_GN_MOVE,
		eDEKI_TAMIYA_START,
		eDEKI_GN_START,
		eDEKI_GN_END,
		eDEKI_TRANSAM,
		eDEKI_AIR,
		eDEKI_SP_TRA,
		eTARBINE_LOOP,
		eTARBINE_LOOP_E,
		eMAP_NIGHT,
		eGN_SOUND,
		eCHK_BTL_LOG,
		eCHANGE_BODY,
		eTUNNEL_PARTICLE,
		eTRAIN_FIT,
		eEVENT_TRAIN_SET,
		eCHG_SPEED,
		eCPU_STOP,
		eCHK_SPEED_UP,
		eSPEED_UP_END,
		eCHK_SPEED_DOWN,
		eSPEED_DOWN_END,
		eRAIN_DIR,
		eTRAIN_ADD,
		eHIT_ONOFF,
		eSELECT_CPU,
		eCHK_TRAIN,
		eU_LINE_END,
		eCPU_UTURUN,
		eWAIT_UTURN,
		eTRAIN_TEX,
		eKAISO_MODE,
		eTAKMIS_CREATE,
		eTAKMIS_POS,
		eTAKMIS_ALPHA,
		eTRAIN_FRONT_DOOR,
		eENEMY_EVASION,
		eWAIT_RAIL,
		eEND_WAIT_RAIL,
		eWAIT_RAIL_MULTI,
		eRANDOM_GOTO,
		eCHK_RAIL_GOTO,
		eWAIT_RAIL_BONE,
		eCREATE_AURA,
		eSET_AURA,
		eTRAIN_JUMP,
		eTRAIN_LV_JUMP,
		eTRAIN_UPDOWN,
		eWHEEL_FIRE,
		eKATARIN,
		eCHK_LEFT_RAIL,
		eCHK_RIGHT_RAIL,
		eCHANGE_TRACK,
		eRESERVE,
		eTRAIN_UPDATE,
		eGAME_FLG,
		eCAM_OUT,
		eSET_CAM,
		eSET_CAM_EX,
		eKOTEI_CAM,
		eKOTEI_BLEND,
		eCAM_PER,
		eCAM_TARGET_PER,
		eTARGET_TRACK,
		eCHANGE_CAM,
		eCHANGE_CAM_BODY,
		eBLIND_ATK,
		eATK_IN_LIGHT,
		eATK_LIGHT,
		eATK_LIGHT_OUT,
		eTRAIN_LIGHT,
		eHIT_OPEN,
		eHIT_OPEN39,
		eHIT_FIRE,
		eHIT_FIRE37,
		eTOKYO_02,
		eSCRIPT_SOUND,
		eSCRIPT_SOUND_STOP,
		eTRAIN_SND_STOP,
		eSMOKE_UP39,
		eBTL_ADD,
		eCHK_POINT,
		eCHK_TRACK,
		eEND_CHK_POINT,
		eCHK_ENEMY,
		eJOYSTICK_MUKI,
		eTRAIN_PATTERN,
		eTRAIN_PATTERN_FLAG,
		eTRAIN_PATTERN_CHK,
		eCREATE_EFFECT_CAM,
		eTRAIN_CHG_EFFECT,
		eTRAIN_CHG_NORMAL,
		eTRAIN_CHG_EFFECT2,
		eTRAIN_POS_UPDATE,
		eCAM_FOG_DENSITY,
		eCAM_FOG_COLOR,
		eEFFECT_CAM_ALPHA,
		eEFFECT_CAM_USE,
		eEFFECT_CAM_USE_RGB,
		eEFFECT_CAM_USE_RGB_SCALE,
		eEFFECT_CAM_USE_NOISE,
		eEFFECT_CAM_USE_GRITCH,
		eEFFECT_CAM_USE_BLOCK_NOISE,
		eBLIND_FOG_DENSITY,
		eRAIL_NEXT,
		eTRAIN_CAM,
		eCAM_LENGTH,
		eOFFSET,
		eTARGET_OFFSET,
		eSET_CAM_RAIL,
		eSET_CAM_POS,
		eRAIL_BLOCK,
		eBLOCK_MOVE,
		eTRAIN_FLASH_CLEAR,
		eSET_CAM_POS_T,
		eRAIN_SE,
		eSCRIPT_RAIN,
		eRAIN,
		eEVENT_CHECK,
		eMSG_BTL_WAIT,
		ePLAY_BGM,
		eBGM_CHG_VOL,
		eBGM_STOP,
		eOTHER_BGM,
		eOTHER_PLAY_BGM,
		eOTHER_BGM_VOL,
		eOTHER_STOP_BGM,
		eSTOP_SE,
		eALLSTOP_SE,
		eSKIP_POINT,
		eSET_FADE_SPRITE,
		eFADE,
		eCHANGE_SCENE,
		eWAIT_BTN_MARK,
		eMSG_BTL,
		eSET_COMIC_POS,
		eSET_COMIC_ZOOM,
		eSET_COMIC,
		eSET_COMIC_POS_KOMA,
		eCOMIC_ALPHA,
		eCOMIC_SCALE,
		eCOMIC_SHAKE,
		eKOMA_OFFSET_Z,
		eNO_TIME_SCALE,
		eLIGHT_ON,
		eLIGHT_PARTICLE,
		eKOMA_PARTICLE,
		eKAKAPO_PARAM,
		eKAKAPO,
		eWAIT_COMIC_ANIME,
		eCLEAR_COMIC,
		eIS_STORY_OR_BTL,
		eIS_BTL_MODE,
		eIS_FREERUN_MODE,
		eWAIT_WIN_TRAIN,
		eEND_WAIT_WIN_TRAIN,
		eOPEN_STORY,
		eCLEAR_STORY,
		eUNLOCK,
		eGAME_SAVE,
		eBG_ALPHA,
		eBG_START,
		eBG_END,
		eSTART_SCRIPT,
		eGOTO_SCRIPT,
		eRETURN_LABEL,
		eWAIT_SCRIPT_END,
		eSTOP_SCRIPT,
		eTIME_LINE,
		eIS_TIME_LINE,
		eBG_COLOR,
		eREC_FVT,
		eFVT_START,
		eWAIT_FVT,
		eFVT_STOP,
		eFVT_STOP2,
		eFVT_NOTIME,
		eMSG_OFF,
		eSCREEN_SHOT,
		eENGINE_START,
		eENGINE_STOP,
		eTARBINE_STORY,
		eDEKI_ENG_STORY,
		eSET_CPU_MODE,
		eCPU_SPD_MAX,
		eCPU_BREAKE,
		eCHK_USE_PURAN,
		eEND_CHK_USE_PURAN,
		eCHK_HUMAN_NUM,
		eEND_CHK_STOP_CPU,
		eSTATION_CHANGE,
		eSTATION_SHOW,
		eSTAFF_CREATE,
		eSTAFF_PLAY,
		eSTAFF_WAIT,
		/// <summary>
		/// The label text is read from pStr[0], not from cmd_param.
		/// </summary>
		eLABEL_PT,
		eADD_POINT,
		eCHK_SC_POINT,
		/// <summary>
		/// NextChkPoint stops on this marker, but UpDateScript has no case for it, so running it
		/// falls to default, which advances and ends the line's run for that frame.
		/// </summary>
		eEND_CHK_ENEMY,
	}
}
