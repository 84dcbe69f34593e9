/*
 * Moves one car of a train along the rails each frame and runs its per-car state machines: line
 * changes onto a neighbouring rail through a spare DriftTrack, front and rear jumps, one-wheel and
 * single-track drifts, derailment pushes ("out run"), tilt steps and collisions. SetSpeed stores
 * the frame's speed, StartTrainBodyUpdate advances the line-change blend, and TrainBodyUpdate
 * (through UpDateBodyParam) reads both to advance every TrainTrack and place the BodyPos and
 * BodyDir transforms. All modes share one bit array of eTrailBtlFlg flags plus cInter and
 * cListInter interpolators stepped by update_speed. Collisions arrive through BodyHit, BodyStay
 * and BodyExit and feed back into the same flags. Rain, fire meshes, particles and sound are
 * passed on to TrainBodyData, TrainTrack and the parent TrainOrg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainBody : MonoBehaviour
{
	/// <summary>
	/// Each member's ordinal is cast to int and used as a bit index into m_TrainBtlFlg, so
	/// inserting or reordering members changes which bit every later member uses. Several members
	/// are tested in pairs or triples through the ChkBtlFlg overloads, which return true if any one
	/// of them is set.
	/// </summary>
	public enum eTrailBtlFlg
	{
		eTBF_CNG_F_TRACK,
		eTBF_CNG_B_TRACK,
		eTBF_DRIFT,
		eTBF_JMP_F_TRACK,
		eTBF_JMP_B_TRACK,
		eTBF_F_DRIFT_TO_B_DRIFT,
		eTBF_F_DRIFT_TO_B_DRIFT_END_RESEARV,
		eTBF_SEARCH_DRIFT_FRONT,
		eTBF_SEARCH_DRIFT_BACK,
		eTBF_R_MOVE,
		eTBF_L_MOVE,
		eTBF_BR_MOVE,
		eTBF_BL_MOVE,
		eTBF_BR_COMP_TO_END,
		eTBF_BL_COMP_TO_END,
		eTBF_1WHEEL_DRIFT_R,
		eTBF_1WHEEL_DRIFT_L,
		eTBG_HAKO,
		eTBF_R_FIRE,
		eTBF_L_FIRE,
		eTBF_R_WHEEL,
		eTBF_L_WHEEL,
		eTBF_RET_WHEEL,
		eTBF_FIT_R_FIRE,
		eTBF_FIT_L_FIRE,
		eTBF_FIRE_BREAKE,
		eTBF_BOOST,
		eTBF_KUTEN,
		eTBF_ST_FIRE,
		eTBF_R_ATK,
		eTBF_L_ATK,
		eTBF_CLASH,
		eTBF_CLASH_LINE_CNG,
		eTBF_NO_OUTRUN,
		eTBF_ALL_FIT,
		eTBF_R_OUT,
		eTBF_L_OUT,
		eTBF_OUTRUN_JUMP,
		eTBF_1TRACK_DRIFT_R,
		eTBF_1TRACK_DRIFT_L,
		eTBG_FRONT_TRAIN_NO_RUN,
		eTBF_CLASH_FLY,
		eTBF_HI_JUMP,
		eTBF_HI_JUMP_NOW,
		eTBF_LV_JUMP,
		eTBF_HUMIKIRI,
		eTBF_BRIDGE,
		eTBF_DOSAN_AREA,
		eTBF_DOSAN_ENABLE,
		eTBF_DOSAN_SKY,
		eTBF_DOSAN_BOUND_F,
		eTBF_DOSAN_BOUND_B,
		eTBF_CLASH_CAM_TAGE,
		eTBF_STOP,
		eTBF_TRACK_CAUTION,
		eTBF_TRACK_ERR,
		eTBF_CLASH_STOP,
		eTBF_ONE_DRIFT_FALSE,
		eTBF_TRACK_MOVE,
		eTBF_LIGHT_OFF,
		eTBF_SCRIPT_KATARIN,
		eTBF_SCRIPT_OUTRUN,
		eTBF_ONE_CLASH,
		eTBF_MAX
	}

	/// <summary>
	/// Two groups share this enum: Front, Left, Right, Back and Top name the part of this car that
	/// was struck (hit_body.ColliderType), while AMBObj through Sound_M classify the other,
	/// non-train collider (amb.ColliderType) in AmbHit to choose between a stop, a fly-off, a sound
	/// only, or nothing.
	/// </summary>
	public enum eTrainCollider
	{
		Front,
		Left,
		Right,
		Back,
		Top,
		AMBObj,
		StopDriftAMBObj,
		StopAMBObj,
		AMB_RefDrift,
		Sound_S,
		Sound_M
	}

	public TrainOrgInfo mOrgInfo;

	public TrainOrg mParentOrg;

	public int m_OrgNo;

	public TrainBody PrevTrainBody;

	/// <summary>
	/// Bogies of this car; index 0 is the front track and the last index positions the body.
	/// InitTrainBody sizes the array from the notch info TrackCnt when it is empty. Single-track
	/// orgs only use index 0 in most paths.
	/// </summary>
	public TrainTrack[] m_Track;

	public PantaData m_Panta;

	/// <summary>
	/// Spare track that is shown only during a line change. It rides the target rail while
	/// pTrack(track) blends toward it by m_pLineChangePer, and it is hidden again in ChangeLineEnd.
	/// </summary>
	public TrainTrack DriftTrack;

	public TrackSpring mTrackSpring;

	public TrainAura mTrainAura;

	public GameObject BodyPos;

	public bool NoBody;

	public Transform BodyDir;

	public Transform BodyRotZ;

	public GameObject MdlTree;

	public GameObject PantaTree;

	public bool InitPosFlg;

	public bool MathLengthFlg;

	/// <summary>
	/// Joint-to-wheel distances set by MathLength and used to place each track's JointPos along
	/// local z.
	/// </summary>
	public float FW_FJ;

	public float BW_BJ;

	public GameObject FT;

	public GameObject BT;

	public GameObject FJ;

	public GameObject BJ;

	/// <summary>
	/// Probe colliders that are enabled only for the length of one ChkDrift linecast search, so
	/// that the layer test in ChkHitRail finds them only during that check.
	/// </summary>
	public MeshCollider DriftFR;

	public MeshCollider DriftFL;

	public MeshCollider DriftBR;

	public MeshCollider DriftBL;

	private RaycastHit DriftHitPos;

	public Vector3 ToDriftPos;

	public RailLine DebugToRail;

	public float DebugToRailPos;

	/// <summary>
	/// Nearest rail segment and distance found by ChkHitRail. SetDriftTrack uses it as the
	/// destination of the next line change, and copy cars share the lead car's instance.
	/// </summary>
	public RailPos ToDriftRailLine = new RailPos();

	public Transform BodyTopPos;

	public Transform BodyLastPos;

	public Transform NormCamPos;

	public Transform BodyUpCam;

	public Transform DriverCamPos;

	public Vector3 CamTargetPos = Vector3.zero;

	public TrainWheel CamTarget;

	public TrainWheel ToCamTarget;

	public TrackOutCollider TrackCol;

	public TrainBodyData mTrainBodyData;

	/// <summary>
	/// Countdown in seconds. While it is positive after a scenery contact, the body fire particle
	/// keeps playing; AmbHitChk stops it once the countdown reaches zero.
	/// </summary>
	public float ChkFireStop;

	/// <summary>
	/// Seconds left before the window rain goes back from level 2 to level 1; ToNorm_WindowRain
	/// only ever raises it.
	/// </summary>
	private float wnd_rain_norm_time;

	private float NoFryTime;

	/// <summary>
	/// Per-frame distance that SetSpeed takes from its caller. During a clash stop it is not
	/// refreshed, so the repeated multiply by the private speed factor makes it shrink frame after
	/// frame.
	/// </summary>
	public float m_Add;

	public float m_Add_Per;

	public float m_Old_Add_Per;

	public float m_BodySpeed;

	public float m_BodySpeedNoTimeScale;

	public float m_BodySpeedNoTimeScale_Frame;

	public float SaveSpeed;

	private float m_FrontJointLength;

	public float BodyLength;

	private float m_FireTime;

	[Header("脱線パラメーター")]
	public float m_RailOutParam;

	/// <summary>
	/// Accumulated sideways push, clamped to ±mParentOrg.NowOutRun. Reaching either limit triggers
	/// R_Out or L_Out in OutRunProc.
	/// </summary>
	public float m_OutParam;

	/// <summary>
	/// m_OutParam normalised by NowOutRun and FitPer. Beyond ±0.25 it raises one side's wheel flag,
	/// and times 15 it gives the wheel bank in degrees.
	/// </summary>
	public float m_OutPer;

	public float m_OutFrame;

	[Space(1f)]
	private float m_Out_R_FitFrame;

	private float m_Out_L_FitFrame;

	/// <summary>
	/// Time left in the current out run. LR_Out sets it, OutRunProc counts it down, and the return
	/// jump can only start once it is no longer positive.
	/// </summary>
	public float m_OutRunFrame;

	/// <summary>
	/// Tilt step, always kept within ±HurikoCnt by SetHuriko.
	/// </summary>
	public int m_Huriko;

	private DriftParam[] m_pDriftParam;

	/// <summary>
	/// Holds every eTrailBtlFlg bit for this car. InitBtlParam clears it, and nearly every method
	/// reads or writes it.
	/// </summary>
	public cBit32Array m_TrainBtlFlg = new cBit32Array(2);

	/// <summary>
	/// Per-car speed factor between 0 and 1 that SetSpeed multiplies into m_Add. Clashes ease it
	/// toward 0 and ToFull_PrivateSpeed brings it back to 1.
	/// </summary>
	public cInter m_PrivateSpeedPer = new cInter();

	private cInter m_OutBank = new cInter();

	private cInter m_ScriptKatarin = new cInter();

	public cInter m_WheelBank = new cInter();

	private cInter3D m_OutRunPos = new cInter3D();

	private cInter m_OutRunAngle = new cInter();

	private cInter m_OneWheelDriftX = new cInter();

	/// <summary>
	/// Two-segment hop profile played alongside each one-wheel offset change: it rises to Jump/2
	/// over half the change time, then falls back.
	/// </summary>
	private cListInter m_OneWheelXPer = new cListInter();

	private cListInter m_FrontJump = new cListInter();

	private cListInter m_RearJump = new cListInter();

	private cListInter m_FrontJumpPer = new cListInter();

	private cListInter m_RearJumpPer = new cListInter();

	public cInter m_pLineChangePer = new cInter();

	private cInter3D LineChangeRotSub = new cInter3D();

	private cListInter m_Body_UpDown = new cListInter();

	private cListInter m_Body_LR = new cListInter();

	private cInter m_ZDir = new cInter();

	/// <summary>
	/// Pending tilt triggers placed on rails ahead (capacity 8, set in Awake); ChkHurikoRail
	/// applies each one when the front wheel reaches it.
	/// </summary>
	private RailChkInt m_HurikoRailChk = new RailChkInt();

	/// <summary>
	/// Pending rear-jump triggers (capacity 4); ChkJumpRail fires them when the rear wheel arrives.
	/// </summary>
	private RailChkFloat m_RearJumpChk = new RailChkFloat();

	private RailLine MathRail;

	/// <summary>
	/// RailIndex of the parent rail under the front wheel, or -1 before InitPos. ChkRailFlg
	/// compares against it so that its transition work runs once per rail change.
	/// </summary>
	private int FrontWheeleRail = -1;

	private int OldFrontWheeleRail = -1;

	public float ParentBodyLength;

	public List<GameObject> ChangeLayerList = new List<GameObject>();

	public List<GameObject> LongChangeLayerList = new List<GameObject>();

	/// <summary>
	/// Travel direction, +1 or -1. It multiplies curvature, rail lookahead and the sign of drift
	/// comparisons throughout the class.
	/// </summary>
	public int Dir = 1;

	private int clash_lv;

	private bool front_drift;

	private Vector3 onedrift_track_pos = Vector3.zero;

	private Quaternion onedrift_track_rot = Quaternion.identity;

	private int old_huriko;

	private float bank;

	private float ret_out_per;

	private float spaerk;

	public float carb0;

	public float carb1;

	private float ret;

	private int front_r;

	private int front_n;

	private int back_r;

	private int back_n;

	private Quaternion bk_rot;

	private Vector3 drift_rot;

	private Vector3 local_pos = Vector3.zero;

	private Vector3 track_v = Vector3.zero;

	public LengthChecker DriftEndCall_LenChk;

	/// <summary>
	/// Builds up by 0.3 per repeated clash-stop flight, capped at 1. A higher value shrinks the
	/// random part of each new Clash_Fly jump; ClashFryEnd resets it to 0.
	/// </summary>
	public float IsClashFry;

	private int chk_rail;

	public float FrontJumpHight;

	public float FrontJumpHightPer;

	private float speed_per;

	private ContactPoint[] hit_pos;

	private int hit_amb_cnt;

	/// <summary>
	/// Shows the left-side fire meshes on track 0 and track 1. Add_FireObj ignores indexes past
	/// m_Track.Length, so a single-track car only gets the front one.
	/// </summary>
	private void AddFire_L()
	{
		Add_FireObj(-1);
		Add_FireObj(-1, 1);
	}

	private void AddFire_R()
	{
		Add_FireObj(1);
		Add_FireObj(1, 1);
	}

	public void MenuSelect()
	{
		if (mTrainBodyData != null)
		{
			mTrainBodyData.MenuSelect();
		}
	}

	public void MenuSelectEnd()
	{
		if (mTrainBodyData != null)
		{
			mTrainBodyData.MenuSelectEnd();
		}
	}

	public float GetSpeed()
	{
		return m_BodySpeed;
	}

	public float GetSpeedNoTimeScale()
	{
		return m_BodySpeedNoTimeScale;
	}

	public float GetSpeedNoTimeScale_Frame()
	{
		return m_BodySpeedNoTimeScale_Frame;
	}

	/// <summary>
	/// Fetches an aura from the game manager only the first time it is called; later calls keep the
	/// existing aura and do not call Init again.
	/// </summary>
	public void CreateTrainAura()
	{
		if (!(mTrainAura != null))
		{
			mTrainAura = cGameMgr.Instance.GetTrainAura(this);
			mTrainAura.Init();
		}
	}

	public void SetTrainAura(float alpha, float t)
	{
		if (mTrainAura != null)
		{
			mTrainAura.SetAlpha(alpha, t);
		}
	}

	public void SetDraw(bool flg)
	{
		BodyPos.SetActive(flg);
		for (int i = 0; i < m_Track.Length; i++)
		{
			m_Track[i].SetDraw(flg);
		}
	}

	/// <summary>
	/// Tells the body data before the GameObject is switched off, so the data object can act while
	/// this object is still active.
	/// </summary>
	public void Sleep(bool flg)
	{
		mTrainBodyData.Sleep(flg);
		base.gameObject.SetActive(!flg);
	}

	public void SetTrainCol(bool is_active)
	{
		mTrainBodyData.SetTrainCol(is_active);
	}

	public void SetWiper(bool flg)
	{
		mTrainBodyData.SetWiper(flg);
	}

	/// <summary>
	/// Does nothing unless the save data reports rain, so non-rain stages never touch the window
	/// effect.
	/// </summary>
	public void SetWindowRain(int rain_pow)
	{
		if (cGameMgr.Instance.mSaveData.IsRain())
		{
			mTrainBodyData.SetWindowRain(rain_pow);
		}
	}

	public void SetRainRate(float rate)
	{
		if (cGameMgr.Instance.mSaveData.IsRain())
		{
			mTrainBodyData.SetRainRate(rate);
		}
	}

	public void SetRainEvent(EventChecker p)
	{
		mTrainBodyData.mRainBound.Add(p);
	}

	/// <summary>
	/// Keeps the longer of the pending timer and t: with 0.5 s left, a call with 2 sets 2, while
	/// with 2 s left a call with 1 keeps 2. TrainBodyUpdate counts it down and then sets rain level
	/// 1.
	/// </summary>
	private void ToNorm_WindowRain(float t)
	{
		if (t > wnd_rain_norm_time)
		{
			wnd_rain_norm_time = t;
		}
	}

	public void EngineStart()
	{
		mTrainBodyData.EngineStart();
	}

	public void TarbinSmoke()
	{
		mTrainBodyData.TarbineSmoke();
	}

	public void TarbinStart()
	{
		mTrainBodyData.TarbinStart();
	}

	public void EngineStop()
	{
		mTrainBodyData.EngineStop();
	}

	private void SetNoFryTime(float t)
	{
		NoFryTime = t;
	}

	/// <summary>
	/// While positive, ToFly and Clash_Fly refuse to launch the car. InitPos sets 3 s and each
	/// Clash_Fly sets 0.25 s, which stops one impact from relaunching the car on the next frame.
	/// </summary>
	private bool IsNoFry()
	{
		return NoFryTime > 0f;
	}

	/// <summary>
	/// Starts a scripted tilt from the current wheel bank to `to` over t. While the flag is set,
	/// GetWheelBank returns this interpolator, and MathOutParam steps it and clears the flag once
	/// it settles at zero.
	/// </summary>
	public void SetKatarin(float to, float t, cInter.eInter inter)
	{
		SetBtlFlg(eTrailBtlFlg.eTBF_SCRIPT_KATARIN, true);
		m_ScriptKatarin.Set(inter, GetWheelBank(), to, t);
	}

	public float GetFrontJumpPer()
	{
		return m_FrontJumpPer.Get();
	}

	public float GetLineChangePer()
	{
		return m_pLineChangePer.Get();
	}

	public float GetUpDown()
	{
		return m_Body_UpDown.Get();
	}

	public int GetHuriko()
	{
		return m_Huriko;
	}

	/// <summary>
	/// One DriftParam per track, allocated in InitTrackParam; index 0 holds the front request and
	/// index 1 the rear.
	/// </summary>
	private DriftParam pDriftParam(int t)
	{
		if (t < 0 || t >= m_Track.Length)
		{
			Debug.LogError("pDriftParam パラメーターが異常です");
		}
		return m_pDriftParam[t];
	}

	public int GetTopRail()
	{
		return FrontWheeleRail;
	}

	public RailLine GetTopRailLine()
	{
		return pTrack(0).FrontWheel.NowRail;
	}

	public void CreateChangeLayerList(int search_layer)
	{
		CreateChangeLayerList(ChangeLayerList, search_layer);
	}

	public void CreateLongChangeLayerList(int search_layer)
	{
		CreateChangeLayerList(LongChangeLayerList, search_layer);
	}

	public void ChangeLayer(int to_layer)
	{
		ChangeLayer(to_layer, ChangeLayerList);
		if (m_Panta != null)
		{
			ChangeLayer(to_layer, m_Panta.ChangeLayerList);
		}
	}

	public void ChangeLongLayer(int to_layer)
	{
		ChangeLayer(to_layer, LongChangeLayerList);
	}

	/// <summary>
	/// Fills the list only while it is empty, so later calls with another layer do not rescan.
	/// Inactive children are included, so parts hidden at that moment still get their layer changed
	/// later.
	/// </summary>
	private void CreateChangeLayerList(List<GameObject> list, int search_layer)
	{
		if (list.Count <= 0)
		{
			Transform[] componentsInChildren = base.gameObject.GetComponentsInChildren<Transform>(includeInactive: true);
			if (componentsInChildren != null)
			{
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					if (componentsInChildren[i].gameObject.layer == search_layer)
					{
						list.Add(componentsInChildren[i].gameObject);
					}
				}
			}
		}
	}

	private void ChangeLayer(int to_layer, List<GameObject> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].layer = to_layer;
		}
	}

	private void ChangeLayer(int to_layer, List<MeshRenderer> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].gameObject.layer = to_layer;
		}
	}

	/// <summary>
	/// Passes the new direction to every track, the drift track, both camera targets and the
	/// out-of-track collider, so rail lookups all agree. ClashStop uses it with -Dir to reverse the
	/// car.
	/// </summary>
	public void ChangeDir(int dir)
	{
		Dir = dir;
		for (int i = 0; i < m_Track.Length; i++)
		{
			m_Track[i].ChangeDir(dir);
		}
		if (DriftTrack != null)
		{
			DriftTrack.ChangeDir(dir);
		}
		if (CamTarget != null)
		{
			CamTarget.ChangeDir(Dir);
		}
		if (ToCamTarget != null)
		{
			ToCamTarget.ChangeDir(Dir);
		}
		if (TrackCol != null)
		{
			TrackCol.ChangeDir(Dir);
		}
	}

	/// <summary>
	/// Each bounce sequence is built with four segments and then marked ended, so there is no
	/// motion until Set_UpDown or Set_BodyLR restarts it. The drift track starts hidden and silent,
	/// and all track sounds start off.
	/// </summary>
	private void Awake()
	{
		InitBtlParam();
		m_Body_UpDown.Create(4);
		m_Body_UpDown.Set(0, cInter.eInter.eAddSub2, 0f, -0.5f, 1f);
		m_Body_UpDown.Set(1, cInter.eInter.eAddSub2, 0f, 0.3f, 1f);
		m_Body_UpDown.Set(2, cInter.eInter.eAddSub2, 0f, -0.3f, 1f);
		m_Body_UpDown.Set(3, cInter.eInter.eAddSub2, 0f, 0f, 1f);
		m_Body_UpDown.SetLoop(is_loop: false);
		m_Body_UpDown.SetEnd();
		m_Body_LR.Create(4);
		m_Body_LR.Set(0, cInter.eInter.eAddSub2, 0f, -0.5f, 1f);
		m_Body_LR.Set(1, cInter.eInter.eAddSub2, 0f, 0.3f, 1f);
		m_Body_LR.Set(2, cInter.eInter.eAddSub2, 0f, -0.3f, 1f);
		m_Body_LR.Set(3, cInter.eInter.eAddSub2, 0f, 0f, 1f);
		m_Body_LR.SetLoop(is_loop: false);
		m_Body_LR.SetEnd();
		m_ZDir.Set();
		m_HurikoRailChk.Create(8);
		m_RearJumpChk.CreateFloat(4);
		if (DriftTrack != null)
		{
			DriftTrack.gameObject.SetActive(value: false);
			DriftTrack.SetActiveSound(false);
		}
		SetActiveTrackSound(false, false);
	}

	/// <summary>
	/// Resets every flag and motion interpolator. m_Add_Per and m_Old_Add_Per start at 1, and the
	/// private speed factor is a flat 1. The jump and one-wheel hop profiles get two zero-amplitude
	/// segments and are marked ended, so IsEnd is true until SetFrontJump, SetRearJump or
	/// StartOneDrift restarts them. InitPos calls this again on every placement.
	/// </summary>
	private void InitBtlParam()
	{
		m_TrainBtlFlg.Init();
		m_Add = 0f;
		m_Add_Per = 1f;
		m_Old_Add_Per = 1f;
		m_PrivateSpeedPer.Set(cInter.eInter.eFlat, 1f, 1f, 0f);
		m_RailOutParam = 0f;
		m_OutParam = 0f;
		m_OutPer = 0f;
		m_OutFrame = 0f;
		m_Out_R_FitFrame = 0f;
		m_Out_L_FitFrame = 0f;
		m_OutBank.Set();
		m_ScriptKatarin.Set();
		m_OutRunPos.Set();
		m_OutRunAngle.Set();
		m_OneWheelDriftX.Set();
		m_OneWheelXPer.Create(2);
		m_OneWheelXPer.Set(0, cInter.eInter.eSub, 0f, 0f, 0f);
		m_OneWheelXPer.Set(1, cInter.eInter.eAdd, 0f, 0f, 0f);
		m_OneWheelXPer.SetLoop(is_loop: false);
		m_OneWheelXPer.SetEnd();
		m_FrontJump.Create(2);
		m_FrontJump.Set(0, cInter.eInter.eSub, 0f, 0f, 0f);
		m_FrontJump.Set(1, cInter.eInter.eAdd, 0f, 0f, 0f);
		m_FrontJump.SetLoop(is_loop: false);
		m_FrontJump.SetEnd();
		m_RearJump.Create(2);
		m_RearJump.Set(0, cInter.eInter.eSub, 0f, 0f, 0f);
		m_RearJump.Set(1, cInter.eInter.eAdd, 0f, 0f, 0f);
		m_RearJump.SetLoop(is_loop: false);
		m_RearJump.SetEnd();
		m_FrontJumpPer.Create(2);
		m_FrontJumpPer.Set(0, cInter.eInter.eSub, 0f, 0f);
		m_FrontJumpPer.Set(1, cInter.eInter.eSub, 0f, 0f);
		m_FrontJumpPer.SetLoop(is_loop: false);
		m_FrontJumpPer.SetEnd();
		m_RearJumpPer.Create(2);
		m_RearJumpPer.Set(0, cInter.eInter.eSub, 0f, 0f);
		m_RearJumpPer.Set(1, cInter.eInter.eSub, 0f, 0f);
		m_RearJumpPer.SetLoop(is_loop: false);
		m_RearJumpPer.SetEnd();
		m_Huriko = 0;
	}

	/// <summary>
	/// The track array is allocated only when none was set on the object. BodyLength is the
	/// straight-line distance between the front and back joints at the moment of the call.
	/// </summary>
	public void InitTrainBody(TrainOrg p, int org_no, TrainBody prev_body)
	{
		mParentOrg = p;
		mOrgInfo = p.mBtlTrain.OrgInfo;
		PrevTrainBody = prev_body;
		m_OrgNo = org_no;
		if (m_Track == null || m_Track.Length == 0)
		{
			m_Track = new TrainTrack[mOrgInfo.pNotch_Info.TrackCnt];
		}
		BodyLength = Vector3.Distance(FJ.transform.position, BJ.transform.position);
		InitBodyData();
	}

	public void SetBodyColLayer(int layer)
	{
		if (mTrainBodyData != null)
		{
			for (int i = 0; i < mTrainBodyData.ColList.Length; i++)
			{
				mTrainBodyData.ColList[i].gameObject.layer = layer;
			}
		}
	}

	public void InitBodyData()
	{
		if (mTrainBodyData != null)
		{
			mTrainBodyData.InitTrainBodyData(mParentOrg);
		}
	}

	public void TrainOrgCreateComp()
	{
		if (mTrainBodyData != null)
		{
			mTrainBodyData.TrainOrgCreateComp();
		}
	}

	/// <summary>
	/// Destroys tracks and the pantograph immediately and sets m_Track to null. Any later call that
	/// loops over m_Track would dereference null, so nothing else should be called on this body
	/// after Remove.
	/// </summary>
	public void Remove()
	{
		if (mTrainBodyData != null)
		{
			mTrainBodyData.Remove();
		}
		if (m_Track != null)
		{
			for (int i = 0; i < m_Track.Length; i++)
			{
				if (m_Track[i] != null)
				{
					m_Track[i].Remove();
					UnityEngine.Object.DestroyImmediate(m_Track[i].gameObject);
					m_Track[i] = null;
				}
			}
			m_Track = null;
		}
		if (m_Panta != null)
		{
			m_Panta.Remove();
			UnityEngine.Object.DestroyImmediate(m_Panta.gameObject);
			m_Panta = null;
		}
	}

	/// <summary>
	/// Hands the clips to track 0 only; the loop exits after its first pass.
	/// </summary>
	public void SetSound(AudioClip hurange_se, AudioClip breake_se)
	{
		for (int i = 0; i < m_Track.Length; i++)
		{
			m_Track[i].SetSound(hurange_se, breake_se);
			break;
		}
	}

	/// <summary>
	/// Creates two camera wheels from the same prefab. CamTarget follows the current rail, while
	/// ToCamTarget follows the drift track during a line change and is blended in by the change
	/// fraction in UpDateBodyParam.
	/// </summary>
	public void CreateCamTarget()
	{
		CamTarget = cGameMgr.Instance.CreateObject("Prefab/CamTarget").GetComponent<TrainWheel>();
		ToCamTarget = cGameMgr.Instance.CreateObject("Prefab/CamTarget").GetComponent<TrainWheel>();
		cGameMgr.Instance.InitTransform(mParentOrg.transform, CamTarget.transform);
		cGameMgr.Instance.InitTransform(mParentOrg.transform, ToCamTarget.transform);
		ToCamTarget.transform.parent = mParentOrg.transform;
		CamTarget.name = mParentOrg.name + "CamTarget";
		ToCamTarget.name = mParentOrg.name + "ToCamTarget";
	}

	/// <summary>
	/// Must run after m_Track is filled. Every track gets this body as parent, its own DriftParam
	/// and the FT-to-BT distance as its length. Only tracks after the first get a length checker,
	/// which ties them to the track ahead. DriftTrack and TrackCol are used without null checks
	/// here.
	/// </summary>
	public void InitTrackParam()
	{
		if (m_Track.Length != 0)
		{
			m_pDriftParam = new DriftParam[m_Track.Length];
			for (int i = 0; i < m_Track.Length; i++)
			{
				pTrack(i).ParentBody = this;
				m_pDriftParam[i] = new DriftParam();
				pTrack(i).MathTrackLength = Vector3.Distance(FT.transform.position, BT.transform.position);
				if (i > 0)
				{
					pTrack(i).CreateTrackLengthChecker();
				}
			}
		}
		DriftTrack.CreateTrackLengthChecker();
		mTrackSpring = cGameMgr.Instance.MgrInstantiate<TrackSpring>(cGameMgr.Instance.TrackSpringPrefab);
		cGameMgr.Instance.InitTransform(base.transform, mTrackSpring.transform);
		TrackCol.mOrgInfo = mOrgInfo;
		TrackCol.mBody = this;
		TrackCol.Init();
	}

	/// <summary>
	/// No bounds check; callers use index 1 only where a second track exists or after IsOneTrack
	/// has ruled it out.
	/// </summary>
	public TrainTrack pTrack(int no)
	{
		return m_Track[no];
	}

	public TrainTrack TopTrack()
	{
		return pTrack(0);
	}

	/// <summary>
	/// Order matters: the private factor is stepped first, then m_Add is chosen, then multiplied.
	/// During a stop state m_Add is not replaced by the new speed, so repeated multiplies decay it.
	/// Example: m_Add 0.1, speed_add_per 1 and MgrUpdate_FPS 60 give m_BodySpeed 6; GameSpeed 0.25
	/// makes the no-time-scale speed 24, which is then divided by FramePer.
	/// </summary>
	public void SetSpeed(float speed, float speed_add_per, float update_speed)
	{
		UpdatePrivateSpeedPer(update_speed);
		if (mParentOrg.mBtlTrain.ChkFlg(1073741824uL) || ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_STOP))
		{
			// While stopped by a clash or by the parent flag, m_Add_Per is reset only if the car
			// is still moving forward.
			if (GetSpeed() > 0f)
			{
				m_Add_Per = 1f;
			}
		}
		else
		{
			m_Add = speed;
			Init_AddPer();
		}
		AddHillParam();
		UpdateSpeedPer();
		m_Add *= GetPrivateSpeedPer();
		m_BodySpeed = m_Add * speed_add_per * cGameMgr.Instance.MgrUpdate_FPS;
		m_BodySpeedNoTimeScale = m_BodySpeed / cGameMgr.Instance.GameSpeed();
		m_BodySpeedNoTimeScale_Frame = m_BodySpeedNoTimeScale / cGameMgr.Instance.FramePer;
	}

	public void SpeedSave()
	{
		SaveSpeed = m_BodySpeed;
	}

	/// <summary>
	/// In normal play, UpdateSpeedPer copies the result back into m_Old_Add_Per, so each frame
	/// computes 1 + previous × 0.01: 1 → 1.01 → 1.0101, which settles at 1/0.99 ≈ 1.0101. Scripted
	/// speed pins it to 1.
	/// </summary>
	private void Init_AddPer()
	{
		if (mParentOrg.mBtlTrain.IsScriptSpeed())
		{
			m_Add_Per = 1f;
		}
		else
		{
			m_Add_Per = 1f + m_Old_Add_Per * 0.01f;
		}
	}

	private void AddHillParam()
	{
		if (mParentOrg.mBtlTrain.IsScriptSpeed())
		{
			m_Add_Per = 1f;
		}
	}

	/// <summary>
	/// For the CPU mode that drives top speed, the train's own add factor replaces the local one;
	/// in both branches the value is stored for the next Init_AddPer.
	/// </summary>
	private void UpdateSpeedPer()
	{
		if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_TOP_AND_SPEED)
		{
			m_Add_Per = mParentOrg.mBtlTrain.GetAddPer();
			m_Old_Add_Per = m_Add_Per;
		}
		else
		{
			m_Old_Add_Per = m_Add_Per;
		}
	}

	/// <summary>
	/// Steps the line-change blend and rotation offset before TrainBodyUpdate, so the fraction read
	/// when tracks move in the same frame is already current.
	/// </summary>
	public void StartTrainBodyUpdate(float update_speed)
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			m_pLineChangePer.UpDate(update_speed);
			LineChangeRotSub.UpDate(update_speed);
		}
	}

	/// <summary>
	/// Rail-triggered events (pending drift searches, tilt triggers and rear-jump triggers) are
	/// resolved first, against wheel positions from the previous frame. Then the spin, jump and
	/// bounce animations advance. Body placement comes last, in UpDateBodyParam.
	/// </summary>
	public void TrainBodyUpdate(float update_speed)
	{
		mTrainBodyData.UpdateProc(update_speed);
		ChkDriftRail(update_speed);
		ChkHurikoRail(update_speed);
		mTrainBodyData.UpdateHuriko(update_speed);
		m_RearJumpChk.UpDate(update_speed);
		ChkJumpRail();
		// Runs only while a Set_SideAngle spin is in progress; the resulting Z angle is applied to
		// BodyRotZ.
		if (!m_ZDir.IsStop())
		{
			m_ZDir.UpDate(update_speed);
			BodyRotZ.localRotation = Quaternion.Euler(0f, 0f, m_ZDir.Get());
		}
		// The front height goes to track 0 every frame. On the frame the jump ends, rain is
		// splashed, and a rail-triggered jump (LV_JUMP) lands the front track with sparks, sound
		// and a full bounce.
		if (!m_FrontJump.IsEnd())
		{
			m_FrontJump.UpDate(update_speed);
			m_FrontJumpPer.UpDate(update_speed);
			pTrack(0).SetJump(m_FrontJump.Get());
			mTrainBodyData.UpdateJump();
			if (m_FrontJump.IsEnd())
			{
				if (mTrainBodyData.RainRate > 0f)
				{
					SetWindowRain(2);
					ToNorm_WindowRain(2f);
				}
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_LV_JUMP))
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, is_flg: false);
					RideOnTrack(0);
					mParentOrg.PlayLideOn(m_OrgNo);
					Set_UpDown(1f);
				}
				else if (mParentOrg.IsOneTrack() && !ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
				{
					mParentOrg.PlayLideOn(m_OrgNo);
					if (mTrainBodyData.GetOneTrackDriftDir() == 0)
					{
						Set_UpDown(0.25f);
					}
					else
					{
						Set_UpDown(0.5f);
					}
					SetWheelFire_R(0.5f);
					SetWheelFire_L(0.5f);
					AddFire_L();
					AddFire_R();
				}
			}
		}
		// Single-track orgs have no track 1, so their rear height is animated but not applied to
		// any track.
		if (!m_RearJump.IsEnd())
		{
			m_RearJump.UpDate(update_speed);
			m_RearJumpPer.UpDate(update_speed);
			if (!mParentOrg.IsOneTrack())
			{
				pTrack(1).SetJump(m_RearJump.Get());
			}
			if (m_RearJump.IsEnd())
			{
				if (mTrainBodyData.RainRate > 0f)
				{
					SetWindowRain(2);
					ToNorm_WindowRain(2f);
				}
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_LV_JUMP))
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_JMP_B_TRACK, is_flg: false);
					RideOnTrack(1);
					mParentOrg.PlayLideOn(m_OrgNo);
					Set_UpDown(1f);
				}
			}
		}
		// Clash flight ends only when both jumps have finished, which is why ClashFryEnd is not
		// called from either landing branch above.
		if (m_FrontJump.IsEnd() && m_RearJump.IsEnd())
		{
			if (IsClashFry > 0f || ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY, eTrailBtlFlg.eTBF_CLASH_CAM_TAGE))
			{
				ClashFryEnd();
			}
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_LV_JUMP))
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_LV_JUMP, is_flg: false);
			}
		}
		if (!m_Body_UpDown.IsEnd())
		{
			m_Body_UpDown.UpDate(update_speed);
			mTrainBodyData.UpdateUpDown();
		}
		if (!m_Body_LR.IsEnd())
		{
			m_Body_LR.UpDate(update_speed);
		}
		// Under this manager flag, rain particles go back to rate 1 only while the body is fully
		// settled: no drift, no bounce, no roll and no jump.
		if (cGameMgr.Instance.FlgChk(2u))
		{
			if (!ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && m_Body_UpDown.IsEnd() && m_Body_LR.IsEnd() && m_FrontJump.IsEnd() && m_RearJump.IsEnd() && mTrainBodyData.RainRate > 0f)
			{
				mTrainBodyData.RateRainParticle(1f, is_on: true);
			}
			if (wnd_rain_norm_time > 0f)
			{
				wnd_rain_norm_time -= update_speed;
				if (wnd_rain_norm_time <= 0f && mTrainBodyData.RainRate > 0f)
				{
					SetWindowRain(1);
				}
			}
		}
		if (NoFryTime > 0f)
		{
			NoFryTime -= update_speed;
		}
		// A finished spin ends at a multiple of 360 (for example 0 → -360), so snapping it to 0
		// gives the same look and keeps the next Set_SideAngle from starting far from zero.
		if (!ChkBtlFlg(eTrailBtlFlg.eTBF_TRACK_MOVE) && m_ZDir.Get() != 0f && m_ZDir.IsStop())
		{
			m_ZDir.Set(0f);
		}
		// While DOSAN_SKY is set, tracks and body are not moved here at all.
		if (!ChkBtlFlg(eTrailBtlFlg.eTBF_DOSAN_SKY))
		{
			UpDateBodyParam(update_speed);
		}
	}

	public void LateUpdateProc(float update_speed)
	{
		mTrainBodyData.LateUpdateProc(update_speed);
	}

	public void LateUpdateProc_Sync(float update_speed)
	{
		mTrainBodyData.LateUpdateProc_Sync(update_speed);
		AmbHitChk(update_speed);
	}

	/// <summary>
	/// Recomputes drift and rail flags, moves each track, then places the body and the camera
	/// target, checks derailment, and finally updates the pantograph and track fire. The flags must
	/// be fresh before the tracks move because AddTrack and the blends below read them.
	/// </summary>
	private void UpDateBodyParam(float update_speed)
	{
		ChkBtlFlg(eTrailBtlFlg.eTBF_DOSAN_ENABLE, eTrailBtlFlg.eTBF_DOSAN_SKY);
		mTrainBodyData.mBodyAudio.volume = cGameMgr.Instance.SoundVol();
		ChkDrift();
		ChkRailFlg();
		if (cGameMgr.Instance.FlgChk(4u))
		{
			ChkRailFlgEx();
		}
		// A line change finishes only after the blend has stopped and both jumps have landed, so a
		// car that is still airborne stays attached to the drift track.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK) && m_pLineChangePer.IsStop() && m_FrontJump.IsEnd() && m_RearJump.IsEnd())
		{
			ChangeLineEnd();
		}
		// The one-wheel sideways offset and hop advance while in a one-wheel drift or an out run.
		// EndOneDrift runs on the frame the offset stops, whether it stopped at zero or at a side.
		if (IsOneWheelDrift() || IsOutRun())
		{
			if (!m_OneWheelDriftX.IsStop())
			{
				m_OneWheelXPer.UpDate(update_speed);
				m_OneWheelDriftX.UpDate(update_speed);
				if (m_OneWheelDriftX.IsStop())
				{
					EndOneDrift();
				}
			}
		}
		SetTrackFireFlg(update_speed);
		// clash_lv becomes the highest clash level among the tracks this frame: 0 restores the
		// private speed, 1 starts a 10-frame slow-down and 2 a 5-frame one.
		local_pos = Vector3.zero;
		clash_lv = 0;
		front_drift = false;
		for (int i = 0; i < m_Track.Length; i++)
		{
			pTrack(i).AddTrack(update_speed, GetSpeed(), mParentOrg.IsPosUpdate, GetLineChangePer());
			if (pTrack(i).ClashLv > clash_lv)
			{
				clash_lv = pTrack(i).ClashLv;
			}
			pTrack(i).TrackUpdate(update_speed, is_top_track: true);
			// Without an active drift track there is no blend. A single-track car still caches the
			// front track's rotation, because body placement below uses onedrift_track_rot.
			if (!(DriftTrack != null) || !DriftTrack.gameObject.activeSelf)
			{
				if (mParentOrg.IsOneTrack())
				{
					onedrift_track_rot = pTrack(0).CenterPos.transform.rotation;
				}
				continue;
			}
			// The spring offset is lifted by the front jump height, so the blended body follows
			// the hop.
			local_pos.y = m_FrontJump.Get();
			// Front change: the drift track advances as a second, non-top track, and TrackSpring
			// places the body between track 0 and the drift track by the change fraction. At 0.5
			// the body sits halfway, and the track model rotation is blended the same way.
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK) && i == 0)
			{
				DriftTrack.AddTrack(update_speed, GetSpeed(), mParentOrg.IsPosUpdate, GetLineChangePer());
				DriftTrack.TrackUpdate(update_speed, is_top_track: false);
				TrackSpring.Set(pTrack(0).BodyPos.transform, DriftTrack.BodyPos.transform, local_pos, GetLineChangePer());
				pTrack(0).mTrackMdlData.transform.rotation = Quaternion.Lerp(pTrack(0).MdlTree.transform.rotation, DriftTrack.MdlTree.transform.rotation, GetLineChangePer());
				if (mParentOrg.IsOneTrack())
				{
					onedrift_track_pos = TrackSpring.Pos;
					onedrift_track_rot = pTrack(0).CenterPos.transform.rotation;
				}
				else
				{
					front_drift = true;
				}
			}
			else if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_B_TRACK) && i == 1)
			{
				DriftTrack.AddTrack(update_speed, GetSpeed(), mParentOrg.IsPosUpdate, GetLineChangePer());
				DriftTrack.TrackUpdate(update_speed, is_top_track: false);
				mTrackSpring.MathPos(pTrack(1).BodyPos.transform.position, DriftTrack.BodyPos.transform.position, local_pos, GetLineChangePer(), pTrack(0).BodyPos, 0.5f, pTrack(1).GetTrackLength(), pTrack(1).GetTrackLength() - 0.05f);
				pTrack(1).mTrackMdlData.transform.rotation = Quaternion.Lerp(pTrack(1).MdlTree.transform.rotation, DriftTrack.MdlTree.transform.rotation, GetLineChangePer());
			}
		}
		// For a two-track front change, the rear track is re-centred on the spring position so the
		// back of the car follows the front as it slides over.
		if (front_drift)
		{
			pTrack(1).ChangePosCenter(TrackSpring.Pos);
		}
		if (clash_lv == 0)
		{
			ToFull_PrivateSpeed();
		}
		else
		{
			ToStop_PrivateSpeed(clash_lv == 2);
		}
		// Jump tilt is skipped during line changes and clash flights. During a front jump the
		// front track is tilted toward track 1's centre rotation by the jump fraction, except on
		// one wheel, where it is held level.
		if ((!(DriftTrack != null) || !DriftTrack.gameObject.activeSelf) && !ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY))
		{
			if (!mParentOrg.IsOneTrack())
			{
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK) || !m_OneWheelDriftX.IsStop())
				{
					if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
					{
						pTrack(0).TrackJumpRot.localRotation = Quaternion.identity;
					}
					else
					{
						pTrack(0).TrackJumpRot.localRotation = Quaternion.Lerp(Quaternion.identity, pTrack(1).CenterRot.transform.localRotation, m_FrontJumpPer.Get());
					}
				}
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_B_TRACK))
				{
					pTrack(1).TrackJumpRot.localRotation = Quaternion.Lerp(Quaternion.identity, pTrack(1).CenterRot.transform.localRotation, m_RearJumpPer.Get());
				}
			}
		}
		// Body placement: a rear change follows the spring's look transform, a single-track front
		// change uses the cached spring pose, and every other case uses the last track's centre.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_B_TRACK) && DriftTrack != null)
		{
			BodyPos.transform.position = mTrackSpring.LookPos.position;
			BodyPos.transform.rotation = mTrackSpring.LookPos.rotation;
		}
		else if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK) && mParentOrg.IsOneTrack())
		{
			BodyPos.transform.position = onedrift_track_pos;
			BodyPos.transform.rotation = onedrift_track_rot;
		}
		else
		{
			BodyPos.transform.position = pTrack(m_Track.Length - 1).CenterPos.transform.position;
			if (mParentOrg.IsOneTrack())
			{
				BodyPos.transform.rotation = onedrift_track_rot;
			}
			else
			{
				BodyPos.transform.rotation = pTrack(m_Track.Length - 1).CenterPos.transform.rotation;
			}
		}
		// The bounce height and roll are layered on BodyDir after BodyPos is placed; x and z of
		// local_pos stay zero from the reset above.
		local_pos.y = m_Body_UpDown.Get();
		BodyDir.localPosition = local_pos;
		BodyDir.localRotation = Quaternion.Euler(0f, 0f, m_Body_LR.Get());
		// During a change, ToCamTarget moves at the drift track's speed and the camera point is
		// blended between the two targets by the change fraction; otherwise it is CamTarget's
		// point alone.
		if (CamTarget != null)
		{
			CamTarget.AddSpeed(pTrack(0).TrackAddSpeed);
			if (ToCamTarget != null && ToCamTarget.isActiveAndEnabled)
			{
				if (DriftTrack != null && DriftTrack.gameObject.activeSelf)
				{
					ToCamTarget.AddSpeed(DriftTrack.TrackAddSpeed);
				}
				else
				{
					ToCamTarget.AddSpeed(GetSpeed());
				}
				CamTargetPos = Vector3.Lerp(CamTarget.CamPos.position, ToCamTarget.CamPos.position, GetLineChangePer());
			}
			else
			{
				CamTargetPos = CamTarget.CamPos.position;
			}
		}
		ChkOut(update_speed);
		if (m_Panta != null)
		{
			m_Panta.UpdatePanta(GetSpeedNoTimeScale_Frame());
		}
		for (int j = 0; j < m_Track.Length; j++)
		{
			pTrack(j).FireUpdate(update_speed);
		}
	}

	public void UpDateBodyParam_NoSync(float update_speed)
	{
		for (int i = 0; i < m_Track.Length; i++)
		{
			pTrack(i).FireUpdate_Audio(update_speed);
		}
		if (mTrainAura != null)
		{
			mTrainAura.AuraUpdate(update_speed);
		}
	}

	/// <summary>
	/// Returns at once unless this is a forced re-clash or the offset is heading to a side (end
	/// value not 0). Otherwise the wheel is sent back to the rails over ChangeFrame, with a hop
	/// from its current height to Jump/2, a small 0.05 front jump, and ONE_CLASH set so EndOneDrift
	/// plays the clash landing.
	/// </summary>
	private void ClashOneWheel(bool is_reclash = false)
	{
		if (!is_reclash && m_OneWheelDriftX.m_End == 0f)
		{
			return;
		}
		mTrainBodyData.RateRainParticle(3f, is_on: true);
		if (mTrainBodyData.RainRate > 0f)
		{
			SetWindowRain(2);
			ToNorm_WindowRain(2f);
		}
		cGameMgr.Instance.AddFreeModePoint(3, TimeGetBonus.eTimeGet.Stanp);
		mParentOrg.PlayOneClash();
		m_OneWheelDriftX.Set(cInter.eInter.eSub, 0f, mOrgInfo.pNotch_Info.ChangeFrame);
		float num = m_OneWheelXPer.Get();
		m_OneWheelXPer.Set(0, cInter.eInter.eSub, num, mOrgInfo.pNotch_Info.Jump / 2f, mOrgInfo.pNotch_Info.ChangeFrame / 2f);
		m_OneWheelXPer.Set(1, cInter.eInter.eAdd, mOrgInfo.pNotch_Info.Jump / 2f, 0f, mOrgInfo.pNotch_Info.ChangeFrame / 2f);
		m_OneWheelXPer.ReStart();
		SetFrontJump(0.05f, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
		SetBtlFlg(eTrailBtlFlg.eTBF_ONE_CLASH, is_flg: true);
		mTrainBodyData.ClashOneWheel();
	}

	/// <summary>
	/// Reads the flags of the parent rail under the front wheel. The first two checks run every
	/// frame. Everything after the RailIndex comparison runs only on the frame the front wheel
	/// crosses onto a new parent rail.
	/// </summary>
	private void ChkRailFlg()
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT) && pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(6) && !mParentOrg.IsOneTrack())
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY, is_flg: true);
		}
		// Checked only while the one-wheel offset is past ±3 and its target is not zero, so a
		// wheel still rising or already returning does not clash. BoneNo/100 is the lane index
		// within the parent rail, so BoneNo < 100 means lane 0.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && m_OneWheelDriftX.GetLast() != 0f && (m_OneWheelDriftX.Get() > 3f || m_OneWheelDriftX.Get() < -3f))
		{
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(23))
			{
				ClashOneWheel();
			}
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(21) && pTrack(0).FrontWheel.NowRail.BoneNo < 100)
			{
				ClashOneWheel();
			}
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(22) && pTrack(0).FrontWheel.NowRail.BoneNo > 0)
			{
				ClashOneWheel();
			}
		}
		if (FrontWheeleRail == pTrack(0).FrontWheel.NowRail.Parent.RailIndex)
		{
			return;
		}
		// BRIDGE is cleared and then set from the new rail, so it always reflects only the rail
		// just entered.
		OldFrontWheeleRail = FrontWheeleRail;
		FrontWheeleRail = pTrack(0).FrontWheel.NowRail.Parent.RailIndex;
		SetBtlFlg(eTrailBtlFlg.eTBF_BRIDGE, is_flg: false);
		if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(1))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_BRIDGE, is_flg: true);
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT) && pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(6) && !mParentOrg.IsOneTrack())
		{
			ClashStop();
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && m_OneWheelDriftX.GetLast() != 0f && (m_OneWheelDriftX.Get() > 3f || m_OneWheelDriftX.Get() < -3f))
		{
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(23))
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY, is_flg: true);
			}
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(21) && pTrack(0).FrontWheel.NowRail.BoneNo < 100)
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY, is_flg: true);
			}
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(22) && pTrack(0).FrontWheel.NowRail.BoneNo > 0)
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY, is_flg: true);
			}
		}
		// Only the lead car (org 0) fires event jumps, so one jump event is not sent once per car.
		if (m_OrgNo == 0 && pTrack(0).FrontWheel.NowRail.Parent.DosanData != null && pTrack(0).FrontWheel.NowRail.Parent.DosanData.event_type == 10)
		{
			mParentOrg.EventJump(pTrack(0).FrontWheel.NowRail.Parent.DosanData);
		}
		// Both the new and the previous rail must resolve. The lead car of a block-checking org
		// reports a block change only when the block number differs.
		if (cGameMgr.Instance.mRailMgr.GetRail(FrontWheeleRail) != null && cGameMgr.Instance.mRailMgr.GetRail(OldFrontWheeleRail) != null)
		{
			if (mParentOrg.IsBlockCheker && m_OrgNo == 0)
			{
				if (FrontWheeleRail >= 0 && OldFrontWheeleRail >= 0)
				{
					if (cGameMgr.Instance.mRailMgr.GetRail(FrontWheeleRail).BlockNo != cGameMgr.Instance.mRailMgr.GetRail(OldFrontWheeleRail).BlockNo)
					{
						cGameMgr.Instance.mRailMgr.mRailBlockMgr.ChangeBlock(Dir, cGameMgr.Instance.mRailMgr.GetRail(FrontWheeleRail).BlockNo);
					}
				}
				else if (FrontWheeleRail >= 0)
				{
					cGameMgr.Instance.mRailMgr.mRailBlockMgr.ChangeBlock(Dir, cGameMgr.Instance.mRailMgr.GetRail(FrontWheeleRail).BlockNo);
				}
			}
			// Jump flags left over from a finished jump are cleared on the rail change.
			if (m_FrontJump.IsEnd())
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, is_flg: false);
			}
			if (m_RearJump.IsEnd())
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_JMP_B_TRACK, is_flg: false);
			}
		}
	}

	/// <summary>
	/// CPU-driven lead car only, and called only under a manager flag. It turns rail flags into
	/// lane changes, tilt steps and single-track drifts. The lane index is BoneNo/100 compared
	/// against RailCnt - 1: with RailCnt 3 and BoneNo 150, lane 1 &lt; 2, so the car is not on the
	/// last lane and takes the branch that moves toward it.
	/// </summary>
	private void ChkRailFlgEx()
	{
		if (mParentOrg.mBtlTrain.m_Controll != BtlTrain.eControll.eCONT_CPU || m_OrgNo != 0)
		{
			return;
		}
		if (!ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK) && !ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK))
		{
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(24) && !ChkBtlFlg(eTrailBtlFlg.eTBF_L_MOVE, eTrailBtlFlg.eTBF_BR_MOVE) && (!mParentOrg.IsOneTrack() || !ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, eTrailBtlFlg.eTBF_1TRACK_DRIFT_R)))
			{
				// On a single-lane rail the other side is tried only when the first side's check
				// returns false.
				if (pTrack(0).FrontWheel.NowRail.Parent.RailCnt == 1)
				{
					if (!mParentOrg.ChkLeft_Rail(m_OrgNo, 0f))
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
					}
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT))
				{
					if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE))
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
					}
					else if (ChkBtlFlg(eTrailBtlFlg.eTBF_BL_MOVE))
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
					}
				}
				else if (Dir > 0)
				{
					if (pTrack(0).FrontWheel.NowRail.BoneNo / 100 < pTrack(0).FrontWheel.NowRail.Parent.RailCnt - 1)
					{
						if (mParentOrg.IsOneTrack())
						{
							mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
						}
						else
						{
							mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
						}
					}
					else
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
					}
				}
				else if (pTrack(0).FrontWheel.NowRail.BoneNo / 100 < pTrack(0).FrontWheel.NowRail.Parent.RailCnt - 1)
				{
					mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
				}
				else if (mParentOrg.IsOneTrack())
				{
					mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
				}
				else
				{
					mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
				}
			}
			// Rail flag 8 sets a full tilt step when the notch defines any; otherwise it asks for
			// a left change with -1 as the second argument.
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(8) && !ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L))
			{
				if (mOrgInfo.pNotch_Info.HurikoCnt != 0)
				{
					SetHuriko(mOrgInfo.pNotch_Info.HurikoCnt);
				}
				else
				{
					mParentOrg.ChkLeft_Rail(m_OrgNo, -1f);
				}
			}
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(25) && !ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_BL_MOVE) && (!mParentOrg.IsOneTrack() || !ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, eTrailBtlFlg.eTBF_1TRACK_DRIFT_R)))
			{
				if (pTrack(0).FrontWheel.NowRail.Parent.RailCnt == 1)
				{
					if (!mParentOrg.ChkRight_Rail(m_OrgNo, 0f))
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
					}
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT))
				{
					if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_MOVE))
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
					else if (ChkBtlFlg(eTrailBtlFlg.eTBF_BR_MOVE))
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
					}
				}
				else if (Dir > 0)
				{
					if (pTrack(0).FrontWheel.NowRail.BoneNo / 100 < pTrack(0).FrontWheel.NowRail.Parent.RailCnt - 1)
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
					else if (mParentOrg.IsOneTrack())
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
					else
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
					}
				}
				else if (pTrack(0).FrontWheel.NowRail.BoneNo / 100 < pTrack(0).FrontWheel.NowRail.Parent.RailCnt - 1)
				{
					if (mParentOrg.IsOneTrack())
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
					else
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
					}
				}
				else
				{
					mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
				}
			}
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(9) && !ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
			{
				if (mOrgInfo.pNotch_Info.HurikoCnt != 0)
				{
					SetHuriko(-mOrgInfo.pNotch_Info.HurikoCnt);
				}
				else
				{
					mParentOrg.ChkRight_Rail(m_OrgNo, -1f);
				}
			}
			// Rail flag 26 picks a side from the CPU flags, with Dir deciding which of left and
			// right that means. Single-track orgs then start a drift with direction 0.
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(26))
			{
				if (mParentOrg.IsOneTrack())
				{
					if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(4u))
					{
						if (Dir > 0)
						{
							mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
						}
						else
						{
							mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
						}
					}
					else if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(2u))
					{
						if (Dir > 0)
						{
							mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
						}
						else
						{
							mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
						}
					}
					OneTrackDrift(0, mParentOrg.mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame, mParentOrg.mBtlTrain.OrgInfo.pNotch_Info.Jump);
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_BL_MOVE))
				{
					if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(2u))
					{
						if (Dir > 0)
						{
							mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
						}
						else
						{
							mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
						}
					}
					else if (Dir > 0)
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
					}
					else
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
					}
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_BR_MOVE))
				{
					if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(4u))
					{
						if (Dir > 0)
						{
							mParentOrg.ChkRight_Rail(m_OrgNo, 1f);
						}
						else
						{
							mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
						}
					}
					else if (Dir > 0)
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
					}
					else
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 1f);
					}
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE))
				{
					if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(4u))
					{
						if (Dir > 0)
						{
							mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
						}
						else
						{
							mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
						}
					}
					else if (Dir > 0)
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
					}
					else
					{
						mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
					}
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_MOVE))
				{
					if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(2u))
					{
						if (Dir > 0)
						{
							mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
						}
						else
						{
							mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
						}
					}
					else if (Dir > 0)
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
					else
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
				}
			}
			// Rail flag 10 returns the tilt to 0 and asks a one-wheel car to come down; OneDrift
			// refuses if the car is airborne or changing lines.
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(10))
			{
				if (mOrgInfo.pNotch_Info.HurikoCnt != 0)
				{
					mParentOrg.SetHuriko(0);
				}
				if (IsOneWheelDrift())
				{
					OneDrift(0);
				}
			}
			if (pTrack(0).FrontWheel.NowRail.Parent.mRailFlg.ChkFlg(30) && !ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK) && !ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK))
			{
				if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(4u))
				{
					if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_L_MOVE) || pTrack(0).FrontWheel.NowRail.BoneNo / 100 < pTrack(0).FrontWheel.NowRail.Parent.RailCnt - 1)
					{
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
				}
				else if (mParentOrg.mBtlTrain.m_CPUProc != null && mParentOrg.mBtlTrain.m_CPUProc.ChkFlg(2u) && (ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_L_MOVE) || pTrack(0).FrontWheel.NowRail.BoneNo / 100 >= pTrack(0).FrontWheel.NowRail.Parent.RailCnt - 1))
				{
					mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
				}
			}
		}
		// Automatic tilt from curvature, used only when the car is on its rails and the org allows
		// any tilt. For example, with HurikoCnt 3, curvature 2 and Dir 1 the value is -3; between
		// -1.5 and 1.5 it is 0. Every car is told only when the value changes.
		if (!ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT, eTrailBtlFlg.eTBF_CLASH_FLY) && !ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && !ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK) && !ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK) && mParentOrg.GetMaxHuriko() != 0)
		{
			old_huriko = GetHuriko();
			if (pTrack(0).GetCurv(0) * (float)Dir > 1.5f)
			{
				SetHuriko(-mOrgInfo.pNotch_Info.HurikoCnt);
			}
			else if (pTrack(0).GetCurv(0) * (float)Dir < -1.5f)
			{
				SetHuriko(mOrgInfo.pNotch_Info.HurikoCnt);
			}
			else
			{
				SetHuriko(0);
			}
			if (GetHuriko() != old_huriko)
			{
				mParentOrg.SetHurikoAll(GetHuriko());
			}
		}
	}

	/// <summary>
	/// Starts, animates and ends derailment. The side is mirrored when the org runs backwards. ATK
	/// flags set by collisions force an out run on the next call, and the accumulated push triggers
	/// one once it reaches the ±NowOutRun clamp set in MathOutParam.
	/// </summary>
	public void OutRunProc(float update_speed)
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_ATK))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_L_ATK, is_flg: false);
			if (!IsOutRun())
			{
				if (mParentOrg.IsBack())
				{
					L_Out();
				}
				else
				{
					R_Out();
				}
			}
		}
		else if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_ATK))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_R_ATK, is_flg: false);
			if (!IsOutRun())
			{
				if (mParentOrg.IsBack())
				{
					R_Out();
				}
				else
				{
					L_Out();
				}
			}
		}
		if (!ChkBtlFlg(eTrailBtlFlg.eTBF_NO_OUTRUN) && !IsOutRun())
		{
			if (m_OutParam >= mParentOrg.NowOutRun)
			{
				if (mParentOrg.IsBack())
				{
					R_Out();
				}
				else
				{
					L_Out();
				}
			}
			else if (m_OutParam <= 0f - mParentOrg.NowOutRun)
			{
				if (mParentOrg.IsBack())
				{
					L_Out();
				}
				else
				{
					R_Out();
				}
			}
		}
		if (m_OutRunFrame > 0f)
		{
			m_OutRunFrame -= update_speed;
		}
		// A script-driven out run copies its pose directly to every track's out bone, replacing
		// the animated pose below.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_SCRIPT_OUTRUN))
		{
			for (int i = 0; i < m_Track.Length; i++)
			{
				pTrack(i).OutBone.localPosition = cGameMgr.Instance.mComicMgr.mScriptEngine.SCOutrunPos;
				pTrack(i).OutBone.localRotation = Quaternion.Euler(cGameMgr.Instance.mComicMgr.mScriptEngine.SCOutrunRot);
			}
		}
		else if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_OUT, eTrailBtlFlg.eTBF_L_OUT, eTrailBtlFlg.eTBF_OUTRUN_JUMP) || IsOneWheelDrift())
		{
			if (!m_OutRunPos.IsStop())
			{
				m_OutRunPos.UpDate(update_speed);
			}
			if (!m_OutRunAngle.IsStop())
			{
				m_OutRunAngle.UpDate(update_speed);
			}
			for (int j = 0; j < m_Track.Length; j++)
			{
				track_v.x = GetTrackOutRunPosX(j);
				track_v.y = GetTrackOutRunPosY(j);
				pTrack(j).OutBone.localPosition = track_v;
			}
		}
		// Once the out-run time is used up and the slide has finished, there are two cases. If the
		// tracks are still offset and the car is moving, a return slide to zero with a jump
		// starts. If the offset is already zero (the return is done), the car lands: bounce, roll,
		// reset push values, clear the wheel and out-run flags, sparks on both sides, and out
		// bones zeroed.
		if (IsOutRun() && !(m_OutRunFrame > 0f) && m_OutRunPos.IsStop())
		{
			if (m_OutRunPos.Get_X() != 0f)
			{
				if (GetSpeed() != 0f)
				{
					if (IsOneWheelDrift())
					{
						StartOneDrift(0, is_out: true);
					}
					m_OutRunPos.Set(cInter.eInter.eFlat, Vector3.zero, mOrgInfo.pNotch_Info.OutRun_JumpFrame);
					m_OutRunAngle.Set(cInter.eInter.eFlat, 0f, mOrgInfo.pNotch_Info.OutRun_JumpFrame);
					if (!ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY))
					{
						mParentOrg.PlayJump(m_OrgNo, 0);
						SetFrontJump(mOrgInfo.pNotch_Info.OutRun_Jump_Hight, mOrgInfo.pNotch_Info.OutRun_JumpFrame, is_sound: false);
						SetRearJump(mOrgInfo.pNotch_Info.OutRun_Jump_Hight, mOrgInfo.pNotch_Info.OutRun_JumpFrame, is_sound: false);
						SetBtlFlg(eTrailBtlFlg.eTBF_OUTRUN_JUMP, is_flg: true);
					}
				}
			}
			else
			{
				Set_UpDown(1f);
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_OUT))
				{
					Set_BodyLR(-1f);
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_OUT))
				{
					Set_BodyLR(1f);
				}
				m_OutParam = 0f;
				m_OutPer = 0f;
				m_OutFrame = 0f;
				m_RailOutParam = 0f;
				SetBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL, eTrailBtlFlg.eTBF_L_WHEEL, eTrailBtlFlg.eTBF_RET_WHEEL, is_flg: false);
				SetBtlFlg(eTrailBtlFlg.eTBF_R_OUT, eTrailBtlFlg.eTBF_L_OUT, eTrailBtlFlg.eTBF_OUTRUN_JUMP, is_flg: false);
				SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK, is_flg: false);
				SetWheelFire_R(0.5f);
				SetWheelFire_L(0.5f);
				AddFire_L();
				AddFire_R();
				for (int k = 0; k < m_Track.Length; k++)
				{
					pTrack(k).OutBone.localPosition = Vector3.zero;
				}
				mParentOrg.PlayLideOn(m_OrgNo);
			}
		}
	}

	/// <summary>
	/// A hit during a line change or jump sets CLASH_LINE_CNG, which makes SetLineChange run the
	/// blend back toward 0 and makes ChangeLineEnd leave the car on its original rail. An airborne
	/// car's jumps are reissued at full height.
	/// </summary>
	public void BodyClash()
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK) || ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_LINE_CNG, is_flg: true);
		}
		if (IsRailOut_OK())
		{
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK))
			{
				SetFrontJump(mOrgInfo.pNotch_Info.Jump, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
			}
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_B_TRACK))
			{
				SetRearJump(mOrgInfo.pNotch_Info.Jump, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
			}
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK))
		{
			SetLineChange(0, mOrgInfo.pNotch_Info.ChangeFrame);
		}
		else if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			SetLineChange(1, mOrgInfo.pNotch_Info.ChangeFrame);
		}
	}

	/// <summary>
	/// While IsRailOut_OK is true (airborne, changing lines or similar), no new push is taken and
	/// the existing values only change through MathOutParam. Example: raw push 0.4 while drifting
	/// gives 0.02; at speed 3 that becomes 0.06, and MathOutParam's × FPS 60 makes it 3.6.
	/// </summary>
	private void ChkOut(float update_speed)
	{
		if (IsRailOut_OK())
		{
			m_RailOutParam = 0f;
			MathOutParam(update_speed);
			if (TrackCol != null && m_OrgNo == 0)
			{
				TrackCol.UpdatePos();
			}
			return;
		}
		if (TrackCol != null && GetSpeed() > 0f)
		{
			m_RailOutParam = TrackCol.ChkOut(GetSpeedNoTimeScale());
		}
		if (IsDrift() || IsOneWheelDrift())
		{
			m_RailOutParam *= 0.05f;
		}
		// This factor stacks with the one above, so a drifting car in a drifting lead org ends at
		// 0.05 × 0.05 = 0.0025 of the raw push.
		if (IsTopDrift() || IsTopOneWheelDrift())
		{
			m_RailOutParam *= 0.05f;
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_FIRE_BREAKE))
		{
			m_RailOutParam *= mOrgInfo.pNotch_Info.Breake_Out_Pow;
		}
		if (m_RailOutParam > mOrgInfo.pNotch_Info.MaxOutParam)
		{
			m_RailOutParam = mOrgInfo.pNotch_Info.MaxOutParam;
		}
		else if (m_RailOutParam < 0f - mOrgInfo.pNotch_Info.MaxOutParam)
		{
			m_RailOutParam = 0f - mOrgInfo.pNotch_Info.MaxOutParam;
		}
		// Multiplying by the absolute speed makes a faster car build up derailment push faster, in
		// either direction of travel.
		if (GetSpeedNoTimeScale() > 0f)
		{
			m_RailOutParam *= GetSpeedNoTimeScale();
		}
		else
		{
			m_RailOutParam *= 0f - GetSpeedNoTimeScale();
		}
		MathOutParam(update_speed);
	}

	/// <summary>
	/// Converts the push to per-second, counts down the fit-fire timers, adds the push into
	/// m_OutParam, derives m_OutPer and the wheel flags, and starts or finishes the wheel-return
	/// bank. Example: m_OutParam 50, NowOutRun 100 and FitPer 1 give m_OutPer 0.5, which is above
	/// 0.25, so L_WHEEL is set.
	/// </summary>
	private void MathOutParam(float update_speed)
	{
		m_RailOutParam *= cGameMgr.Instance.MgrUpdate_FPS;
		if (m_Out_R_FitFrame > 0f)
		{
			m_Out_R_FitFrame -= update_speed;
			if (m_Out_R_FitFrame <= 0f)
			{
				m_Out_R_FitFrame = 0f;
				SetBtlFlg(eTrailBtlFlg.eTBF_FIT_R_FIRE, is_flg: false);
			}
		}
		if (m_Out_L_FitFrame > 0f)
		{
			m_Out_L_FitFrame -= update_speed;
			if (m_Out_L_FitFrame <= 0f)
			{
				m_Out_L_FitFrame = 0f;
				SetBtlFlg(eTrailBtlFlg.eTBF_FIT_L_FIRE, is_flg: false);
			}
		}
		// While the push is within ±0.3, m_OutFrame rises toward its 0.5 cap; a stronger push
		// makes it decay.
		if (m_RailOutParam <= 0.3f && m_RailOutParam >= 0f - 0.3f)
		{
			m_OutFrame += update_speed;
			if (m_OutFrame > 0.5f)
			{
				m_OutFrame = 0.5f;
			}
		}
		else if (m_OutFrame > 0f)
		{
			m_OutFrame -= update_speed;
			if (m_OutFrame < 0f)
			{
				m_OutFrame = 0f;
			}
		}
		// On one wheel, curvature toward the raised side on this wheel and the wheel ahead sets
		// the opposite ATK flag unless the car is already moving that way; OutRunProc then forces
		// an out run.
		if (!IsRailOut_OK())
		{
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
			{
				if (pTrack(0).FrontWheel.GetCarb_Y() * (float)Dir < 0f && (pTrack(0).FrontWheel.PrevWheel == null || pTrack(0).FrontWheel.PrevWheel.GetCarb_Y() * (float)Dir < 0f))
				{
					ChkSetBtlFlg(eTrailBtlFlg.eTBF_L_MOVE, eTrailBtlFlg.eTBF_L_ATK);
				}
			}
			else if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && pTrack(0).FrontWheel.GetCarb_Y() * (float)Dir > 0f && (pTrack(0).FrontWheel.PrevWheel == null || pTrack(0).FrontWheel.PrevWheel.GetCarb_Y() * (float)Dir > 0f))
			{
				ChkSetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_R_ATK);
			}
		}
		m_OutParam += m_RailOutParam * cGameMgr.Instance.GameSpeed();
		if (mParentOrg.mBtlTrain != null && mParentOrg.mBtlTrain.ChkFlg(8388608uL))
		{
			m_RailOutParam *= 0.001f;
			m_OutParam = 0f;
		}
		if (m_OutParam > mParentOrg.NowOutRun)
		{
			m_OutParam = mParentOrg.NowOutRun;
		}
		else if (m_OutParam < 0f - mParentOrg.NowOutRun)
		{
			m_OutParam = 0f - mParentOrg.NowOutRun;
		}
		m_OutPer = m_OutParam * mParentOrg.FitPer / mParentOrg.NowOutRun;
		if (m_OutPer > 0.25f)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_L_WHEEL);
		}
		if (m_OutPer < -0.25f)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL);
		}
		// When the push and scripted tilt are both zero, the wheel flags are dropped. Unless a
		// return was running, a spark shows on the side that comes down.
		if (m_OutParam == 0f && m_ScriptKatarin.Get() == 0f)
		{
			if (!ChkBtlFlg(eTrailBtlFlg.eTBF_RET_WHEEL))
			{
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL))
				{
					SetWheelFire_L(0.5f);
					AddFire_L();
				}
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_WHEEL))
				{
					SetWheelFire_R(0.5f);
					AddFire_R();
				}
			}
			SetBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL, eTrailBtlFlg.eTBF_L_WHEEL, eTrailBtlFlg.eTBF_RET_WHEEL, is_flg: false);
			m_OutFrame = 0f;
		}
		// The scripted tilt drives the wheel flags at ±2 degrees. When it stops at zero it
		// finishes like a normal return, and the flag itself is cleared only if the target was
		// also zero.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_SCRIPT_KATARIN))
		{
			m_ScriptKatarin.UpDate(update_speed);
			if (m_ScriptKatarin.Get() > 2f)
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL);
			}
			if (m_ScriptKatarin.Get() < -2f)
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_L_WHEEL);
			}
			if (m_ScriptKatarin.IsStop() && m_ScriptKatarin.Get() == 0f)
			{
				if (m_ScriptKatarin.GetLast() == 0f)
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_SCRIPT_KATARIN, is_flg: false);
				}
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_WHEEL))
				{
					SetWheelFire_R(0.5f);
					Set_UpDown(0.5f);
					Set_BodyLR(-1f);
					AddFire_R();
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL))
				{
					SetWheelFire_L(0.5f);
					Set_UpDown(0.5f);
					Set_BodyLR(1f);
					AddFire_L();
				}
				m_OutParam = 0f;
				m_OutPer = 0f;
				m_OutFrame = 0f;
				m_RailOutParam = 0f;
				SetBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL, eTrailBtlFlg.eTBF_L_WHEEL, eTrailBtlFlg.eTBF_RET_WHEEL, is_flg: false);
			}
		}
		// A running return eases the bank to 0. When it stops, the bounce and roll are scaled by
		// ret_out_per and all push values are cleared.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_RET_WHEEL))
		{
			m_OutBank.UpDate(update_speed);
			if (m_OutBank.IsStop())
			{
				Set_UpDown(1f * ret_out_per);
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_WHEEL))
				{
					SetWheelFire_R(0.5f);
					Set_BodyLR((0f - 1f) * ret_out_per);
					AddFire_R();
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL))
				{
					SetWheelFire_L(0.5f);
					Set_BodyLR(1f * ret_out_per);
					AddFire_L();
				}
				m_OutParam = 0f;
				m_OutPer = 0f;
				m_OutFrame = 0f;
				m_RailOutParam = 0f;
				ret_out_per = 0f;
				SetBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL, eTrailBtlFlg.eTBF_L_WHEEL, eTrailBtlFlg.eTBF_RET_WHEEL, is_flg: false);
			}
		}
		else if (mParentOrg.mBtlTrain.m_Breake_Frame > 0f && mParentOrg.mBtlTrain.m_Breake_Frame < 0.1f)
		{
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL, eTrailBtlFlg.eTBF_L_WHEEL))
			{
				bank = m_OutPer * 15f;
				if (GetSpeedNoTimeScale_Frame() < 1f)
				{
					bank *= GetSpeedNoTimeScale_Frame();
				}
				SetBtlFlg(eTrailBtlFlg.eTBF_RET_WHEEL);
				SetOutPer(m_OutPer * 2f);
				m_OutBank.Set(cInter.eInter.eAdd, bank, 0f, Mathf.Max(0.3f, m_OutPer));
			}
		}
		else if (m_OutFrame >= 0.5f)
		{
			bank = m_OutPer * 15f;
			if (GetSpeedNoTimeScale_Frame() < 1f)
			{
				bank *= GetSpeedNoTimeScale_Frame();
			}
			SetBtlFlg(eTrailBtlFlg.eTBF_RET_WHEEL);
			SetOutPer(m_OutPer * 2f);
			m_OutBank.Set(cInter.eInter.eAdd4, bank, 0f, 1f);
		}
	}

	private void ChkSetBtlFlg(eTrailBtlFlg chk_flg, eTrailBtlFlg set_flg)
	{
		if (!ChkBtlFlg(chk_flg))
		{
			SetBtlFlg(set_flg);
		}
	}

	/// <summary>
	/// Only the upper bound is clamped; a negative value passes through and flips the sign of the
	/// later bounce and roll.
	/// </summary>
	private void SetOutPer(float p)
	{
		ret_out_per = p;
		if (ret_out_per > 1f)
		{
			ret_out_per = 1f;
		}
	}

	/// <summary>
	/// Places the car on a rail and resets it through InitPos. A trailing car (org &gt; 0) that
	/// does not copy another track gets a checker that holds it parent_length behind the targets.
	/// </summary>
	public void InitRailPos(RailPos r, float parent_length, Transform target, Transform target_to)
	{
		ParentBodyLength = parent_length;
		pTrack(0).InitRailPos(r);
		InitPos();
		if (CamTarget != null)
		{
			UpdateCamTargetPos();
		}
		if (m_OrgNo > 0 && pTrack(0).CopyParentTrack == null)
		{
			pTrack(0).CreateBodyLengthChecker(ParentBodyLength, target, target_to);
		}
	}

	public void InitRailBank()
	{
		for (int i = 0; i < m_Track.Length; i++)
		{
			pTrack(i).InitRailBank();
		}
	}

	/// <summary>
	/// Full reset before play: flags, 3 s of fly immunity, bounce and fire timers. Each track is
	/// snapped with a zero time step. FrontWheeleRail is seeded here so ChkRailFlg does not treat
	/// the first frame as a rail change.
	/// </summary>
	private void InitPos()
	{
		InitBtlParam();
		SetNoFryTime(3f);
		InitBodyLR_UpDown();
		SetWheelFire_L(0f);
		SetWheelFire_R(0f);
		for (int i = 0; i < m_Track.Length; i++)
		{
			InitTrackRot(i);
			pTrack(i).AddTrack(0f, 0f, to_norm: true, GetLineChangePer());
			pTrack(i).TrackUpdate(0f);
		}
		FrontWheeleRail = pTrack(0).FrontWheel.NowRail.Parent.RailIndex;
		BodyPos.transform.position = pTrack(m_Track.Length - 1).CenterPos.transform.position;
		BodyPos.transform.rotation = pTrack(m_Track.Length - 1).CenterPos.transform.rotation;
		if (m_Panta != null)
		{
			m_Panta.HideSperk();
		}
		if (mTrainBodyData != null)
		{
			mTrainBodyData.InitOneTrackDriftDir();
		}
	}

	/// <summary>
	/// Places the camera wheel 100 along the rail ahead of the front wheel in the direction of
	/// travel.
	/// </summary>
	public void UpdateCamTargetPos()
	{
		CamTarget.InitRailPos(pTrack(0).FrontWheel.GetRailPos(100f * (float)Dir));
	}

	public void UpdateToCamTargetPos()
	{
		ToCamTarget.InitRailPos(DriftTrack.FrontWheel.GetRailPos(100f * (float)Dir));
	}

	/// <summary>
	/// All overloads write the same is_flg to every flag given, so one call can set or clear a
	/// group.
	/// </summary>
	public void SetBtlFlg(eTrailBtlFlg f, bool is_flg = true)
	{
		m_TrainBtlFlg.SetFlg((int)f, is_flg);
	}

	public void SetBtlFlg(eTrailBtlFlg f1, eTrailBtlFlg f2, bool is_flg = true)
	{
		m_TrainBtlFlg.SetFlg((int)f1, is_flg);
		m_TrainBtlFlg.SetFlg((int)f2, is_flg);
	}

	public void SetBtlFlg(eTrailBtlFlg f1, eTrailBtlFlg f2, eTrailBtlFlg f3, bool is_flg = true)
	{
		m_TrainBtlFlg.SetFlg((int)f1, is_flg);
		m_TrainBtlFlg.SetFlg((int)f2, is_flg);
		m_TrainBtlFlg.SetFlg((int)f3, is_flg);
	}

	public bool ChkBtlFlg(eTrailBtlFlg f)
	{
		return m_TrainBtlFlg.ChkFlg((int)f);
	}

	public bool ChkBtlFlg(eTrailBtlFlg f1, eTrailBtlFlg f2)
	{
		if (m_TrainBtlFlg.ChkFlg((int)f1) || m_TrainBtlFlg.ChkFlg((int)f2))
		{
			return true;
		}
		return false;
	}

	public bool ChkBtlFlg(eTrailBtlFlg f1, eTrailBtlFlg f2, eTrailBtlFlg f3)
	{
		if (m_TrainBtlFlg.ChkFlg((int)f1) || m_TrainBtlFlg.ChkFlg((int)f2) || m_TrainBtlFlg.ChkFlg((int)f3))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The wheel bank is eased every frame, but fire flags are recomputed only on frames where the
	/// manager's RateCnt is 0; on other frames the previous flags stay. The front track uses the
	/// front jump height and the last track the rear one.
	/// </summary>
	private void SetTrackFireFlg(float update_frame)
	{
		m_WheelBank.MathChangeEnd(cInter.eInter.eSub, (0f - GetWheelBank()) * 2f, 0.05f, is_chk_set: false);
		m_WheelBank.UpDate(update_frame);
		if (cGameMgr.Instance.RateCnt == 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_R_FIRE, eTrailBtlFlg.eTBF_L_FIRE, eTrailBtlFlg.eTBF_ST_FIRE, is_flg: false);
			SetTrackFireFlg(update_frame, pTrack(0), m_FrontJump.Get());
			if (m_Track.Length >= 2)
			{
				SetTrackFireFlg(update_frame, pTrack(m_Track.Length - 1), m_RearJump.Get());
			}
		}
	}

	/// <summary>
	/// The spark threshold is 8 × frame / GameSpeed / FramePer, so 8 at normal rate, and drifting
	/// divides it by 5 to 1.6. During a line change or while m_FireTime runs it is -1, so even zero
	/// curvature exceeds it and falls to mask 15. Airborne tracks (h not 0) get no curvature
	/// sparks, and blind orgs get none at all after the reset.
	/// </summary>
	private void SetTrackFireFlg(float update_frame, TrainTrack pt, float h)
	{
		spaerk = 8f * update_frame / cGameMgr.Instance.GameSpeed() / cGameMgr.Instance.FramePer;
		pt.InitFireFlg();
		if (m_FireTime > 0f)
		{
			m_FireTime -= update_frame;
		}
		if (mParentOrg.IsBlind)
		{
			return;
		}
		if (h == 0f)
		{
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_FIRE_BREAKE, eTrailBtlFlg.eTBF_R_OUT, eTrailBtlFlg.eTBF_L_OUT) || ChkBtlFlg(eTrailBtlFlg.eTBF_BOOST, eTrailBtlFlg.eTBF_KUTEN, eTrailBtlFlg.eTBF_STOP) || ChkBtlFlg(eTrailBtlFlg.eTBF_ST_FIRE, eTrailBtlFlg.eTBF_ONE_DRIFT_FALSE) || ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, eTrailBtlFlg.eTBF_1TRACK_DRIFT_R))
			{
				pt.SetFireFlg(15uL);
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_FIRE_BREAKE))
				{
					pt.SetFireFlg(240uL);
				}
			}
			else
			{
				// Fit fire from SetWheelFire_R uses mask 12 (bits 2 and 3) and from SetWheelFire_L
				// mask 3 (bits 0 and 1); the same masks map back to R_FIRE and L_FIRE at the end.
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_FIT_R_FIRE))
				{
					pt.SetFireFlg(12uL);
				}
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_FIT_L_FIRE))
				{
					pt.SetFireFlg(3uL);
				}
				carb0 = pt.GetCurv(0) * GetSpeedNoTimeScale_Frame() * (float)Dir;
				carb1 = pt.GetCurv(1) * GetSpeedNoTimeScale_Frame() * (float)Dir;
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK) || m_FireTime > 0f)
				{
					spaerk = -1f;
				}
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L))
				{
					spaerk /= 5f;
				}
				if (carb0 > spaerk || carb0 < 0f - spaerk || carb1 > spaerk || carb1 < 0f - spaerk)
				{
					if (carb0 > 0f || carb1 > 0f)
					{
						pt.SetFireFlg(3uL);
					}
					else if (carb0 < 0f || carb1 < 0f)
					{
						pt.SetFireFlg(12uL);
					}
					else
					{
						pt.SetFireFlg(15uL);
					}
				}
			}
		}
		// A negative bank, or a right one-wheel drift on the front track, clears mask 204 (bits 2,
		// 3, 6 and 7), leaving sparks only on bits 0 and 1. The next block mirrors this with mask
		// 51.
		if (m_WheelBank.Get() < 0f || (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R) && pt.TrackIndex == 0))
		{
			pt.SetFireFlg(204uL, is_flg: false);
			if (h == 0f && (carb0 > spaerk || carb0 < 0f - spaerk || carb1 > spaerk || carb1 < 0f - spaerk))
			{
				pt.SetFireFlg(3uL);
			}
		}
		if (m_WheelBank.Get() > 0f || (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && pt.TrackIndex == 0))
		{
			pt.SetFireFlg(51uL, is_flg: false);
			if (h == 0f && (carb0 > spaerk || carb0 < 0f - spaerk || carb1 > spaerk || carb1 < 0f - spaerk))
			{
				pt.SetFireFlg(12uL);
			}
		}
		if (pt.ChkFireFlg(12uL))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_R_FIRE);
		}
		if (pt.ChkFireFlg(3uL))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_L_FIRE);
		}
	}

	/// <summary>
	/// Zero during an out run, and the scripted tilt overrides everything else. Otherwise it is
	/// m_OutPer × 15 (or the return interpolator), clamped to ±15 and reduced below speed 1.
	/// Example: m_OutPer 0.5 gives 7.5, and at frame speed 0.4 it returns 3.
	/// </summary>
	private float GetWheelBank()
	{
		if (IsOutRun())
		{
			return 0f;
		}
		ret = m_OutPer * 15f;
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_SCRIPT_KATARIN))
		{
			return m_ScriptKatarin.Get();
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_RET_WHEEL))
		{
			ret = m_OutBank.Get();
		}
		if (ret < -15f)
		{
			ret = -15f;
		}
		else if (ret > 15f)
		{
			ret = 15f;
		}
		if (GetSpeedNoTimeScale_Frame() < 1f)
		{
			ret *= GetSpeedNoTimeScale_Frame();
		}
		return ret;
	}

	/// <summary>
	/// Returns each texture asset name once, skipping null entries; the order follows MeshTexList.
	/// </summary>
	public List<string> GetAssetName()
	{
		List<string> list = new List<string>();
		for (int i = 0; i < mTrainBodyData.MeshTexList.Length; i++)
		{
			if (mTrainBodyData.MeshTexList[i] != null && list.IndexOf(mTrainBodyData.MeshTexList[i].asset_name) < 0)
			{
				list.Add(mTrainBodyData.MeshTexList[i].asset_name);
			}
		}
		return list;
	}

	public void ChangeForTex(int no)
	{
		mTrainBodyData.ChangeForTex(no);
	}

	public void KaisoToDuel()
	{
		mTrainBodyData.KaisoToDuel();
	}

	public void FrontDoor(bool is_open, float t, cInter.eInter inter)
	{
		mTrainBodyData.FrontDoor(is_open, t, inter);
	}

	/// <summary>
	/// Sets each track's joint along local z from the joint and track marker positions, half the
	/// front wheel length, and half the track offset. Single-track cars set only the front joint
	/// and leave BW_BJ unchanged.
	/// </summary>
	public void MathLength()
	{
		float num = pTrack(0).FrontWheel.WheelLength / 2f;
		if (mParentOrg.IsOneTrack())
		{
			FW_FJ = FJ.transform.localPosition.z - FT.transform.localPosition.z - num;
			local_pos = Vector3.zero;
			local_pos.z = num + FW_FJ + pTrack(0).TrackOffset / 2f;
			pTrack(0).JointPos.localPosition = local_pos;
			return;
		}
		FW_FJ = FJ.transform.localPosition.z - FT.transform.localPosition.z - num;
		BW_BJ = 0f - (BJ.transform.localPosition.z - BT.transform.localPosition.z + num) - pTrack(1).TrackOffset;
		local_pos = Vector3.zero;
		local_pos.z = num + FW_FJ + pTrack(0).TrackOffset / 2f;
		pTrack(0).JointPos.localPosition = local_pos;
		local_pos.z = 0f - num - BW_BJ + pTrack(1).TrackOffset / 2f;
		pTrack(1).JointPos.localPosition = local_pos;
	}

	private void ShowFire(int lr, int track)
	{
		if (lr > 0)
		{
			SetWheelFire_R(0.5f);
		}
		else if (lr < 0)
		{
			SetWheelFire_L(0.5f);
		}
		Add_FireObj(lr, track);
	}

	/// <summary>
	/// dir 0 brings the wheel back to the rails. With is_out it also clears the one-wheel and jump
	/// flags at once; otherwise the jump flag stays and the normal landing runs in EndOneDrift. A
	/// non-zero dir lifts the car 3.55 sideways on narrow track or 4.72 otherwise, signed by dir.
	/// All paths start the hop to Jump/2 and back over ChangeFrame.
	/// </summary>
	private void StartOneDrift(int dir, bool is_out = false)
	{
		mTrainBodyData.RateRainParticle(3f, is_on: true);
		if (mTrainBodyData.RainRate > 0f)
		{
			SetWindowRain(2);
			ToNorm_WindowRain(2f);
		}
		if (dir == 0)
		{
			m_OneWheelDriftX.Set(cInter.eInter.eSub, 0f, mOrgInfo.pNotch_Info.ChangeFrame);
			if (is_out)
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, eTrailBtlFlg.eTBF_JMP_F_TRACK, is_flg: false);
			}
			else
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK);
				mParentOrg.PlayOneWheel();
				mParentOrg.SetOneDrift_Max(1f);
			}
		}
		else if (dir > 0)
		{
			mParentOrg.PlayOneWheel();
			SetBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R);
			SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK);
			if (cGameMgr.Instance.IsNarrowTrack())
			{
				m_OneWheelDriftX.Set(cInter.eInter.eSub, 3.55f, mOrgInfo.pNotch_Info.ChangeFrame);
			}
			else
			{
				m_OneWheelDriftX.Set(cInter.eInter.eSub, 4.72f, mOrgInfo.pNotch_Info.ChangeFrame);
			}
		}
		else
		{
			mParentOrg.PlayOneWheel();
			SetBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L);
			SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK);
			if (cGameMgr.Instance.IsNarrowTrack())
			{
				m_OneWheelDriftX.Set(cInter.eInter.eSub, -3.55f, mOrgInfo.pNotch_Info.ChangeFrame);
			}
			else
			{
				m_OneWheelDriftX.Set(cInter.eInter.eSub, -4.72f, mOrgInfo.pNotch_Info.ChangeFrame);
			}
		}
		m_OneWheelXPer.Set(0, cInter.eInter.eSub, 0f, mOrgInfo.pNotch_Info.Jump / 2f, mOrgInfo.pNotch_Info.ChangeFrame / 2f);
		m_OneWheelXPer.Set(1, cInter.eInter.eAdd, mOrgInfo.pNotch_Info.Jump / 2f, 0f, mOrgInfo.pNotch_Info.ChangeFrame / 2f);
		m_OneWheelXPer.ReStart();
		mTrainBodyData.StartOneDrift(dir);
	}

	/// <summary>
	/// Runs when the sideways offset stops. If it stopped at 0, the car has landed: bones are
	/// reset, the front track is reseated, flags are cleared, and the clash or normal landing
	/// plays. Otherwise it has just reached one wheel, and a spark shows on the side still touching
	/// the rail.
	/// </summary>
	private void EndOneDrift()
	{
		mTrainBodyData.RateRainParticle(3f, is_on: true);
		if (mTrainBodyData.RainRate > 0f)
		{
			SetWindowRain(2);
			ToNorm_WindowRain(2f);
		}
		SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, is_flg: false);
		if (m_OneWheelDriftX.Get() == 0f)
		{
			for (int i = 0; i < m_Track.Length; i++)
			{
				pTrack(i).OutBone.localPosition = Vector3.zero;
			}
			RideOnTrack(0);
			SetBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R, is_flg: false);
			if (!IsOutRun())
			{
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_ONE_CLASH))
				{
					mParentOrg.PlayOneLideOn(m_OrgNo);
				}
				else
				{
					mParentOrg.PlayLideOn(m_OrgNo);
				}
				Set_UpDown(1f);
				if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L))
				{
					Set_BodyLR(-1f);
				}
				else if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
				{
					Set_BodyLR(1f);
				}
			}
			SetBtlFlg(eTrailBtlFlg.eTBF_ONE_CLASH, is_flg: false);
		}
		else
		{
			mParentOrg.PlayOneWheel();
			InitTrackRot(0);
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L))
			{
				ShowFire(1, 0);
			}
			else if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
			{
				ShowFire(-1, 0);
			}
		}
		mTrainBodyData.EndOneDrift();
	}

	/// <summary>
	/// Refuses while airborne, changing lines, drifting or sidestepping, returning false. A car
	/// already on one wheel is brought down with a half-height jump and the parent train is
	/// flagged; otherwise the car goes up toward dir.
	/// </summary>
	private bool OneDrift(int dir)
	{
		if (IsRailOut_OK() || !m_FrontJump.IsEnd())
		{
			return false;
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK) || ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK) || ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT, eTrailBtlFlg.eTBF_BL_MOVE, eTrailBtlFlg.eTBF_BR_MOVE))
		{
			return false;
		}
		if (IsOneWheelDrift())
		{
			SetFrontJump(mOrgInfo.pNotch_Info.Jump / 2f, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
			StartOneDrift(0);
			mParentOrg.mBtlTrain.SetFlg(1048576uL);
		}
		else
		{
			SetFrontJump(0.05f, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
			StartOneDrift(dir);
		}
		return true;
	}

	public bool OneWheelDrift_R()
	{
		return OneDrift(1);
	}

	public bool OneWheelDrift_L()
	{
		return OneDrift(-1);
	}

	/// <summary>
	/// Skips OneDrift's state checks. BodyHit uses it to force an opponent up on one wheel.
	/// </summary>
	public void OneWheelDrift_R_Ex()
	{
		if (!IsOneWheelDrift())
		{
			SetFrontJump(0.05f, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
			StartOneDrift(1);
		}
	}

	public void OneWheelDrift_L_Ex()
	{
		if (!IsOneWheelDrift())
		{
			SetFrontJump(0.05f, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
			StartOneDrift(-1);
		}
	}

	/// <summary>
	/// Each of these four checks enables its probe collider only for the linecast search and
	/// disables it again. It returns false when the track is a copy or a line change is already
	/// running.
	/// </summary>
	private bool ChkFRDrift()
	{
		if (!ChkTrackFrontWheel(0) || pTrack(0).CopyParentTrack != null)
		{
			return false;
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			return false;
		}
		DriftFR.enabled = true;
		bool result = ChkDrift(pTrack(0).FrontWheel, DriftFR);
		DriftFR.enabled = false;
		return result;
	}

	private bool ChkFLDrift()
	{
		if (!ChkTrackFrontWheel(0) || pTrack(0).CopyParentTrack != null)
		{
			return false;
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			return false;
		}
		DriftFL.enabled = true;
		bool result = ChkDrift(pTrack(0).FrontWheel, DriftFL);
		DriftFL.enabled = false;
		return result;
	}

	private bool ChkBRDrift()
	{
		if (!ChkTrackFrontWheel(1) || pTrack(1).CopyParentTrack != null)
		{
			return false;
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			return false;
		}
		DriftBR.enabled = true;
		bool result = ChkDrift(pTrack(1).FrontWheel, DriftBR);
		DriftBR.enabled = false;
		return result;
	}

	private bool ChkBLDrift()
	{
		if (!ChkTrackFrontWheel(1) || pTrack(1).CopyParentTrack != null)
		{
			return false;
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			return false;
		}
		DriftBL.enabled = true;
		bool result = ChkDrift(pTrack(1).FrontWheel, DriftBL);
		DriftBL.enabled = false;
		return result;
	}

	/// <summary>
	/// DRIFT is recomputed from scratch every frame. For two tracks it compares where the front and
	/// rear bogies sit. On the same rail, a bone gap over 30 means drifting, and the sign gives the
	/// side (reversed when backward). Example: front 250, rear 120 gives 130, so R_MOVE when moving
	/// forward.
	/// </summary>
	private void ChkDrift()
	{
		SetBtlFlg(eTrailBtlFlg.eTBF_DRIFT, is_flg: false);
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_DOSAN_SKY))
		{
			return;
		}
		if (mParentOrg.IsOneTrack())
		{
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_R))
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_DRIFT, eTrailBtlFlg.eTBF_R_MOVE);
			}
			else if (ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_L))
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_DRIFT, eTrailBtlFlg.eTBF_L_MOVE);
			}
			else
			{
				NoDrift();
			}
			return;
		}
		// A copy track reads the position of the track it copies, so both cars agree on whether
		// they are drifting.
		if (pTrack(0).CopyParentTrack != null)
		{
			front_r = pTrack(0).CopyParentTrack.FrontWheel.NowRail.Parent.RailIndex;
			front_n = pTrack(0).CopyParentTrack.FrontWheel.NowRail.BoneNo;
		}
		else
		{
			if (pTrack(0).FrontWheel.NowRail == null)
			{
				Debug.LogError(base.name + "pTrack (0).FrontWheel.NowRail Null!!");
				return;
			}
			front_r = pTrack(0).FrontWheel.NowRail.Parent.RailIndex;
			front_n = pTrack(0).FrontWheel.NowRail.BoneNo;
		}
		back_r = pTrack(1).FrontWheel.NowRail.Parent.RailIndex;
		back_n = pTrack(1).FrontWheel.NowRail.BoneNo;
		if (front_r == back_r)
		{
			if (front_n - back_n > 30 || front_n - back_n < -30)
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_DRIFT);
				if (mParentOrg.IsBack() || Dir < 0)
				{
					if (back_n - front_n > 30)
					{
						SetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE);
					}
					if (back_n - front_n < -30)
					{
						SetBtlFlg(eTrailBtlFlg.eTBF_L_MOVE);
					}
				}
				else
				{
					if (front_n - back_n > 30)
					{
						SetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE);
					}
					if (front_n - back_n < -30)
					{
						SetBtlFlg(eTrailBtlFlg.eTBF_L_MOVE);
					}
				}
				return;
			}
		}
		else
		{
			if (Dir < 0)
			{
				MathRail = pTrack(1).FrontWheel.NowRail.GetPrevParentRail(pTrack(1).FrontWheel.NowRail.Parent);
			}
			else
			{
				MathRail = pTrack(1).FrontWheel.NowRail.GetNextParentRail(pTrack(1).FrontWheel.NowRail.Parent);
			}
			if (MathRail == null)
			{
				return;
			}
			if (front_r == MathRail.Parent.RailIndex)
			{
				if (ChkDrift(front_n))
				{
					return;
				}
			}
			else
			{
				if (Dir < 0)
				{
					MathRail = MathRail.GetPrevParentRail(MathRail.Parent);
				}
				else
				{
					MathRail = MathRail.GetNextParentRail(MathRail.Parent);
				}
				if (MathRail == null)
				{
					return;
				}
				if (front_r == MathRail.Parent.RailIndex)
				{
					if (ChkDrift(front_n))
					{
						return;
					}
				}
				else
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_DRIFT);
				}
			}
		}
		// The side flags are kept while a change is running, because ChangeLineEnd still reads
		// them.
		if (!ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK) && !ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			NoDrift();
		}
	}

	private void NoDrift()
	{
		SetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_L_MOVE, is_flg: false);
		mTrainBodyData.DriverCamPer.MathChangeEnd(cInter.eInter.eSub, 0f, 0.5f, is_chk_set: false);
	}

	/// <summary>
	/// Compares lane indices (BoneNo/100) of the front bone and MathRail. Example: 250 against 130
	/// gives lanes 2 and 1, so drifting, and 250 - 130 = 120 &gt; 30 gives R_MOVE.
	/// </summary>
	private bool ChkDrift(int bone)
	{
		if (bone / 100 != MathRail.BoneNo / 100)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_DRIFT);
			if (mParentOrg.IsBack() || Dir < 0)
			{
				if (MathRail.BoneNo - bone > 30)
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE);
				}
				if (MathRail.BoneNo - bone < -30)
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_L_MOVE);
				}
			}
			else
			{
				if (bone - MathRail.BoneNo > 30)
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE);
				}
				if (bone - MathRail.BoneNo < -30)
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_L_MOVE);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rails with flag 0 are never targets. The wheel is turned to the body's yaw only, so the
	/// probe collider lines up with the heading. Rails are searched in order: current, previous,
	/// next, then three more starting two back. The wheel rotation is restored on every exit. Only
	/// the first Prev and Next branch is followed.
	/// </summary>
	private bool ChkDrift(TrainWheel w, MeshCollider m)
	{
		if (w.NowRail.Parent.mRailFlg.ChkFlg(0))
		{
			return false;
		}
		bk_rot = w.WheelPos.rotation;
		drift_rot = BodyPos.transform.rotation.eulerAngles;
		drift_rot.x = 0f;
		drift_rot.z = 0f;
		w.WheelPos.rotation = Quaternion.Euler(drift_rot);
		ToDriftPos = Vector3.zero;
		ToDriftRailLine.r = null;
		RailLine nowRail = w.NowRail;
		ChkHitRail(nowRail, w.transform.position, 1 << m.gameObject.layer);
		if (ToDriftRailLine.r != null)
		{
			w.WheelPos.rotation = bk_rot;
			return true;
		}
		nowRail = nowRail.Prev[0];
		ChkHitRail(nowRail, w.transform.position, 1 << m.gameObject.layer);
		if (ToDriftRailLine.r != null)
		{
			w.WheelPos.rotation = bk_rot;
			return true;
		}
		nowRail = w.NowRail.Next[0];
		ChkHitRail(nowRail, w.transform.position, 1 << m.gameObject.layer);
		if (ToDriftRailLine.r != null)
		{
			w.WheelPos.rotation = bk_rot;
			return true;
		}
		nowRail = w.NowRail.Prev[0];
		nowRail = nowRail.Prev[0];
		for (int i = 0; i < 3; i++)
		{
			ChkHitRail(nowRail, w.transform.position, 1 << m.gameObject.layer);
			if (ToDriftRailLine.r != null)
			{
				w.WheelPos.rotation = bk_rot;
				return true;
			}
			nowRail = nowRail.Prev[0];
		}
		w.WheelPos.rotation = bk_rot;
		return ToDriftRailLine.r != null;
	}

	/// <summary>
	/// Linecasts every segment in the rail's group from its node to the next node. Across all calls
	/// since ChkDrift reset ToDriftPos, the hit nearest pos wins, with Vector3.zero meaning no hit
	/// yet. p is the distance from the segment start to the hit.
	/// </summary>
	private void ChkHitRail(RailLine r, Vector3 pos, int layer)
	{
		for (int i = 0; i < r.Group.Count; i++)
		{
			if (Physics.Linecast(r.Group[i].transform.position, r.Group[i].Next[0].transform.position, out DriftHitPos, layer))
			{
				if (ToDriftPos == Vector3.zero)
				{
					ToDriftPos = DriftHitPos.point;
					ToDriftRailLine.r = r.Group[i];
				}
				else if (Vector3.Distance(pos, DriftHitPos.point) < Vector3.Distance(pos, ToDriftPos))
				{
					ToDriftPos = DriftHitPos.point;
					ToDriftRailLine.r = r.Group[i];
				}
			}
		}
		if (ToDriftRailLine.r != null)
		{
			if (Dir < 0)
			{
				ToDriftRailLine.UpdateNextRail();
			}
			ToDriftRailLine.p = Vector3.Distance(ToDriftRailLine.r.transform.position, ToDriftPos);
			DebugToRail = ToDriftRailLine.r;
			DebugToRailPos = ToDriftRailLine.p;
		}
	}

	private bool ChkTrackFrontWheel(int track_no)
	{
		if (pTrack(track_no) == null)
		{
			Debug.LogError("pTrack (track_no) Null!!");
			return false;
		}
		if (!ChkWheelRail(pTrack(track_no).FrontWheel))
		{
			Debug.LogError("pTrack (track_no).FrontWheel Err!!");
			return false;
		}
		return true;
	}

	private bool ChkWheelRail(TrainWheel wheel)
	{
		if (wheel == null || wheel.NowRail == null || wheel.NowRail.Parent == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only one line change per car at a time: it refuses if the drift track is missing or already
	/// active. A copy car takes the lead car's target rail so both move alike. The drift track is
	/// then shown on the target rail and the length checkers start moving over t. SetLineChange
	/// runs last, so the blend starts from the poses set here.
	/// </summary>
	private void SetDriftTrack(int track, float t)
	{
		if (DriftTrack == null)
		{
			Debug.LogError("DriftTrack Null!!");
			return;
		}
		if (DriftTrack.gameObject.activeInHierarchy)
		{
			Debug.LogError("DriftTrack Active!!");
			return;
		}
		DriftTrack.mLengthChecker.InitTargetPer();
		DriftTrack.ParentTrack = pTrack(track);
		pTrack(track).MyDriftTrack = DriftTrack;
		DriftTrack.TrackJump.localPosition = pTrack(track).TrackJump.localPosition;
		DriftTrack.JointPos.localPosition = pTrack(track).JointPos.localPosition;
		if (DriftTrack.ParentTrack != null && DriftTrack.ParentTrack.CopyParentTrack != null)
		{
			DriftTrack.ParentTrack = DriftTrack.ParentTrack.CopyParentTrack;
			DriftTrack.SetCopyTrack(DriftTrack.ParentTrack.MyDriftTrack);
			ToDriftRailLine = DriftTrack.CopyParentTrack.ParentTrack.ParentBody.ToDriftRailLine;
		}
		if (ToDriftRailLine == null || ToDriftRailLine.r == null)
		{
			Debug.LogError("ToDriftRailLine Null!!");
			return;
		}
		DriftTrack.gameObject.SetActive(value: true);
		DriftTrack.ChangeToFrom();
		DriftTrack.ChangeToTarget();
		TrackMdlChangeParent(track);
		DriftTrack.ChangeRailPos(ToDriftRailLine);
		if (DriftTrack.mLengthChecker != null)
		{
			DriftTrack.mLengthChecker.InitTargetPer();
		}
		// Front change: the rear track is retargeted between track 0 and the drift track, the car
		// ahead is told to reset this checker when its change ends, the second camera target
		// starts at the new rail, and the lead car starts the script camera.
		if (track == 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK);
			if (pTrack(0).mLengthChecker != null)
			{
				pTrack(0).mLengthChecker.MoveStart(cInter.eInter.eSubAdd, t);
			}
			if (!mParentOrg.IsOneTrack())
			{
				pTrack(1).ChangeToFrom(pTrack(0).BodyPos);
				pTrack(1).ChangeToTarget(DriftTrack.BodyPos);
				pTrack(1).mLengthChecker.MoveStart(cInter.eInter.eSubAdd, t);
			}
			if (PrevTrainBody != null)
			{
				if (PrevTrainBody.DriftTrack.gameObject.activeInHierarchy)
				{
					DriftTrack.ChangeToFrom(PrevTrainBody.DriftTrack.JointPos);
				}
				PrevTrainBody.DriftEndCall_LenChk = pTrack(0).mLengthChecker;
			}
			if (ToCamTarget != null)
			{
				ToCamTarget.gameObject.SetActive(value: true);
				UpdateToCamTargetPos();
			}
			if (m_OrgNo == 0)
			{
				cGameMgr.Instance.mComicMgr.mScriptEngine.mScriptCam.DriftStart(mParentOrg);
			}
		}
		else
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_CNG_B_TRACK);
			DriftTrack.ChangeToFrom(pTrack(0).BodyPos);
		}
		DriftTrack.CopyTrackLengthChecker(pTrack(track));
		SetLineChange(track, t);
	}

	/// <summary>
	/// Moves a track's model under a new parent transform. In a clash both tracks go under their
	/// own marker; in a normal front change the front model goes under track 1's front position.
	/// </summary>
	private void TrackMdlChangeParent(int track, bool is_clash = false)
	{
		if (mParentOrg.IsOneTrack())
		{
			if (track == 0)
			{
				pTrack(track).ChangeTrackMdlParent(FT.transform);
			}
		}
		else if (track == 0)
		{
			if (is_clash)
			{
				pTrack(track).ChangeTrackMdlParent(FT.transform);
			}
			else
			{
				pTrack(track).ChangeTrackMdlParent(pTrack(1).FrontTrackPos.transform);
			}
		}
		else
		{
			pTrack(track).ChangeTrackMdlParent(BT.transform);
		}
	}

	/// <summary>
	/// Normally the change fraction goes from 0 to 1 over t. After a clash it goes from its current
	/// value back to 0 and the body data plays a failed drift. The rotation offset always eases to
	/// zero.
	/// </summary>
	private void SetLineChange(int track, float t)
	{
		LineChangeRotSub.Set(cInter.eInter.eFlat, pTrack(track).BodyPos.transform.rotation.eulerAngles - DriftTrack.BodyPos.transform.rotation.eulerAngles, Vector3.zero, t);
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_LINE_CNG))
		{
			m_pLineChangePer.Set(cInter.eInter.eAdd, GetLineChangePer(), 0f, t);
			mTrainBodyData.DriftFaild(t);
		}
		else
		{
			m_pLineChangePer.Set(cInter.eInter.eFlat, 0f, 1f, t);
		}
		pTrack(track).mTrackMdlData.transform.rotation = Quaternion.Lerp(pTrack(track).MdlTree.transform.rotation, DriftTrack.MdlTree.transform.rotation, GetLineChangePer());
		pTrack(track).IsLineChange = true;
	}

	/// <summary>
	/// Finishes a line change: roll toward the moved side, landing sound if airborne, and the track
	/// reseated. The track is moved onto the drift track's rail only if there was no clash, so a
	/// clashed car stays on its original rail. Then flags are cleared and the drift track is
	/// hidden.
	/// </summary>
	public void ChangeLineEnd()
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE))
		{
			Set_BodyLR(1f);
		}
		else if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_MOVE))
		{
			Set_BodyLR(-1f);
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK))
		{
			mParentOrg.PlayLideOn(m_OrgNo);
			Set_UpDown(1f);
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_JMP_B_TRACK))
		{
			mParentOrg.PlayLideOn(m_OrgNo);
		}
		mTrainBodyData.EndDrift();
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK))
		{
			RideOnTrack(0);
			pTrack(0).MyDriftTrack = null;
			if (!mParentOrg.IsOneTrack())
			{
				pTrack(1).ChangeToTarget(pTrack(0).BodyPos);
			}
			SetBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_JMP_F_TRACK, is_flg: false);
			if (!ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_LINE_CNG))
			{
				pTrack(0).ChangeRailPos(DriftTrack.FrontWheel.GetRailPos(0f));
				if (ToCamTarget != null)
				{
					ToCamTarget.CopyPos(ref CamTarget);
					ToCamTarget.gameObject.SetActive(value: false);
				}
			}
			pTrack(0).IsLineChange = false;
			if (m_OrgNo == 0)
			{
				cGameMgr.Instance.mComicMgr.mScriptEngine.mScriptCam.DriftEnd(mParentOrg);
			}
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_B_TRACK))
		{
			RideOnTrack(1);
			pTrack(1).MyDriftTrack = null;
			pTrack(1).mLengthChecker.transform.localPosition = Vector3.zero;
			pTrack(1).ChangeToFrom(pTrack(0).BodyPos);
			SetBtlFlg(eTrailBtlFlg.eTBF_CNG_B_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK, is_flg: false);
			if (!ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_LINE_CNG))
			{
				pTrack(1).ChangeRailPos(DriftTrack.FrontWheel.GetRailPos(0f));
			}
			if (DriftEndCall_LenChk != null)
			{
				DriftEndCall_LenChk.InitTargetPer();
				DriftEndCall_LenChk = null;
			}
			pTrack(1).mLengthChecker.InitTargetPer();
			pTrack(1).IsLineChange = false;
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_BR_COMP_TO_END))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_BR_MOVE, is_flg: false);
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_BL_COMP_TO_END))
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_BL_MOVE, is_flg: false);
		}
		SetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_L_MOVE, is_flg: false);
		SetBtlFlg(eTrailBtlFlg.eTBF_BR_COMP_TO_END, eTrailBtlFlg.eTBF_BL_COMP_TO_END, is_flg: false);
		SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_LINE_CNG, is_flg: false);
		DriftTrack.ParentTrack.MyDriftTrack = null;
		DriftTrack.DisCopyTrack();
		DriftTrack.gameObject.SetActive(value: false);
		DriftTrack.ChangeToTarget();
		// A pending front-to-rear drift immediately tries the rear change with the stored slot-1
		// parameters. If that fails, END_RESEARV stays set.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT))
		{
			if (mParentOrg.SetTrainDrift(m_OrgNo, 1, pDriftParam(1).jump_flg, pDriftParam(1).move_frame, pDriftParam(1).jump_h, pDriftParam(1).is_back, pDriftParam(1).lr, is_search: true))
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT, eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT_END_RESEARV, is_flg: false);
				return;
			}
			SetBtlFlg(eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT_END_RESEARV);
		}
	}

	/// <summary>
	/// Sparks on both sides and resets the track pose. Single-track orgs ignore any track above 0.
	/// </summary>
	private void RideOnTrack(int track)
	{
		if (track > 0 && mParentOrg.IsOneTrack())
		{
			return;
		}
		ShowFire(-1, track);
		ShowFire(1, track);
		InitTrackRot(track);
	}

	private void InitTrackRot(int track)
	{
		if (track <= 0 || !mParentOrg.IsOneTrack())
		{
			pTrack(track).MdlTree.transform.localPosition = Vector3.zero;
			pTrack(track).MdlTree.transform.localRotation = Quaternion.identity;
			pTrack(track).TrackJumpRot.localRotation = Quaternion.identity;
			pTrack(track).ResetTrackMdlParent();
		}
	}

	/// <summary>
	/// BackTrackLength is the FT-to-BT z distance plus track 1's offset, or 0 for a single-track
	/// car. The same value is given to every track and to the drift track.
	/// </summary>
	public void MathTrackLength()
	{
		if (FT == null)
		{
			Debug.LogError("FT Null!!");
		}
		if (BT == null)
		{
			Debug.LogError("BT Null!!");
		}
		if (!(FT != null) || !(BT != null))
		{
			return;
		}
		float backTrackLength = 0f;
		if (!mParentOrg.IsOneTrack())
		{
			backTrackLength = FT.transform.localPosition.z - BT.transform.localPosition.z + m_Track[1].TrackOffset;
		}
		for (int i = 0; i < m_Track.Length; i++)
		{
			m_Track[i].ParentBody = this;
			m_Track[i].BackTrackLength = backTrackLength;
			if (m_Track[i].mLengthChecker != null)
			{
				m_Track[i].UpdateLengthCheckerLength();
			}
		}
		if (DriftTrack != null)
		{
			DriftTrack.ParentBody = this;
			DriftTrack.BackTrackLength = backTrackLength;
			DriftTrack.UpdateLengthCheckerLength();
		}
	}

	/// <summary>
	/// Also true while only L_MOVE or R_MOVE is set, which is the case during a line change even
	/// after ChkDrift has cleared DRIFT.
	/// </summary>
	public bool IsDrift()
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT, eTrailBtlFlg.eTBF_L_MOVE, eTrailBtlFlg.eTBF_R_MOVE))
		{
			return true;
		}
		return false;
	}

	public bool IsOneWheelDrift()
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L, eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
		{
			return true;
		}
		return false;
	}

	private bool IsTopDrift()
	{
		if (mParentOrg.BodyList[mParentOrg.GetTopBody()].IsDrift())
		{
			return true;
		}
		return false;
	}

	private bool IsTopOneWheelDrift()
	{
		if (mParentOrg.BodyList[mParentOrg.GetTopBody()].IsOneWheelDrift())
		{
			return true;
		}
		return false;
	}

	public bool IsOutRun()
	{
		return ChkBtlFlg(eTrailBtlFlg.eTBF_R_OUT, eTrailBtlFlg.eTBF_L_OUT);
	}

	private void UpdatePrivateSpeedPer(float update_frame)
	{
		m_PrivateSpeedPer.UpDate(update_frame);
	}

	public float GetPrivateSpeedPer()
	{
		return m_PrivateSpeedPer.Get();
	}

	/// <summary>
	/// The car takes the speed of the car ahead, or a quarter of its own when there is none, and
	/// reverses direction. SetSpeed then keeps m_Add instead of the requested speed while
	/// CLASH_STOP is set.
	/// </summary>
	public void ClashStop()
	{
		SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_STOP);
		ToStop_PrivateSpeed(flg: true);
		if (PrevTrainBody != null)
		{
			m_Add = PrevTrainBody.m_Add;
		}
		else
		{
			m_Add *= 0.25f;
		}
		ChangeDir(-Dir);
	}

	/// <summary>
	/// A hard stop starts a 5-frame fall to 0, a soft one a 10-frame fall. Either only replaces the
	/// current interpolation when there is none or it is longer. Example: a running 5-frame stop is
	/// kept when a soft request arrives, because 5 ≤ 10.
	/// </summary>
	public void ToStop_PrivateSpeed(bool flg)
	{
		if (flg)
		{
			if (m_PrivateSpeedPer.GetAllTime() == 0f || m_PrivateSpeedPer.GetAllTime() > 5f)
			{
				m_PrivateSpeedPer.SetChkFrame(cInter.eInter.eSub, 0f, 5f);
			}
		}
		else if (!(m_PrivateSpeedPer.GetAllTime() != 0f) || !(m_PrivateSpeedPer.GetAllTime() <= 10f))
		{
			if (m_PrivateSpeedPer.GetAllTime() == 0f || m_PrivateSpeedPer.GetAllTime() > 10f)
			{
				m_PrivateSpeedPer.SetChkFrame(cInter.eInter.eSub, 0f, 10f);
			}
		}
	}

	/// <summary>
	/// Never runs during CLASH_STOP, and not from a factor of exactly 0, so a fully stopped car
	/// does not recover here.
	/// </summary>
	public void ToFull_PrivateSpeed()
	{
		if (!ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_STOP) && m_PrivateSpeedPer.Get() != 0f)
		{
			m_PrivateSpeedPer.MathChangeEnd(cInter.eInter.eAdd, 1f, 0f, is_chk_set: false);
		}
	}

	public float GetBodyLv()
	{
		if (mParentOrg.IsOneTrack())
		{
			return pTrack(0).GetRailLv();
		}
		return (pTrack(0).GetRailLv() + pTrack(1).GetRailLv()) * 0.5f;
	}

	public void SetActiveTrackSound(bool flg, bool is_top_track_only)
	{
		for (int i = 0; i < m_Track.Length; i++)
		{
			pTrack(i).SetActiveSound(flg);
			if (is_top_track_only)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Gives both sides half a second of fit fire, scaled by per.
	/// </summary>
	public void SetDrift2(float per = 1f)
	{
		SetWheelFire_L(0.5f * per);
		SetWheelFire_R(0.5f * per);
	}

	/// <summary>
	/// Keeps the longer timer: with 0.3 left, 0.5 sets 0.5 and 0.2 keeps 0.3. Zero or less cancels
	/// the fire at once; MathOutParam counts the timer down and clears the flag.
	/// </summary>
	public void SetWheelFire_L(float frame)
	{
		if (frame <= 0f)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_FIT_L_FIRE, is_flg: false);
			m_Out_L_FitFrame = 0f;
		}
		else
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_FIT_L_FIRE);
			if (m_Out_L_FitFrame < frame)
			{
				m_Out_L_FitFrame = frame;
			}
		}
	}

	public void SetWheelFire_R(float frame)
	{
		if (frame <= 0f)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_FIT_R_FIRE, is_flg: false);
			m_Out_R_FitFrame = 0f;
		}
		else
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_FIT_R_FIRE);
			if (m_Out_R_FitFrame < frame)
			{
				m_Out_R_FitFrame = frame;
			}
		}
	}

	/// <summary>
	/// Only the front track gets the one-wheel sideways offset, while the front jump height is
	/// added to every track's y.
	/// </summary>
	public float GetTrackOutRunPosX(int track_no)
	{
		if (track_no == 0)
		{
			return m_OutRunPos.Get_X() + m_OneWheelDriftX.Get();
		}
		return m_OutRunPos.Get_X();
	}

	public float GetTrackOutRunPosY(int track_no)
	{
		return m_OutRunPos.Get_Y() + m_FrontJump.Get();
	}

	public void ToFly()
	{
		if (!IsNoFry())
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY);
		}
	}

	/// <summary>
	/// Ignored below speed 0.2 or inside the no-fly window, and each launch opens a new 0.25 s
	/// window. Once CLASH_CAM_TAGE is set, later hits only splash rain. Camera work is done only
	/// for trains with an on-screen view, and slow motion only when the factor is above 0.5 and the
	/// car ahead is not already flying.
	/// </summary>
	public void Clash_Fly(float base_jump = 10f, float rand_jump_max = 5f)
	{
		if (GetSpeed() < 0.2f || IsNoFry())
		{
			return;
		}
		Debug.Log("Clash_Fly");
		SetNoFryTime(0.25f);
		mTrainBodyData.RateRainParticle(3f, is_on: true);
		if (mTrainBodyData.RainRate > 0f)
		{
			SetWindowRain(2);
			ToNorm_WindowRain(2f);
		}
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_CAM_TAGE))
		{
			return;
		}
		if (GetPrivateSpeedPer() > 0f && mParentOrg.TrainNo < cGameMgr.Instance.ScreenMax)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_CAM_TAGE);
			m_OneWheelDriftX.Set(cInter.eInter.eSub, 0f, mOrgInfo.pNotch_Info.ChangeFrame);
			m_OneWheelXPer.Set(0, cInter.eInter.eSub, 0f, mOrgInfo.pNotch_Info.Jump / 2f, mOrgInfo.pNotch_Info.ChangeFrame / 2f);
			m_OneWheelXPer.Set(1, cInter.eInter.eAdd, mOrgInfo.pNotch_Info.Jump / 2f, 0f, mOrgInfo.pNotch_Info.ChangeFrame / 2f);
			m_OneWheelXPer.ReStart();
			if (GetPrivateSpeedPer() > 0.5f && !mParentOrg.IsPrevFly(m_OrgNo))
			{
				cGameMgr.Instance.SetClashCamOffset(0f, 0f, 50f);
				cGameMgr.Instance.ChangeSpeed(0.25f, 0.25f, 0.5f);
				if (m_Track.Length > 1 && (pTrack(1).mLengthChecker.SubLength > mOrgInfo.pNotch_Info.ClashLength || pTrack(1).mLengthChecker.SubLength < 0f - mOrgInfo.pNotch_Info.ClashLength))
				{
					cGameMgr.Instance.SetClashCamOffset(0f, 30f, 40f);
				}
				cGameMgr.Instance.SetFryCam(this, 0.5f);
			}
		}
		TrackMdlChangeParent(0, is_clash: true);
		TrackMdlChangeParent(1, is_clash: true);
		// Repeated flights shrink the random part: with IsClashFry 0.6, a rand_jump_max of 5
		// contributes at most 5 × 0.4 = 2.
		if (IsClashFry > 0.25f)
		{
			SetFrontJump(base_jump + UnityEngine.Random.Range(0f, rand_jump_max) * (1f - IsClashFry), 0.5f, is_sound: false);
			SetRearJump(base_jump + UnityEngine.Random.Range(0f, rand_jump_max) * (1f - IsClashFry), 0.5f, is_sound: false);
		}
		else
		{
			SetFrontJump(base_jump + UnityEngine.Random.Range(0f, rand_jump_max), 0.5f, is_sound: false);
			SetRearJump(base_jump + UnityEngine.Random.Range(0f, rand_jump_max), 0.5f, is_sound: false);
		}
		// A clash-stopped car builds up IsClashFry. A drifting car spins a full 360 away from its
		// side and earns points. Other cars just play the clash.
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CLASH_STOP))
		{
			IsClashFry += 0.3f;
			if (IsClashFry > 1f)
			{
				IsClashFry = 1f;
			}
			mParentOrg.PlayClash(m_OrgNo);
		}
		else if (ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT))
		{
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE, eTrailBtlFlg.eTBF_BL_MOVE))
			{
				Set_SideAngle(-1, 1, 0.5f);
			}
			else if (ChkBtlFlg(eTrailBtlFlg.eTBF_L_MOVE, eTrailBtlFlg.eTBF_BR_MOVE))
			{
				Set_SideAngle(1, 1, 0.5f);
			}
			cGameMgr.Instance.AddFreeModePoint(3, TimeGetBonus.eTimeGet.Roll);
			mParentOrg.PlayOneClash();
		}
		else
		{
			mParentOrg.PlayClash(m_OrgNo);
		}
	}

	/// <summary>
	/// Clears the flight state and lifts the no-fly window at once, then lands with a random bounce
	/// of 1.5 to 2 and a random roll of 1 to 2 toward either side, and reseats both tracks.
	/// </summary>
	private void ClashFryEnd()
	{
		IsClashFry = 0f;
		SetNoFryTime(0f);
		SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY, eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_JMP_B_TRACK, is_flg: false);
		SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_CAM_TAGE, is_flg: false);
		Set_UpDown(UnityEngine.Random.Range(1.5f, 2f), no_speed: false);
		if (UnityEngine.Random.Range(0, 100) > 50)
		{
			Set_BodyLR(UnityEngine.Random.Range(-1f, -2f));
		}
		else
		{
			Set_BodyLR(UnityEngine.Random.Range(1f, 2f));
		}
		RideOnTrack(0);
		RideOnTrack(1);
	}

	/// <summary>
	/// True while any of these flags are set; ChkOut, MathOutParam, BodyClash and OneDrift treat
	/// true as airborne or changing lines, which blocks the derailment push and one-wheel starts.
	/// </summary>
	private bool IsRailOut_OK()
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_CNG_F_TRACK, eTrailBtlFlg.eTBF_JMP_F_TRACK, eTrailBtlFlg.eTBF_CLASH_FLY) || ChkBtlFlg(eTrailBtlFlg.eTBF_OUTRUN_JUMP, eTrailBtlFlg.eTBF_JMP_B_TRACK, eTrailBtlFlg.eTBF_DOSAN_ENABLE) || ChkBtlFlg(eTrailBtlFlg.eTBF_DOSAN_SKY))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// FireMesh 2 and 3 are the lr &gt; 0 side and 0 and 1 the lr &lt; 0 side, with 1 and 3
	/// optional. On the front track, the raised side of a one-wheel drift shows nothing, and
	/// single-track drifts show the diagonal pairs 0 and 3 or 2 and 1.
	/// </summary>
	private void Add_FireObj(int lr, int track = 0)
	{
		if (track >= m_Track.Length)
		{
			return;
		}
		if (track == 0)
		{
			if ((ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R) && lr < 0) || (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && lr > 0))
			{
				return;
			}
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_R))
			{
				m_Track[track].mTrackMdlData.FireMesh[0].ShowWorldFire();
				m_Track[track].mTrackMdlData.FireMesh[3].ShowWorldFire();
				return;
			}
			if (ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_L))
			{
				m_Track[track].mTrackMdlData.FireMesh[2].ShowWorldFire();
				m_Track[track].mTrackMdlData.FireMesh[1].ShowWorldFire();
				return;
			}
		}
		if (lr > 0)
		{
			m_Track[track].mTrackMdlData.FireMesh[2].ShowWorldFire();
			if (m_Track[track].mTrackMdlData.FireMesh[3] != null)
			{
				m_Track[track].mTrackMdlData.FireMesh[3].ShowWorldFire();
			}
		}
		else
		{
			m_Track[track].mTrackMdlData.FireMesh[0].ShowWorldFire();
			if (m_Track[track].mTrackMdlData.FireMesh[1] != null)
			{
				m_Track[track].mTrackMdlData.FireMesh[1].ShowWorldFire();
			}
		}
	}

	/// <summary>
	/// With no_speed, per is scaled by speeds above 1 and a non-positive result is ignored.
	/// Example: per 1 at speed 3 dips -0.36, rises 0.15, dips -0.15 and settles at 0. Starting from
	/// the current height avoids a jump in position.
	/// </summary>
	public void Set_UpDown(float per, bool no_speed = true)
	{
		if (no_speed)
		{
			if (GetSpeed() > 1f)
			{
				per *= GetSpeed();
			}
			if (per <= 0f)
			{
				return;
			}
		}
		float num = m_Body_UpDown.Get();
		m_Body_UpDown.Set(0, cInter.eInter.eSub2, num, -0.12f * per, 0.16f);
		m_Body_UpDown.Set(1, cInter.eInter.eAddSub, 0f, 0.05f * per, 0.5f);
		m_Body_UpDown.Set(2, cInter.eInter.eAddSub, 0f, -0.05f * per, 0.67f);
		m_Body_UpDown.Set(3, cInter.eInter.eAddSub, 0f, 0f, 1f);
		m_Body_UpDown.SetLoop(is_loop: false);
		m_Body_UpDown.ReStart();
		mTrainBodyData.RateRainParticle(3f, is_on: true);
		if (mTrainBodyData.RainRate > 0f)
		{
			SetWindowRain(2);
			ToNorm_WindowRain(2f);
		}
	}

	/// <summary>
	/// Rolls 3 × dir_per, then -2 ×, then 1 ×, then 0, starting from the current roll.
	/// </summary>
	public void Set_BodyLR(float dir_per)
	{
		float num = m_Body_LR.Get();
		m_Body_LR.Set(0, cInter.eInter.eAddSub, num, dir_per * 3f, 0.5f);
		m_Body_LR.Set(1, cInter.eInter.eAddSub, 0f, dir_per * -2f, 0.834f);
		m_Body_LR.Set(2, cInter.eInter.eAddSub, 0f, dir_per * 1f, 1f);
		m_Body_LR.Set(3, cInter.eInter.eAddSub, 0f, 0f, 1f);
		m_Body_LR.SetLoop(is_loop: false);
		m_Body_LR.ReStart();
		mTrainBodyData.RateRainParticle(3f, is_on: true);
		if (mTrainBodyData.RainRate > 0f)
		{
			SetWindowRain(2);
			ToNorm_WindowRain(2f);
		}
	}

	private void InitBodyLR_UpDown()
	{
		m_Body_LR.Set(0, 0f);
		m_Body_LR.ReStart();
		m_Body_LR.SetEnd();
		m_Body_UpDown.Set(0, 0f);
		m_Body_UpDown.ReStart();
		m_Body_UpDown.SetEnd();
		if (mTrainBodyData.RainRate > 0f)
		{
			mTrainBodyData.RateRainParticle(1f, is_on: true);
			SetWindowRain(1);
		}
		BodyDir.localPosition = Vector3.zero;
		BodyDir.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Targets a full turn from the last target: dir 1 and cnt 1 from 0 end at -360;
	/// TrainBodyUpdate snaps this back to 0 once the spin stops.
	/// </summary>
	private void Set_SideAngle(int dir, int cnt, float frame)
	{
		float last = m_ZDir.GetLast();
		m_ZDir.Set(cInter.eInter.eFlat, m_ZDir.Get(), last + (float)(-360 * dir * cnt), frame);
	}

	/// <summary>
	/// Clamps to ±HurikoCnt: with HurikoCnt 3, a value of 5 becomes 3; with HurikoCnt 0, every
	/// value becomes 0.
	/// </summary>
	public void SetHuriko(int v)
	{
		m_Huriko = v;
		if (m_Huriko >= mOrgInfo.pNotch_Info.HurikoCnt)
		{
			m_Huriko = mOrgInfo.pNotch_Info.HurikoCnt;
		}
		if (m_Huriko <= -mOrgInfo.pNotch_Info.HurikoCnt)
		{
			m_Huriko = -mOrgInfo.pNotch_Info.HurikoCnt;
		}
		StartHurikoAnime();
	}

	public void AddHuriko(int add_v)
	{
		SetHuriko(m_Huriko + add_v);
	}

	/// <summary>
	/// int.MaxValue means no trigger was reached; a reached trigger is applied and removed so it
	/// fires only once.
	/// </summary>
	private void ChkHurikoRail(float update_speed)
	{
		m_HurikoRailChk.UpDate(update_speed);
		chk_rail = m_HurikoRailChk.Chk(Dir, pTrack(0).FrontWheel);
		if (chk_rail != int.MaxValue)
		{
			SetHuriko(m_HurikoRailChk.Value[chk_rail]);
			m_HurikoRailChk.Del(pTrack(0).FrontWheel);
		}
	}

	public void SetHurikoRail(int huriko, RailLine rail, float length)
	{
		m_HurikoRailChk.Set(huriko, rail, length, 15 * (m_OrgNo + 1));
	}

	private void StartHurikoAnime()
	{
		mTrainBodyData.StartHurikoAnime();
	}

	/// <summary>
	/// Watches the rear wheel, or the front wheel of a single-track car. A reached trigger starts
	/// an LV_JUMP rear jump, which SetRearJump(int) also passes on to the next car.
	/// </summary>
	private void ChkJumpRail()
	{
		if (mParentOrg.IsOneTrack())
		{
			chk_rail = m_RearJumpChk.Chk(Dir, pTrack(0).FrontWheel);
		}
		else
		{
			chk_rail = m_RearJumpChk.Chk(Dir, pTrack(1).FrontWheel);
		}
		if (chk_rail == int.MaxValue)
		{
			return;
		}
		if (chk_rail >= 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_LV_JUMP);
			SetRearJump(chk_rail);
			if (mParentOrg.IsOneTrack())
			{
				m_RearJumpChk.Del(pTrack(0).FrontWheel);
				return;
			}
			m_RearJumpChk.Del(pTrack(1).FrontWheel);
		}
	}

	public void SetBackJumpRail(float h, float t, RailLine rail, float length)
	{
		m_RearJumpChk.Set(h, t, rail, length, 15 * (m_OrgNo + 1));
	}

	/// <summary>
	/// Retries a pending drift request every frame until SetTrainDrift accepts it or chk_frame runs
	/// out. The rear request is checked only when no front request is pending.
	/// </summary>
	private void ChkDriftRail(float update_frame)
	{
		if (ChkBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_FRONT))
		{
			int num = 0;
			if (pDriftParam(num).chk_frame > 0f)
			{
				pDriftParam(num).chk_frame -= update_frame;
				if (mParentOrg.SetTrainDrift(m_OrgNo, num, pDriftParam(num).jump_flg, pDriftParam(num).move_frame, pDriftParam(num).jump_h, pDriftParam(num).is_back, pDriftParam(num).lr, is_search: false))
				{
					pDriftParam(num).chk_frame = -1f;
					SetBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_FRONT, is_flg: false);
					if (ChkBtlFlg(eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT_END_RESEARV))
					{
						SetBtlFlg(eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT, eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT_END_RESEARV, is_flg: false);
					}
				}
			}
			else
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_FRONT, is_flg: false);
			}
		}
		else
		{
			if (!ChkBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_BACK))
			{
				return;
			}
			int num2 = 1;
			if (pDriftParam(num2).chk_frame > 0f)
			{
				pDriftParam(num2).chk_frame -= update_frame;
				if (mParentOrg.SetTrainDrift(m_OrgNo, num2, pDriftParam(num2).jump_flg, pDriftParam(num2).move_frame, pDriftParam(num2).jump_h, pDriftParam(num2).is_back, pDriftParam(num2).lr, is_search: false))
				{
					pDriftParam(num2).chk_frame = -1f;
					SetBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_BACK, is_flg: false);
				}
			}
			else
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_BACK, is_flg: false);
			}
		}
	}

	public bool ChkRight_Rail(int track)
	{
		if (track == 0)
		{
			return ChkFRDrift();
		}
		return ChkBRDrift();
	}

	public bool ChkLeft_Rail(int track)
	{
		if (track == 0)
		{
			return ChkFLDrift();
		}
		return ChkBLDrift();
	}

	/// <summary>
	/// A negative jump_h selects the notch default, and a one-wheel car jumps 2 higher. A car
	/// copying this track gets the same change with the same arguments.
	/// </summary>
	public void SetToRail(int track, int dir, bool jump_flg, float t, float jump_h)
	{
		SetDriftTrack(track, t);
		if (jump_flg)
		{
			if (jump_h < 0f)
			{
				jump_h = mOrgInfo.pNotch_Info.Jump;
			}
			if (IsOneWheelDrift())
			{
				jump_h += 2f;
			}
			if (track == 0)
			{
				SetFrontJump(jump_h, t);
			}
			else
			{
				SetRearJump(jump_h, t);
			}
		}
		if (dir < 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_L_MOVE);
		}
		else
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_R_MOVE);
		}
		mTrainBodyData.StartDrift(track, dir, t);
		if (pTrack(track).CopyChildTrack != null)
		{
			pTrack(track).CopyChildTrack.ParentBody.SetToRail(pTrack(track).CopyChildTrack.TrackIndex, dir, jump_flg, t, jump_h);
		}
	}

	public void OneTrackDrift(int dir, float t, float jump_h)
	{
		SetFrontJump(jump_h, t);
		if (dir == 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_R, eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, is_flg: false);
		}
		else if (dir > 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_R);
		}
		else if (dir < 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_L);
		}
		mTrainBodyData.StartOneTrackDrift(dir, t);
	}

	public void RevDrift(int dir, float t, float jump_h)
	{
		SetFrontJump(jump_h, t);
		mTrainBodyData.StartRevDrift(dir, t);
	}

	/// <summary>
	/// FrontJumpHightPer is h/4 clamped to 0..1: h 2 gives 0.5 and h 6 gives 1. The height rises
	/// from its current value by h over t/2, then falls to 0 over t/2, while the fraction goes 0 →
	/// 1 → 0.
	/// </summary>
	public void SetFrontJump(float h, float t, bool is_sound = true, bool is_rain = true)
	{
		FrontJumpHight = h;
		FrontJumpHightPer = h / 4f;
		if (FrontJumpHightPer < 0f)
		{
			FrontJumpHightPer = 0f;
		}
		if (FrontJumpHightPer > 1f)
		{
			FrontJumpHightPer = 1f;
		}
		SetBtlFlg(eTrailBtlFlg.eTBF_JMP_F_TRACK);
		float num = m_FrontJump.Get();
		m_FrontJump.Set(0, cInter.eInter.eSub, num, num + h, t / 2f);
		m_FrontJump.Set(1, cInter.eInter.eAdd, 0f, t / 2f);
		m_FrontJump.SetLoop(is_loop: false);
		m_FrontJump.ReStart();
		m_FrontJumpPer.Set(0, cInter.eInter.eSub, 0f, 1f, t / 2f);
		m_FrontJumpPer.Set(1, cInter.eInter.eAdd, 1f, 0f, t / 2f);
		m_FrontJumpPer.ReStart();
		if (is_sound)
		{
			mParentOrg.PlayJump(m_OrgNo, 0);
		}
		if (is_rain)
		{
			mTrainBodyData.RateRainParticle(3f, is_on: true);
		}
	}

	/// <summary>
	/// Reads height and time from the trigger. The next car gets them as both a front jump now and
	/// a rear trigger at the same rail, so the jump travels down the train car by car.
	/// </summary>
	public void SetRearJump(int index)
	{
		float value = m_RearJumpChk.Value[index];
		float value2 = m_RearJumpChk.Value2[index];
		RailChk._RailChk railChk = m_RearJumpChk.Get(index);
		SetRearJump(value, value2, is_sound: false);
		TrainBody nextBody = mParentOrg.GetNextBody(m_OrgNo);
		if (nextBody != null)
		{
			nextBody.SetFrontJump(value, value2, is_sound: false);
			nextBody.SetBackJumpRail(value, value2, railChk.chkrailline, railChk.length);
		}
	}

	public void SetRearJump(float h, float t, bool is_sound = true, bool is_rain = true)
	{
		SetBtlFlg(eTrailBtlFlg.eTBF_JMP_B_TRACK);
		float num = m_RearJump.Get();
		m_RearJump.Set(0, cInter.eInter.eSub, num, num + h, t / 2f);
		m_RearJump.Set(1, cInter.eInter.eAdd, 0f, t / 2f);
		m_RearJump.SetLoop(is_loop: false);
		m_RearJump.ReStart();
		m_RearJumpPer.Set(0, cInter.eInter.eSub, 0f, 1f, t / 2f);
		m_RearJumpPer.Set(1, cInter.eInter.eAdd, 1f, 0f, t / 2f);
		m_RearJumpPer.ReStart();
		if (is_sound)
		{
			mParentOrg.PlayJump(m_OrgNo, 1);
		}
		if (is_rain)
		{
			mTrainBodyData.RateRainParticle(3f, is_on: true);
		}
	}

	/// <summary>
	/// Moves the front sideways to x over frame with a hop from 0 to 1 and back; the one-wheel
	/// logic then ends when that offset stops.
	/// </summary>
	public void FrontMoveX(float x, float frame, cInter.eInter move_type)
	{
		m_OneWheelDriftX.Set(move_type, x, frame);
		m_OneWheelXPer.Set(0, cInter.eInter.eSub, 0f, 1f, frame / 2f);
		m_OneWheelXPer.Set(1, cInter.eInter.eAdd, 1f, 0f, frame / 2f);
		m_OneWheelXPer.ReStart();
	}

	public void FrontJump_To_BackJump(float chk_frame, float frame, float jump_h)
	{
	}

	/// <summary>
	/// The stored request goes into slot 1, or slot 0 when the org runs backward, and is passed on
	/// to a car copying track 0.
	/// </summary>
	public void FrontDrift_To_BackDrift(float chk_frame, bool jump_flg, float frame, float jump_h, bool is_back_track, int dir)
	{
		SetBtlFlg(eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT, eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT_END_RESEARV, is_flg: false);
		SetBtlFlg(eTrailBtlFlg.eTBF_F_DRIFT_TO_B_DRIFT);
		if (mParentOrg.IsBack())
		{
			pDriftParam(0).Set(chk_frame, jump_flg, frame, jump_h, is_back_track, dir);
		}
		else
		{
			pDriftParam(1).Set(chk_frame, jump_flg, frame, jump_h, is_back_track, dir);
		}
		if (pTrack(0).CopyChildTrack != null)
		{
			pTrack(0).CopyChildTrack.ParentBody.FrontDrift_To_BackDrift(chk_frame, jump_flg, frame, jump_h, is_back_track, dir);
		}
	}

	public void SearchDrift(int track, float chk_frame, bool jump_flg, float frame, float jump_h, bool is_back_track, int dir)
	{
		SetBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_FRONT, eTrailBtlFlg.eTBF_SEARCH_DRIFT_BACK, is_flg: false);
		if (track == 0)
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_FRONT);
		}
		else
		{
			SetBtlFlg(eTrailBtlFlg.eTBF_SEARCH_DRIFT_BACK);
		}
		pDriftParam(track).Set(chk_frame, jump_flg, frame, jump_h, is_back_track, dir);
	}

	/// <summary>
	/// Ignored when the car's speed factor is 0 or less. Otherwise the out bones slide 1.5 sideways
	/// and 0.5 down over 0.17 while tilting 5 degrees; L_Out is the mirror.
	/// </summary>
	private void R_Out()
	{
		if (!(GetPrivateSpeedPer() <= 0f))
		{
			m_OutRunAngle.Set(cInter.eInter.eFlat, 0f, -5f, 0.17f);
			m_OutRunPos.Set(cInter.eInter.eFlat, Vector3.zero, new Vector3(1.5f, -0.5f, 0f), 0.17f);
			SetBtlFlg(eTrailBtlFlg.eTBF_R_OUT);
			LR_Out();
		}
	}

	private void L_Out()
	{
		if (!(GetPrivateSpeedPer() <= 0f))
		{
			m_OutRunAngle.Set(cInter.eInter.eFlat, 0f, 5f, 0.17f);
			m_OutRunPos.Set(cInter.eInter.eFlat, Vector3.zero, new Vector3(-1.5f, -0.5f, 0f), 0.17f);
			SetBtlFlg(eTrailBtlFlg.eTBF_L_OUT);
			LR_Out();
		}
	}

	/// <summary>
	/// speed_per is half the speed clamped to 1..1.25: speed 2 gives 1 and speed 3 gives 1.25. A
	/// parent flag replaces the time with 1800. All push values are cleared so the out run starts
	/// clean, and a one-wheel car is brought down.
	/// </summary>
	private void LR_Out()
	{
		mParentOrg.PlayClash(m_OrgNo);
		speed_per = GetSpeed() / 2f;
		if (speed_per < 1f)
		{
			speed_per = 1f;
		}
		else if (speed_per > 1.25f)
		{
			speed_per = 1.25f;
		}
		m_OutRunFrame = mOrgInfo.pNotch_Info.OutRun_Frame * speed_per;
		if (mParentOrg.IsBack())
		{
			m_OutRunFrame *= -1f;
		}
		if (mParentOrg.mBtlTrain.ChkFlg(67108864uL))
		{
			m_OutRunFrame = 1800f;
		}
		m_OutParam = 0f;
		m_OutPer = 0f;
		m_OutFrame = 0f;
		m_RailOutParam = 0f;
		SetBtlFlg(eTrailBtlFlg.eTBF_R_WHEEL, eTrailBtlFlg.eTBF_L_WHEEL, eTrailBtlFlg.eTBF_RET_WHEEL, is_flg: false);
		if (IsOneWheelDrift())
		{
			StartOneDrift(0, is_out: true);
		}
	}

	/// <summary>
	/// Only when p1 is faster: p1 drops to its own add minus 0.1 and add factor minus 0.05, and p2
	/// takes p1's old values. Returns false and changes nothing otherwise.
	/// </summary>
	private bool SwapSpeed(TrainOrg p1, TrainOrg p2, float t = 1f)
	{
		if (p1.GetSpeed() > p2.GetSpeed())
		{
			float add = p1.mBtlTrain.GetAdd();
			float addPer = p1.mBtlTrain.GetAddPer();
			p1.mBtlTrain.ClashHit(add - 0.1f, addPer - 0.05f, 0.7f, t);
			p2.mBtlTrain.ClashHitUp(add, addPer);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Once the fire countdown runs out with no new contact, the contact count is reset and the
	/// fire particle stops.
	/// </summary>
	private void AmbHitChk(float t)
	{
		if (!mTrainBodyData.IsD39Fire && !(ChkFireStop <= 0f))
		{
			ChkFireStop -= t;
			if (ChkFireStop <= 0f)
			{
				hit_amb_cnt = 0;
				mTrainBodyData.StopFireParticle();
			}
		}
	}

	public void AmbExit(TrainCollision hit_body)
	{
		if (hit_body.ColliderType == eTrainCollider.Front)
		{
			hit_amb_cnt--;
			if (hit_amb_cnt <= 0)
			{
				mTrainBodyData.StopFireParticle();
			}
		}
	}

	/// <summary>
	/// Moves the fire particle to each contact point in turn, so the last contact is the one shown.
	/// It plays only above frame speed 1 and faces away from the side given by the world x sign.
	/// </summary>
	public void AmbStay(TrainCollision hit_body, Collision other_collider, TrainCollision amb)
	{
		if (mTrainBodyData.IsD39Fire)
		{
			return;
		}
		if (hit_body.ColliderType == eTrainCollider.Front)
		{
			hit_pos = other_collider.contacts;
			for (int i = 0; i < hit_pos.Length; i++)
			{
				ChkFireStop = 0.1f;
				mTrainBodyData.BodyFireParticle.transform.position = other_collider.contacts[i].point;
				if (GetSpeedNoTimeScale_Frame() > 1f)
				{
					mTrainBodyData.PlayFireParticle();
				}
				if (mTrainBodyData.BodyFireParticle.transform.position.x > 0f)
				{
					mTrainBodyData.FireRot.z = -90f;
				}
				else
				{
					mTrainBodyData.FireRot.z = 90f;
				}
				mTrainBodyData.BodyFireParticle.transform.localRotation = Quaternion.Euler(mTrainBodyData.FireRot);
			}
		}
	}

	/// <summary>
	/// Front or back hits on sound objects only score, play a hit and show particles; num selects
	/// the track, forced to 0 on single-track cars. Drifting into stop or reflect objects stops the
	/// car or launches it. Other front hits: stop objects stop the car, a one-wheel car clashes
	/// back down, and an out-running car ends its out run early.
	/// </summary>
	public void AmbHit(TrainCollision hit_body, Collision other_collider, TrainCollision amb)
	{
		if (hit_body.ColliderType == eTrainCollider.Front || hit_body.ColliderType == eTrainCollider.Back)
		{
			int num = 0;
			if (hit_body.ColliderType == eTrainCollider.Back)
			{
				num = 1;
			}
			if (mParentOrg.IsOneTrack())
			{
				num = 0;
			}
			if (amb.ColliderType == eTrainCollider.Sound_S)
			{
				cGameMgr.Instance.AddFreeModePoint(3, TimeGetBonus.eTimeGet.Touch);
				mParentOrg.PlayBodyHit_M(m_OrgNo, num);
				ShowHitParticle(other_collider);
				return;
			}
			if (amb.ColliderType == eTrainCollider.Sound_M)
			{
				cGameMgr.Instance.AddFreeModePoint(3, TimeGetBonus.eTimeGet.Touch);
				mParentOrg.PlayBodyHit_M(m_OrgNo, num);
				ShowHitParticle(other_collider);
				return;
			}
		}
		cGameMgr.Instance.mComicMgr.mScriptEngine.BodyHit(this, hit_body);
		if (IsDrift())
		{
			if (amb.ColliderType == eTrainCollider.StopDriftAMBObj)
			{
				if (hit_body.ColliderType == eTrainCollider.Left || hit_body.ColliderType != eTrainCollider.Right)
				{
					ShowHitParticle(other_collider);
					if (!mParentOrg.IsOneTrack())
					{
						ClashStop();
					}
					return;
				}
			}
			else if (amb.ColliderType == eTrainCollider.AMB_RefDrift)
			{
				ShowHitParticle(other_collider);
				if (!mParentOrg.IsOneTrack() || !ChkBtlFlg(eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, eTrailBtlFlg.eTBF_1TRACK_DRIFT_R))
				{
					Clash_Fly(10f, 5f);
				}
				return;
			}
		}
		if (hit_body.ColliderType != eTrainCollider.Front)
		{
			return;
		}
		ShowHitParticle(other_collider);
		if (amb.ColliderType == eTrainCollider.StopAMBObj)
		{
			ClashStop();
		}
		else if (IsOneWheelDrift())
		{
			ClashOneWheel();
		}
		else if (amb.ColliderType == eTrainCollider.StopDriftAMBObj || amb.ColliderType == eTrainCollider.AMB_RefDrift)
		{
			if (IsOutRun())
			{
				cGameMgr.Instance.AddFreeModePoint(3, TimeGetBonus.eTimeGet.Touch);
				mParentOrg.PlayBodyHit_M(m_OrgNo, 0);
				m_OutRunFrame = 0f;
			}
		}
	}

	/// <summary>
	/// The contact count rises once per call, not per contact point, matching the single decrement
	/// in AmbExit.
	/// </summary>
	private void ShowHitParticle(Collision other_collider)
	{
		hit_amb_cnt++;
		for (int i = 0; i < other_collider.contacts.Length; i++)
		{
			mTrainBodyData.BodyHitParticle.transform.position = other_collider.contacts[i].point;
			if (GetSpeedNoTimeScale_Frame() > 1f)
			{
				mTrainBodyData.BodyHitParticle.Play();
			}
			ChkFireStop = 0.1f;
		}
	}

	public void BodyExit(TrainCollision hit_body, Collision other_collider, TrainCollision other_body)
	{
		if (other_body.ParentBody == null)
		{
			AmbExit(hit_body);
		}
	}

	/// <summary>
	/// Scenery has no ParentBody. Between trains, only the car whose train number is lower or equal
	/// handles the contact, so a pair with different numbers is processed once.
	/// </summary>
	public void BodyStay(TrainCollision hit_body, Collision other_collider, TrainCollision other_body)
	{
		if (other_body.ParentBody == null)
		{
			AmbStay(hit_body, other_collider, other_body);
		}
		else
		{
			if (mParentOrg.TrainNo > other_body.ParentBody.mParentOrg.TrainNo)
			{
				return;
			}
			SwapSpeed(mParentOrg, other_body.ParentBody.mParentOrg);
		}
	}

	/// <summary>
	/// Both cars run BodyClash first. A car below full speed factor only records CLASH. Opposite
	/// one-wheel and drift sides swap speed. A one-wheel car forces a same-side drifting opponent
	/// onto one wheel and rolls both apart, or otherwise drops back down.
	/// </summary>
	public void BodyHit(TrainCollision hit_body, Collision other_collider, TrainCollision other_body)
	{
		if (other_body.ParentBody == null)
		{
			AmbHit(hit_body, other_collider, other_body);
		}
		else
		{
			if (mParentOrg.TrainNo > other_body.ParentBody.mParentOrg.TrainNo)
			{
				return;
			}
			for (int i = 0; i < other_collider.contacts.Length; i++)
			{
				mTrainBodyData.BodyHitParticle.transform.position = other_collider.contacts[i].point;
				mTrainBodyData.BodyHitParticle.Play();
				ChkFireStop = 0.1f;
			}
			BodyClash();
			other_body.ParentBody.BodyClash();
			if (GetPrivateSpeedPer() < 1f)
			{
				SetBtlFlg(eTrailBtlFlg.eTBF_CLASH);
				return;
			}
			else if ((ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R) && ChkBtlFlg(eTrailBtlFlg.eTBF_L_MOVE)) || (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L) && ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE)))
			{
				SwapSpeed(mParentOrg, other_body.ParentBody.mParentOrg);
				return;
			}
			else if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_L))
			{
				Debug.LogError("左片輪でヒット");
				if (other_body.ParentBody.ChkBtlFlg(eTrailBtlFlg.eTBF_L_MOVE))
				{
					Debug.LogError("相手が左ドリフト");
					if (!other_body.ParentBody.IsOneWheelDrift())
					{
						Debug.LogError("相手が片輪ドリフトではない");
						other_body.ParentBody.OneWheelDrift_R_Ex();
					}
					if (SwapSpeed(mParentOrg, other_body.ParentBody.mParentOrg))
					{
						Debug.LogError("速度交換");
						other_body.ParentBody.Set_BodyLR(1f);
						Set_BodyLR(-1f);
					}
					mParentOrg.PlayClash(m_OrgNo);
					return;
				}
				Debug.LogError("片輪ドリフト戻し");
				SetFrontJump(mOrgInfo.pNotch_Info.Jump, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
				StartOneDrift(0, is_out: true);
			}
			else if (ChkBtlFlg(eTrailBtlFlg.eTBF_1WHEEL_DRIFT_R))
			{
				Debug.LogError("右片輪でヒット");
				if (other_body.ParentBody.ChkBtlFlg(eTrailBtlFlg.eTBF_R_MOVE))
				{
					Debug.LogError("相手が右ドリフト");
					if (!other_body.ParentBody.IsOneWheelDrift())
					{
						Debug.LogError("相手が片輪ドリフトではない");
						other_body.ParentBody.OneWheelDrift_L_Ex();
					}
					if (SwapSpeed(mParentOrg, other_body.ParentBody.mParentOrg))
					{
						Debug.LogError("速度交換");
						other_body.ParentBody.Set_BodyLR(-1f);
						Set_BodyLR(1f);
					}
					mParentOrg.PlayClash(m_OrgNo);
					return;
				}
				Debug.LogError("片輪ドリフト戻し");
				SetFrontJump(mOrgInfo.pNotch_Info.Jump, mOrgInfo.pNotch_Info.ChangeFrame, is_sound: false);
				StartOneDrift(0, is_out: true);
			}
			// Contact with the opponent's lead car front or sides swaps speed in a direction
			// chosen by the CPU root's train position. A drifting car is pushed back the other
			// way, and the lead car flies off if the opponent has that flag.
			if ((other_body.ParentBody.m_OrgNo == 0 && other_body.ColliderType == eTrainCollider.Front) || (other_body.ParentBody.m_OrgNo == 0 && other_body.ColliderType == eTrainCollider.Right) || (other_body.ParentBody.m_OrgNo == 0 && other_body.ColliderType == eTrainCollider.Left))
			{
				if ((int)cGameMgr.Instance.mControll.mCPURoot.mTrainPos == 0)
				{
					SwapSpeed(mParentOrg, other_body.ParentBody.mParentOrg);
				}
				else
				{
					SwapSpeed(other_body.ParentBody.mParentOrg, mParentOrg);
				}
				if (IsDrift())
				{
					if (hit_body.ColliderType == eTrainCollider.Left)
					{
						Debug.LogError("左側ヒット");
						mParentOrg.ChkRight_Rail(m_OrgNo, 0f);
					}
					else if (hit_body.ColliderType == eTrainCollider.Right)
					{
						Debug.LogError("右側ヒット");
						mParentOrg.ChkLeft_Rail(m_OrgNo, 0f);
					}
				}
				if (m_OrgNo == mParentOrg.GetTopBody() && other_body.ParentBody.mParentOrg.mBtlTrain.ChkFlg(131072uL))
				{
					if (!IsOneWheelDrift())
					{
						Clash_Fly(3f, 2f);
					}
				}
				else
				{
					mParentOrg.PlayClash(m_OrgNo);
				}
				return;
			}
			// Any other contact flags the opponent's train. A lead car's front hit on a drifting
			// opponent's side sets that opponent's ATK flag, which forces its out run; a back hit
			// launches this car or gives the opponent the speed.
			other_body.ParentBody.mParentOrg.mBtlTrain.SetFlg(16uL);
			if (m_OrgNo == mParentOrg.GetTopBody() && hit_body.ColliderType == eTrainCollider.Front)
			{
				if (other_body.ParentBody.ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT))
				{
					if (other_body.ColliderType == eTrainCollider.Left)
					{
						other_body.ParentBody.SetBtlFlg(eTrailBtlFlg.eTBF_L_ATK);
					}
					else if (other_body.ColliderType == eTrainCollider.Right)
					{
						other_body.ParentBody.SetBtlFlg(eTrailBtlFlg.eTBF_R_ATK);
					}
				}
				SwapSpeed(mParentOrg, other_body.ParentBody.mParentOrg);
			}
			else if (hit_body.ColliderType == eTrainCollider.Back)
			{
				if (other_body.ParentBody.mParentOrg.mBtlTrain.ChkFlg(131072uL))
				{
					SetBtlFlg(eTrailBtlFlg.eTBF_CLASH_FLY);
				}
				else
				{
					SwapSpeed(other_body.ParentBody.mParentOrg, mParentOrg);
				}
				if (other_body.ParentBody.ChkBtlFlg(eTrailBtlFlg.eTBF_DRIFT))
				{
					if (other_body.ColliderType == eTrainCollider.Left)
					{
						other_body.ParentBody.SetBtlFlg(eTrailBtlFlg.eTBF_L_ATK);
					}
					else if (other_body.ColliderType == eTrainCollider.Right)
					{
						other_body.ParentBody.SetBtlFlg(eTrailBtlFlg.eTBF_R_ATK);
					}
				}
			}
			mParentOrg.PlayClash(m_OrgNo);
		}
	}
}
