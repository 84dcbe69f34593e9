/*
 * Drives the train HUD. Create resets the timer and gauges and loads sound, and SetTrain then
 * binds one TrainOrg and builds the notch and brake tables, car icons and per-Org widgets from
 * OrgInfo.Org. After that, UI_Update runs every frame: it advances the lap clock and bonus popups,
 * eases the notch, brake, lever and boost gauges toward targets polled from the train, and redraws
 * the speedometer, level readout, icons and tilt display. The elapsed time and star tally end up
 * in ShowRecord, which saves them and opens the record window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainUI : ClassBase
{
	[Button("SaveRecord", "レコード保存")]
	public int _save_rec;
	public UIPanel mPanel;
	public UI2DSprite NotchImage;
	public UI2DSprite BreakeImage;
	public UI2DSprite LightningFullNotchPer;
	public UI2DSprite BoostPer;
	public UI2DSprite NotchFrameImage;
	public Transform MaskonOffset;
	public UI2DSprite MaskonImage;
	/// <summary>
	/// Current notch and brake positions shown by the gauges; ToNotch and ToBreake keep each one a
	/// valid index into its table, and ToMaskon combines both.
	/// </summary>
	public int mNotchPower;
	public int mBreakePower;
	public GameObject AnarogMeter;
	public GameObject MeterObject;
	public GameObject DigitalMeter;
	public UI2DSprite DigtalMeterImage;
	public UILabel DigitalSpeed;
	public UI2DSprite UDTrain;
	public UILabel UDLabel;
	public GameObject HurikoTree;
	public UI2DSprite HurikoTrain;
	public UI2DSprite HurikoGrass;
	public GameObject KQTree;
	public GameObject TurboLight;
	public UILabel TurboLabel;
	public MaroonStar MaroonStar;
	public UVFire mUVFire;
	public DekiUI mDekiUI;
	public GameObject TrainIconTree;
	public Sprite[] Res_TrainIconImg;
	public Sprite[] Res_NotchFrame;
	public Sprite[] MaskonBordImg;
	/// <summary>
	/// Gauge fill fraction per handle position; length is step count plus one so index 0 is the
	/// empty position.
	/// </summary>
	public float[] Notch_PerList;
	public float[] Breake_PerList;
	private Color UpColor = Color.green;
	private Color DownColor = Color.red;
	private Color NormColor = Color.white;
	private cInter HurikoRot = new cInter();
	public List<TrainIcon> TrainIconList = new List<TrainIcon>();
	private cInter NotchPer = new cInter();
	private cInter BreakePer = new cInter();
	private cInter MaskonPos = new cInter();
	private cInter mBoostPer = new cInter();
	public bool DebugCreateNotchFlg;
	public int DebugCreateNotch = 4;
	public int DebugToNotch;
	public int DebugToBreake;
	public bool DebugChangeNotch;
	public TrainOrg mTrain;
	/// <summary>
	/// OldSpeed is a smoothed copy of the train speed, and km is the displayed value derived from
	/// it, floored at 0.
	/// </summary>
	public float OldSpeed;
	public float km;
	public cLineWorkParticle mLineWork;
	public TrainSound mTrainSound;
	public Transform UpTree;
	public Transform BtmTree;
	public GameObject TimeTree;
	public UILabel TimeLabel;
	public UILabel BestTimeLabel;
	public UILabel RollLabel;
	public UILabel BestRollLabel;
	/// <summary>
	/// Time_Sec stays below 60 by carrying whole minutes into Time_Min.
	/// </summary>
	public int Time_Min;
	public float Time_Sec;
	public int StarCnt;
	public int BestTime_Min;
	public float BestTime_Sec;
	public int BestStarCnt;
	public GameObject TimeGetTree;
	public TimeGetBonus TimeGetPrefab;
	public bool is_time_stop;
	public GameObject RecordUITree;
	public RecordWnd mRecordWnd;
	private string roll_text;
	private string stanp_text;
	private string touch_text;
	public Vector3 hit_pos;
	/// <summary>
	/// Filled by Goal and read once by TimeUpdate to scale the last frame's time.
	/// </summary>
	public float max_distance;
	public float min_distance;
	public float hit_distance;
	public bool is_goal;
	/// <summary>
	/// Drives mPanel.alpha; Create starts it at 1, ShowUI targets 1 and HideUI targets 0.
	/// </summary>
	private cInter PosPer = new cInter();
	public List<TimeGetBonus> mTimeGetList = new List<TimeGetBonus>();
	public TrainIcon mTrainIconPrefab;
	private Vector3 v = Vector3.zero;
	private bool islimit;
	private float per;
	private Vector3 huriko_rot;
	/// <summary>
	/// Starting at -100 makes the first HurikoUpdate repaint the colours unless GetHuriko returns
	/// -100.
	/// </summary>
	private int old_huriko = -100;
	/// <summary>
	/// Reused every frame; only y is written, so x and z stay 0.
	/// </summary>
	private Vector3 maskon_img_pos = Vector3.zero;

	public void TurboOn()
	{
		TurboLight.SetActive(true);
		TurboLabel.color = Color.red;
	}

	/// <summary>
	/// Also caches the three popup captions AddStar uses, so those captions are null until this has
	/// run.
	/// </summary>
	public void InitTime()
	{
		is_goal = false;
		is_time_stop = false;
		Time_Sec = 0f;
		Time_Min = 0;
		StarCnt = 0;
		UpdateTimeLabel();
		// Negative arguments make the best-time label show the placeholder.
		UpdateBestTimeLabel(-1, -1f);
		UpdateBestRoll(0);
		roll_text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 310);
		stanp_text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 311);
		touch_text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 312);
	}

	private void UpdateTimeLabel()
	{
		// Example: Time_Min 3 and Time_Sec 7.5 give "03:07.500".
		TimeLabel.text = Time_Min.ToString("D2") + ":" + Time_Sec.ToString("00.000");
	}

	private void UpdateStarLabel()
	{
		RollLabel.text = StarCnt.ToString();
	}

	public void UpdateBestTimeLabel(int min, float sec)
	{
		BestTime_Min = min;
		BestTime_Sec = sec;
		// Either part being negative means no best time and shows the dashed placeholder.
		if (BestTime_Min < 0 || BestTime_Sec < 0f)
		{
			BestTimeLabel.text = "--:--.---";
		}
		else
		{
			BestTimeLabel.text = BestTime_Min.ToString("D2") + ":" + BestTime_Sec.ToString("00.000");
		}
	}

	public void UpdateBestRoll(int roll)
	{
		BestStarCnt = roll;
		BestRollLabel.text = BestStarCnt.ToString();
	}

	/// <summary>
	/// Measures how far into the goal box the crossing happened: min_distance is box centre to
	/// current player position, max_distance is centre to previous position, and hit_distance is
	/// centre to the box point closest to the previous position.
	/// </summary>
	public void Goal(EventChecker p)
	{
		is_goal = true;
		hit_pos = p.mBox.ClosestPointOnBounds(p.mEventCheckerMgr.old_player_pos);
		min_distance = Vector3.Distance(p.mBox.bounds.center, p.mEventCheckerMgr.player_pos);
		max_distance = Vector3.Distance(p.mBox.bounds.center, p.mEventCheckerMgr.old_player_pos);
		hit_distance = Vector3.Distance(p.mBox.bounds.center, hit_pos);
	}

	/// <summary>
	/// An eTimeGet value other than the three handled still raises the count but shows no popup.
	/// </summary>
	public void AddStar(int add_star, TimeGetBonus.eTimeGet _timeget)
	{
		StarCnt += add_star;
		UpdateStarLabel();
		switch (_timeget)
		{
		case TimeGetBonus.eTimeGet.Roll:
			ShowGetBonus(add_star, roll_text);
			break;
		case TimeGetBonus.eTimeGet.Stanp:
			ShowGetBonus(add_star, stanp_text);
			break;
		case TimeGetBonus.eTimeGet.Touch:
			ShowGetBonus(add_star, touch_text);
			break;
		}
	}

	/// <summary>
	/// Every visible popup is shifted up by 64 (AddY with 64 and 0.5), then the first hidden one is
	/// reused; when all are visible a new one is made and added, so the pool only grows. The new or
	/// reused popup itself is not shifted.
	/// </summary>
	private void ShowGetBonus(int add_star, string str)
	{
		for (int i = 0; i < mTimeGetList.Count; i++)
		{
			if (mTimeGetList[i].gameObject.activeInHierarchy)
			{
				mTimeGetList[i].AddY(64f, 0.5f);
			}
		}
		for (int j = 0; j < mTimeGetList.Count; j++)
		{
			if (!mTimeGetList[j].gameObject.activeInHierarchy)
			{
				mTimeGetList[j].Show(str);
				return;
			}
		}
		TimeGetBonus timeGetBonus = AddTimeGet();
		timeGetBonus.Show(str);
		mTimeGetList.Add(timeGetBonus);
	}

	/// <summary>
	/// Preallocates six popups so the first six bonuses need no instantiation.
	/// </summary>
	private void CreateTimeGet()
	{
		for (int i = 0; i < 6; i++)
		{
			mTimeGetList.Add(AddTimeGet());
		}
	}

	private TimeGetBonus AddTimeGet()
	{
		TimeGetBonus timeGetBonus = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<TimeGetBonus>(TimeGetPrefab);
		SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(TimeGetTree.transform, timeGetBonus.transform);
		timeGetBonus.Create();
		return timeGetBonus;
	}

	public void Create()
	{
		InitTime();
		RecordUITree.SetActive(false);
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFreeRunMode())
		{
			mRecordWnd.Create();
			TimeTree.gameObject.SetActive(true);
			// TimeTree is moved under the scene UI tree here; Remove moves it back under BtmTree.
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(SingletonMonoBehaviour<cGameMgr>.Instance.SceneUITree.transform, TimeTree.transform);
			CreateTimeGet();
		}
		else
		{
			TimeTree.gameObject.SetActive(false);
		}
		// Gauges start at their cInter defaults and are drawn once so the first frame shows them
		// before any train input.
		NotchPer.Set();
		BreakePer.Set();
		MaskonPos.Set();
		mBoostPer.Set();
		BoostPer.fillAmount = mBoostPer.Get();
		PosPer.Set(1f);
		UpdateNotchImg();
		UpdateBreakeImg();
		UpdateMaskonImg();
		UpdateUIPos();
		UpdateLightningFullnotchImg(0f);
		UpdateBoostPerImg(0f);
		// The sound prefab is loaded only when none is assigned, and parented to this object.
		if (mTrainSound == null)
		{
			GameObject gameObject = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/TrainSound");
			if (gameObject != null)
			{
				mTrainSound = gameObject.GetComponent<TrainSound>();
				gameObject.transform.parent = base.transform;
			}
		}
		if (mTrainSound != null)
		{
			mTrainSound.mTrainUI = this;
			mTrainSound.LoadSound();
		}
	}

	/// <summary>
	/// Destroys every pooled popup at once and empties the list, so a later Create rebuilds the
	/// pool. TrainIconList and mTrain are left as they are.
	/// </summary>
	public void Remove()
	{
		if (mTrainSound != null)
		{
			mTrainSound.Remove();
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(BtmTree, TimeTree.transform);
		for (int i = 0; i < mTimeGetList.Count; i++)
		{
			UnityEngine.Object.DestroyImmediate(mTimeGetList[i].gameObject);
		}
		mTimeGetList.Clear();
	}

	/// <summary>
	/// Works once: if a train is already bound it logs and returns without changing anything.
	/// </summary>
	public void SetTrain(TrainOrg t)
	{
		if (mTrain != null)
		{
			Debug.LogError("SetTrain!!");
			return;
		}
		mTrain = t;
		if (mTrain != null)
		{
			mTrain.mTrainSound = mTrainSound;
		}
		// SetNotch accepts only 4, 5 or 12 steps.
		SetNotch(mTrain.mBtlTrain.OrgInfo.Notch_Cnt);
		// SetBreake(9) overwrites the frame sprite, lever board and offset that SetNotch just set,
		// so SetNotch must run first.
		if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.E233)
		{
			SetBreake(9);
		}
		else
		{
			SetBreake(5);
		}
		// Needs mTrain set, since icons are paired with mTrain.BodyList.
		CreateTrainIcon();
		// The tilt panel is hidden by default and shown, with its own sprite, only for the three
		// Org values below.
		HurikoTree.SetActive(false);
		if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.JR2000)
		{
			HurikoTree.SetActive(true);
			HurikoTrain.sprite2D = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadSprite("train_ui", "jr_2000", FilterMode.Bilinear, Define.PIVOT_CENTER);
		}
		else if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.Mu2000)
		{
			HurikoTree.SetActive(true);
			HurikoTrain.sprite2D = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadSprite("train_ui", "mu_2000", FilterMode.Bilinear, Define.PIVOT_CENTER);
		}
		else if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.H2300)
		{
			HurikoTree.SetActive(true);
			HurikoTrain.sprite2D = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadSprite("train_ui", "hq_2300", FilterMode.Bilinear, Define.PIVOT_CENTER);
		}
		KQTree.SetActive((mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.KQ2199 || mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.KQ21XX) ? true : false);
		TurboLight.SetActive(false);
		TurboLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 55);
		MaroonStar.gameObject.SetActive((mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.H7001) ? true : false);
		if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.H7001)
		{
			MaroonStar.Init();
		}
		mUVFire.gameObject.SetActive((mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.Arban21000R) ? true : false);
		if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.Arban21000R)
		{
			mUVFire.Init();
		}
		mDekiUI.gameObject.SetActive((mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki) ? true : false);
		if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.Deki)
		{
			mDekiUI.Init();
		}
		// SetMeter picks analog or digital drawing from which of these two objects is active.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.MeterIndex > 0)
		{
			AnarogMeter.SetActive(false);
			DigitalMeter.SetActive(true);
		}
		else
		{
			AnarogMeter.SetActive(true);
			DigitalMeter.SetActive(false);
		}
	}

	public void UpdateSound(float update_speed)
	{
		if (mTrainSound != null)
		{
			mTrainSound.UpdateSound(update_speed, mTrain);
		}
	}

	/// <summary>
	/// Moves OldSpeed 10% of the way to the current speed per call: from 0 toward 2 it goes 0.2,
	/// then 0.38. km = OldSpeed*60/1.11, so OldSpeed 1.85 gives 100.
	/// </summary>
	public void UpdateSpeed()
	{
		// With no train the meter is still redrawn from the last km.
		if (mTrain == null)
		{
			SetMeter();
			return;
		}
		OldSpeed -= (OldSpeed - mTrain.GetSpeed()) * 0.1f;
		km = OldSpeed * 60f / 1.11f;
		if (km < 0f)
		{
			km = 0f;
		}
		SetMeter();
		SetLineWork();
	}

	private void SetMeter()
	{
		if (AnarogMeter.activeSelf)
		{
			// The needle turns -1.81 degrees per km; 100 km gives -181.
			MeterObject.transform.localRotation = Quaternion.Euler(0f, 0f, (0f - km) * 1.81f);
		}
		else if (DigitalMeter.activeSelf)
		{
			// The fill moves in 2 km steps: km 100 gives 50 steps, 0.0105 + 50*0.01108 = 0.5645.
			// The text truncates km to a whole number.
			DigtalMeterImage.fillAmount = 0.0105f + (int)(km / 2f) * 0.01108f;
			DigitalSpeed.text = ((int)km).ToString("D");
		}
	}

	private void SetLineWork()
	{
		if (mLineWork != null)
		{
			// Per is 0 at 80 km and 1 at 150 km; it is not clamped here, so it goes negative below
			// 80 and above 1 past 150.
			mLineWork.Per = (km - 80f) / 70f;
		}
	}

	private void UpdateNotch()
	{
		if (mTrain == null)
		{
			return;
		}
		// Boost target is (speed ratio - 1) * 3, so a ratio of 1.2 gives 0.6 and a ratio of 1 or
		// less gives 0 or less.
		UpdateBoostPerImg((mTrain.NowSpeedPer() - 1f) * 3f);
		// Retargets only on change, so an ease in progress is not restarted every frame.
		if (mTrain.mBtlTrain.Notch != mNotchPower)
		{
			ToNotch(mTrain.mBtlTrain.Notch);
		}
	}

	private void UpdateBreake()
	{
		if (mTrain == null)
		{
			return;
		}
		// Example: a release frame of 0.3 gives a fill of 0.5.
		UpdateLightningFullnotchImg(mTrain.mBtlTrain.m_Breake_ReleaseFrame / 0.6f);
		if (mTrain.mBtlTrain.Break != mBreakePower)
		{
			ToBreake(mTrain.mBtlTrain.Break);
		}
	}

	public void UpdateTrainIcon()
	{
		if (mTrain == null)
		{
			return;
		}
		// H4050 has five icons: icon 0 always updates, and IsGasTarbin picks pair 1-2 or pair 3-4,
		// which sit at the same positions.
		if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.H4050)
		{
			TrainIconList[0].UpdateIcon();
			if (mTrain.mBtlTrain.IsGasTarbin())
			{
				TrainIconList[1].UpdateIcon();
				TrainIconList[2].UpdateIcon();
			}
			else
			{
				TrainIconList[3].UpdateIcon();
				TrainIconList[4].UpdateIcon();
			}
		}
		else
		{
			// Other trains update one icon per body, so TrainIconList must hold at least
			// BodyList.Length entries.
			for (int i = 0; i < mTrain.BodyList.Length; i++)
			{
				TrainIconList[i].UpdateIcon();
			}
		}
	}

	private void UpdateUIPos()
	{
		mPanel.alpha = PosPer.Get();
	}

	public void ShowUI(float t)
	{
		PosPer.Set(cInter.eInter.eSub, 1f, t);
		UpdateUIPos();
	}

	/// <summary>
	/// Saves before showing; the window gets the same time format as the HUD, and ClosedRecord runs
	/// as its callback to hide the tree again.
	/// </summary>
	public void ShowRecord()
	{
		SaveRecord();
		RecordUITree.SetActive(true);
		mRecordWnd.TimeLabel.text = Time_Min.ToString("D2") + ":" + Time_Sec.ToString("00.000");
		mRecordWnd.StarLabel.text = StarCnt.ToString();
		mRecordWnd.Show(ClosedRecord);
	}

	private void ClosedRecord()
	{
		RecordUITree.SetActive(false);
	}

	private void SaveRecord()
	{
		// A false result from the manager's save raises system message 202.
		bool flag = SingletonMonoBehaviour<cGameMgr>.Instance.SaveRecord(Time_Min, Time_Sec);
		if (!flag)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 202);
		}
	}

	public void HideUI(float t)
	{
		PosPer.Set(cInter.eInter.eSub, 0f, t);
		UpdateUIPos();
	}

	/// <summary>
	/// The template icon is loaded once and kept inactive; copies are made from it. Each train adds
	/// OrgCnt icons, and BodyList and Res_TrainIconImg need at least that many entries.
	/// </summary>
	private void CreateTrainIcon()
	{
		if (mTrainIconPrefab == null)
		{
			mTrainIconPrefab = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/TrainIcon", base.transform).GetComponent<TrainIcon>();
			mTrainIconPrefab.gameObject.SetActive(false);
		}
		for (int i = 0; i < mTrain.mBtlTrain.OrgInfo.OrgCnt; i++)
		{
			TrainIconList.Add(SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<TrainIcon>(mTrainIconPrefab));
		}
		for (int j = 0; j < TrainIconList.Count; j++)
		{
			TrainIconList[j].Body = mTrain.BodyList[j];
			TrainIconList[j].transform.parent = TrainIconTree.transform;
			TrainIconList[j].transform.localScale = Vector3.one;
			// Icons are laid out right to left 70 apart: with 4 icons the x values are 210, 140,
			// 70 and 0.
			TrainIconList[j].transform.localPosition = new Vector3((float)(TrainIconList.Count - 1 - j) * 70f, 0f, 0f);
			TrainIconList[j].gameObject.SetActive(true);
			TrainIconList[j].SetIcon(Res_TrainIconImg[j].texture);
		}
		// Icons 3 and 4 are moved onto the spots of 1 and 2 and given the same sprites, which
		// gives the alternative pair UpdateTrainIcon chooses between.
		if (mTrain.mBtlTrain.OrgInfo.Org == Define.eOrg.H4050)
		{
			TrainIconList[0].transform.localPosition = new Vector3(140f, 0f, 0f);
			TrainIconList[1].transform.localPosition = new Vector3(70f, 0f, 0f);
			TrainIconList[2].transform.localPosition = new Vector3(0f, 0f, 0f);
			TrainIconList[3].transform.localPosition = new Vector3(70f, 0f, 0f);
			TrainIconList[3].SetIcon(Res_TrainIconImg[1].texture);
			TrainIconList[4].transform.localPosition = new Vector3(0f, 0f, 0f);
			TrainIconList[4].SetIcon(Res_TrainIconImg[2].texture);
		}
	}

	/// <summary>
	/// Resets the lever board to its first sprite and offset 108. For a count not handled below, an
	/// error is logged and the table stays all zeros, so every notch draws an empty gauge.
	/// </summary>
	public void SetNotch(int notch)
	{
		MaskonImage.sprite2D = MaskonBordImg[0];
		MaskonImage.MakePixelPerfect();
		MaskonOffset.localPosition = new Vector3(0f, 108f, 0f);
		Notch_PerList = new float[notch + 1];
		switch (notch)
		{
		case 4:
			// Only the 4-step frame is resized with MakePixelPerfect.
			NotchFrameImage.sprite2D = Res_NotchFrame[0];
			NotchFrameImage.MakePixelPerfect();
			Notch_PerList[0] = 0f;
			Notch_PerList[1] = 0.224f;
			Notch_PerList[2] = 0.47f;
			Notch_PerList[3] = 0.71f;
			Notch_PerList[4] = 1f;
			break;
		case 5:
			NotchFrameImage.sprite2D = Res_NotchFrame[1];
			Notch_PerList[0] = 0f;
			Notch_PerList[1] = 0.174f;
			Notch_PerList[2] = 0.347f;
			Notch_PerList[3] = 0.53f;
			Notch_PerList[4] = 0.713f;
			Notch_PerList[5] = 1f;
			break;
		case 12:
			NotchFrameImage.sprite2D = Res_NotchFrame[2];
			Notch_PerList[0] = 0f;
			Notch_PerList[1] = 0.072f;
			Notch_PerList[2] = 0.15f;
			Notch_PerList[3] = 0.232f;
			Notch_PerList[4] = 0.314f;
			Notch_PerList[5] = 0.396f;
			Notch_PerList[6] = 0.477f;
			Notch_PerList[7] = 0.56f;
			Notch_PerList[8] = 0.642f;
			Notch_PerList[9] = 0.725f;
			Notch_PerList[10] = 0.825f;
			Notch_PerList[11] = 0.93f;
			Notch_PerList[12] = 1f;
			break;
		default:
			Debug.LogError("SetNotch Err!! " + notch);
			break;
		}
	}

	/// <summary>
	/// Five steps keep the frame and lever board from SetNotch, and nine swap them. Any other count
	/// leaves an all-zero table without logging.
	/// </summary>
	public void SetBreake(int breake_cnt)
	{
		Breake_PerList = new float[breake_cnt + 1];
		switch (breake_cnt)
		{
		case 5:
			Breake_PerList[0] = 0f;
			Breake_PerList[1] = 0.169f;
			Breake_PerList[2] = 0.342f;
			Breake_PerList[3] = 0.525f;
			Breake_PerList[4] = 0.717f;
			Breake_PerList[5] = 1f;
			break;
		case 9:
			NotchFrameImage.sprite2D = Res_NotchFrame[3];
			NotchFrameImage.MakePixelPerfect();
			MaskonOffset.localPosition = new Vector3(0f, -64f, 0f);
			MaskonImage.sprite2D = MaskonBordImg[1];
			MaskonImage.MakePixelPerfect();
			Breake_PerList[0] = 0f;
			Breake_PerList[1] = 0.065f;
			Breake_PerList[2] = 0.156f;
			Breake_PerList[3] = 0.246f;
			Breake_PerList[4] = 0.345f;
			Breake_PerList[5] = 0.434f;
			Breake_PerList[6] = 0.523f;
			Breake_PerList[7] = 0.619f;
			Breake_PerList[8] = 0.711f;
			Breake_PerList[9] = 1f;
			break;
		}
	}

	/// <summary>
	/// Runs until the goal or the 59:59.999 limit stops it. On the goal frame only part of t is
	/// added: num = (max-hit)/(max-min) clamped to 0..1, so max 10, min 2 and hit 6 add half of t,
	/// and then the clock stops.
	/// </summary>
	public void TimeUpdate(float t)
	{
		if (!islimit && !is_time_stop)
		{
			if (is_goal)
			{
				is_time_stop = true;
				float num = (max_distance - hit_distance) / (max_distance - min_distance);
				if (num > 1f)
				{
					num = 1f;
				}
				else if (num < 0f)
				{
					num = 0f;
				}
				t *= num;
			}
			Time_Sec += t;
			// A single subtraction carries at most one minute per call.
			if (Time_Sec >= 60f)
			{
				Time_Sec -= 60f;
				Time_Min++;
			}
			// Caps the clock at 59:59.999 and freezes it.
			if (Time_Min >= 60)
			{
				islimit = true;
				is_time_stop = true;
				Time_Min = 59;
				Time_Sec = 59.999f;
			}
			UpdateTimeLabel();
		}
	}

	/// <summary>
	/// The interpolators advance before UpdateNotch and UpdateBreake set new targets, so a handle
	/// change starts moving on the next frame. The boost ease is advanced after UpdateNotch has
	/// retargeted it.
	/// </summary>
	public void UI_Update(float t)
	{
		TimeUpdate(t);
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsFreeRunMode())
		{
			for (int i = 0; i < mTimeGetList.Count; i++)
			{
				mTimeGetList[i].UpdateGetBonus(t);
			}
		}
		if (MaroonStar.gameObject.activeInHierarchy)
		{
			MaroonStar.UpdateMaroonStar(t);
		}
		if (!NotchPer.IsStop())
		{
			NotchPer.UpDate(t);
			UpdateNotchImg();
		}
		if (!BreakePer.IsStop())
		{
			BreakePer.UpDate(t);
			UpdateBreakeImg();
		}
		if (!MaskonPos.IsStop())
		{
			MaskonPos.UpDate(t);
			UpdateMaskonImg();
		}
		UpdateSpeed();
		UpdateNotch();
		UpdateBreake();
		if (!mBoostPer.IsStop())
		{
			mBoostPer.UpDate(t);
			BoostPer.fillAmount = mBoostPer.Get();
		}
		UpdateUD(t);
		UIPosUpdate(t);
		UpdateTrainIcon();
		HurikoUpdate(t);
	}

	public void UIPosUpdate(float t)
	{
		if (!PosPer.IsStop())
		{
			PosPer.UpDate(t);
			UpdateUIPos();
		}
		if (mUVFire.gameObject.activeInHierarchy)
		{
			mUVFire.UpdateUVFire(t);
		}
		if (mDekiUI.gameObject.activeInHierarchy)
		{
			mDekiUI.UpdateUI(t);
		}
	}

	/// <summary>
	/// per is the train level as a percentage. The icon turns by 100-per degrees, so 95% tilts +5.
	/// Between 99.9 and 100.1 it shows "100%" in white. Otherwise it shows one decimal: green at
	/// 100.5 or more, red at 99.5 or less, white in between, so 100.3 shows "100.3%" in white.
	/// </summary>
	private void UpdateUD(float t)
	{
		if (!(mTrain == null))
		{
			per = mTrain.GetNowLv() * 100f;
			UDTrain.transform.localRotation = Quaternion.Euler(0f, 0f, 100f - per);
			if (per < 100.1f && per > 99.9f)
			{
				UDLabel.color = NormColor;
				UDLabel.text = "100%";
			}
			else
			{
				UDLabel.text = per.ToString("0.0") + "%";
				if (per >= 100.5f)
				{
					UDLabel.color = UpColor;
				}
				else if (per <= 99.5f)
				{
					UDLabel.color = DownColor;
				}
				else
				{
					UDLabel.color = NormColor;
				}
			}
		}
	}

	/// <summary>
	/// Only runs while the tilt panel is active, which SetTrain allows only with a train bound. The
	/// target is GetHuriko()*GetHurikoAngle()*2, passed with 0.5. Colours turn yellow for a nonzero
	/// tilt state and white at 0, and are repainted only when that state changes.
	/// </summary>
	private void HurikoUpdate(float t)
	{
		if (!HurikoTree.activeInHierarchy)
		{
			return;
		}
		HurikoRot.MathChangeEnd(cInter.eInter.eSub, mTrain.GetTopTrainBody().GetHuriko() * mTrain.GetHurikoAngle() * 2f, 0.5f);
		HurikoRot.UpDate(t);
		huriko_rot.z = HurikoRot.Get();
		HurikoTrain.transform.localRotation = Quaternion.Euler(huriko_rot);
		if (mTrain.GetTopTrainBody().GetHuriko() != old_huriko)
		{
			old_huriko = mTrain.GetTopTrainBody().GetHuriko();
			if (mTrain.GetTopTrainBody().GetHuriko() != 0)
			{
				HurikoTrain.color = Color.yellow;
				HurikoGrass.color = Color.yellow;
			}
			else
			{
				HurikoTrain.color = Color.white;
				HurikoGrass.color = Color.white;
			}
		}
	}

	private void UpdateNotchImg()
	{
		NotchImage.fillAmount = NotchPer.Get();
	}

	private void UpdateBreakeImg()
	{
		BreakeImage.fillAmount = BreakePer.Get();
	}

	private void UpdateLightningFullnotchImg(float p)
	{
		LightningFullNotchPer.fillAmount = p;
	}

	private void UpdateBoostPerImg(float p)
	{
		mBoostPer.MathChangeEnd(cInter.eInter.eSub, p, 0.3f);
	}

	private void UpdateMaskonImg()
	{
		maskon_img_pos.y = MaskonPos.Get();
		MaskonImage.transform.localPosition = maskon_img_pos;
	}

	/// <summary>
	/// An index outside the table becomes 0, so the lookup never reads out of range. The lever then
	/// follows the new position.
	/// </summary>
	public void ToNotch(int n)
	{
		if (n < 0 || n >= Notch_PerList.Length)
		{
			mNotchPower = 0;
		}
		else
		{
			mNotchPower = n;
		}
		NotchPer.Set(cInter.eInter.eSub, Notch_PerList[mNotchPower], 0.3f);
		ToMaskon();
	}

	public void ToBreake(int b)
	{
		if (b < 0 || b >= Breake_PerList.Length)
		{
			mBreakePower = 0;
		}
		else
		{
			mBreakePower = b;
		}
		BreakePer.Set(cInter.eInter.eSub, Breake_PerList[mBreakePower], 0.3f);
		ToMaskon();
	}

	public void ToMaskon()
	{
		// Each notch moves the lever -31 and each brake step +31: notch 3 with brake 0 gives -93,
		// and brake 2 with notch 0 gives 62.
		MaskonPos.Set(cInter.eInter.eSub, (float)(mNotchPower * -31) + (float)mBreakePower * 31f, 0.3f);
	}
}
