/*
 * Drives an AE86 body's moving parts: pop-up headlights, one-wheel drift banking, and a yaw
 * applied to the track and body during a one-track drift. SetLight and SetInLight start timed
 * moves of the headlight rotation and Y/Z offsets. LateUpdateProc steps those values and writes
 * them to both headlights through UpdateRot. StartOneTrackDrift and InitOneTrackDriftDir set a
 * shared yaw that LateUpdateProc steps and UpdateTrackDir copies to up to four transforms.
 * TrainOrgCreateComp must run before updates, since it captures the track transforms and the
 * headlight base position.
 */
using UnityEngine;

public class AE86 : TrainBodyData
{
	[Header("AE86Body")]
	public Transform OneTrackDirT;
	public Transform DriftTrackDirT;

	/// <summary>
	/// Public, but TrainOrgCreateComp overwrites it with 44 on a narrow track and 58 otherwise, so
	/// any inspector value is replaced.
	/// </summary>
	public float OneTrackAngle;

	public GameObject NormType;
	public GameObject LowType;

	public Transform HeadLightRotL;
	public Transform HeadLightOffsetL;
	public Transform HeadLightRotR;
	public Transform HeadLightOffsetR;

	/// <summary>
	/// One yaw value shared by every transform that UpdateTrackDir writes.
	/// </summary>
	cInter OneTrackDir = new cInter();

	cInter Rot = new cInter();
	cInter OffsetY = new cInter();
	cInter OffsetZ = new cInter();

	/// <summary>
	/// Left headlight's local position captured at comp creation; its Y and Z are the lit-pose
	/// targets for both headlights.
	/// </summary>
	Vector3 BasePos;

	cInter OneWheelAngle = new cInter();
	/// <summary>
	/// Two-segment looping factor between 1.0 and 1.1 that GetWheelBank multiplies into the bank
	/// angle.
	/// </summary>
	cListInter OnwWheelPer = new cListInter();

	public GameObject NormKanban;
	public GameObject KaisoKanban;

	/// <summary>
	/// Reset at the start of each LateUpdateProc, so UpdateRot runs only on frames where a
	/// headlight value moved.
	/// </summary>
	bool is_update = false;

	/// <summary>
	/// While set, LateUpdateProc stops matching the tail lights to the drift flag.
	/// </summary>
	bool is_blind = false;

	public override void MenuSelect()
	{
		base.MenuSelect();
	}

	public override void MenuSelectEnd()
	{
		base.MenuSelectEnd();
	}

	public override void PlaySE(int index, int play_mode)
	{
		// Only sound index 86 plays anything; every other index is ignored.
		if (index == 86)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AE86_SE0);
		}
	}

	//勝ち台詞
	public override void Win()
	{
		// The win voice plays only in these four stories.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory == Define.eStory.eSeNormal ||
			SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory == Define.eStory.eE233 ||
			SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory == Define.eStory.eTQ5000 ||
			SingletonMonoBehaviour<cGameMgr>.Instance.SelectStory == Define.eStory.eTQ300)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.PlayVoice(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.AE86_WinSE);
		}
	}

	//列車情報登録
	public override void InitTrainBodyData(TrainOrg p)
	{
		base.InitTrainBodyData(p);

		Init();
	}

	//初期化
	void Init()
	{
		//載せ替え対応
		if (BodyOffset != null)
		{
			// Offsets are added with +=, so each InitTrainBodyData call shifts these transforms
			// along local Z again.
			BodyOffset.localPosition += new Vector3(0.0f, 0.0f, fBodyOffset);

			mBody.FJ.transform.localPosition += new Vector3(0.0f, 0.0f, FJOffset);
			mBody.BJ.transform.localPosition += new Vector3(0.0f, 0.0f, BJOffset);
			mBody.PantaTree.transform.localPosition += new Vector3(0.0f, 0.0f, PantaOffset);
		}
	}

	//コンポ作成
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();

		// Org number 0 gets a dim red emission on the first outer-light material before the loop
		// below caches emissions, so the cached value includes it.
		int now_no = mBody.m_OrgNo;

		//前灯が先客
		if (now_no == 0)
		{
			if (OutLightMat != null &&
				0 < OutLightMat.Length)
			{
				OutLightMat[0].SetColor(Define.Shader_EmissionColor, new Color(0.5f, 0.0f, 0.0f));
			}
		}

		//ライト用
		for (int ii = 0; ii < OutLightMat.Length; ii++)
		{
			// LightEmission needs at least as many entries as OutLightMat, since both use the same
			// index.
			LightEmission[ii] = OutLightMat[ii].GetColor(Define.Shader_EmissionColor);
		}

		// Replaces any inspector value with track 0's rotation transform.
		OneTrackDirT = mBody.m_Track[0].OneTrackRot;

		if (mBody.DriftTrack != null)
		{
			DriftTrackDirT = mBody.DriftTrack.OneTrackRot;
		}

		//ヘッドライトの向き
		BasePos = HeadLightOffsetL.localPosition;

		//ストップ
		Rot.Set(0.0f);
		OffsetY.Set(BasePos.y);
		OffsetZ.Set(BasePos.z);

		// The menu scene always shows the normal body; elsewhere the low body replaces it on
		// narrow track.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr != null)
		{
			NormType.SetActive(true);
			LowType.SetActive(false);
		}
		else
		{
			NormType.SetActive(! SingletonMonoBehaviour<cGameMgr>.Instance.IsNarrowTrack());
			LowType.SetActive(SingletonMonoBehaviour<cGameMgr>.Instance.IsNarrowTrack());
		}

		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsNarrowTrack())
		{
			OneTrackAngle = 44;
		}
		else
		{
			OneTrackAngle = 58;
		}

		if (KaisoKanban != null)
		{
			KaisoKanban.SetActive(false);
		}

		if (NormKanban != null)
		{
			NormKanban.SetActive(true);
		}

		OneWheelAngle.Set(0.0f);
		OnwWheelPer.Create(2);
		// Segment 0 rises from 1.0 to 1.1 and segment 1 falls back, each taking 2.0, then loops. A
		// 30 bank therefore swings between 30 and 33.
		OnwWheelPer.Set(0, cInter.eInter.eAddSub, 1.0f, 1.1f, 2.0f);
		OnwWheelPer.Set(1, cInter.eInter.eAddSub, 1.1f, 1.0f, 2.0f);
		OnwWheelPer.SetLoop(true);

		SetTailLightLocal(false);
	}

	//更新
	public override void UpdateProc(float t)
	{
		base.UpdateProc(t);

		// Stepped every frame, even while the bank is stopped, so the wobble keeps its phase.
		OnwWheelPer.UpDate(t);

		if (!OneWheelAngle.IsStop())
		{
			OneWheelAngle.UpDate(t);
		}
	}

	//軌道向き更新
	void UpdateTrackDir()
	{
		// Each target is null-checked on its own, and all of them take the same yaw.
		if (OneTrackDirT != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(OneTrackDirT, OneTrackDir);
		}

		if (DriftTrackDirT != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(DriftTrackDirT, OneTrackDir);
		}

		if (BodyOffset != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(BodyOffset, OneTrackDir);
		}

		if (mBody != null && mBody.FJ != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(mBody.FJ.transform, OneTrackDir);
		}
	}

	//更新
	public override void LateUpdateProc(float t)
	{
		is_update = false;
		base.LateUpdateProc(t);

		//軌道向き
		if (!OneTrackDir.IsStop())
		{
			OneTrackDir.UpDate(t);
			UpdateTrackDir();

		}

		if (!Rot.IsStop())
		{
			Rot.UpDate(t);
			is_update = true;
		}

		if (!OffsetY.IsStop())
		{
			OffsetY.UpDate(t);
			is_update = true;
		}

		if (!OffsetZ.IsStop())
		{
			OffsetZ.UpDate(t);
			is_update = true;
		}

		if (is_update)
		{
			UpdateRot();
		}

		if(!is_blind)
		{
			if (mBody != null )
			{
				// Unless blinded, the tail lights follow the drift flag every frame.
				SetTailLightLocal(mBody.ChkBtlFlg(TrainBody.eTrailBtlFlg.eTBF_DRIFT));
			}
		}
	}

	void UpdateRot()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotX(HeadLightRotL, Rot);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotX(HeadLightRotR, Rot);

		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosY(HeadLightOffsetL, OffsetY.Get());
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(HeadLightOffsetL, OffsetZ.Get());

		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosY(HeadLightOffsetR, OffsetY.Get());
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(HeadLightOffsetR, OffsetZ.Get());
	}

	//目くらまし攻撃
	public override void BlindAtk(bool flg)
	{
		// Blinding hides the front lights and forces the tail lights off. Clearing it shows the
		// front lights again and lets LateUpdateProc resume the tail lights.
		is_blind = flg;
		base.BlindAtk(flg);

		SetShowFlontLight(! flg);

		if(is_blind)
		{
			SetTailLightLocal(false);
		}
	}

	//インターセプター時
	public override void SetInLight(float p, float t)
	{
		base.SetInLight(p, t);
		// Animates the headlights only; unlike SetLight, it never calls SetShowFlontLight.
		StartLight(p, t);
	}

	public override void SetLight(float p, float t)
	{
		base.SetLight(p, t);

		StartLight(p, t);

		// Only switching on changes visibility; switching off leaves it as it was.
		if(p > 0.0f)
		{
			SetShowFlontLight(true);
		}
	}

	void StartLight(float p, float t)
	{
		//ON
		if (p > 0.0f)
		{
			Rot.Set(cInter.eInter.eSub, 0.0f, t);
			OffsetY.Set(cInter.eInter.eSub, BasePos.y, t);
			OffsetZ.Set(cInter.eInter.eSub, BasePos.z, t);
		}
		//OFF
		else
		{
			Rot.Set(cInter.eInter.eSub, 65.0f, t);
			OffsetY.Set(cInter.eInter.eSub, 0.0f, t);
			OffsetZ.Set(cInter.eInter.eSub, 0.0f, t);
		}

		UpdateRot();
	}

	public override void ChangeColor(int body_color)
	{
		SetTex(body_color);
		base.ChangeColor(body_color);
	}

	void SetTex(int body_color)
	{
		int org_no = mBody.m_OrgNo;

		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect())
		{
			int body_color_count = mTrainOrg.BodyList.Length;
			int black = mBody.m_OrgNo;
		}
	}

	//片輪ドリフトスタート
	public override void StartOneDrift(int dir)
	{
		base.StartOneDrift(dir);

		// A dir of 0 levels the bank to 0. Otherwise the target is 30 * -dir: dir 1 gives -30 and
		// dir -1 gives 30, over half the notch Jump time.
		if (dir == 0)
		{
			OneWheelAngle.Set(cInter.eInter.eAdd, 0.0f, mBody.mOrgInfo.pNotch_Info.Jump / 2.0f);
		}
		else
		{
			OneWheelAngle.Set(cInter.eInter.eSub, 30.0f * -dir, mBody.mOrgInfo.pNotch_Info.Jump / 2.0f);
		}
	}

	//フレーム接触
	public override void ClashOneWheel()
	{
		// Contact with the frame levels the bank back to 0 over the same half-Jump time.
		OneWheelAngle.Set(cInter.eInter.eAdd, 0.0f, mBody.mOrgInfo.pNotch_Info.Jump / 2.0f);
	}

	//片輪ドリフト方向初期化
	public override void InitOneTrackDriftDir(float t = 0.0f)
	{
		// The base always gets 0, whatever t is; only this class's yaw uses t. Both one-track
		// drift flags are then cleared.
		base.InitOneTrackDriftDir(0.0f);

		OneTrackDir.Set(cInter.eInter.eSub, 0.0f, t);
		UpdateTrackDir();

		if (mBody != null)
		{
			mBody.SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R, false);
		}
	}

	//片輪ドリフト開始
	public override void StartOneTrackDrift(int dir, float t)
	{
		base.StartOneTrackDrift(dir, t);

		// The target is dir * OneTrackAngle. For example, dir -1 on normal track gives -58,
		// reached in 80% of ChangeFrame.
		OneTrackDir.Set(cInter.eInter.eSub, dir * OneTrackAngle, mTrainOrg.mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame * 0.8f);
	}

	//片輪角度取得
	public override float GetWheelBank()
	{
		// The bank angle times the looping factor, for example 30 * 1.05 = 31.5.
		return OneWheelAngle.Get() * OnwWheelPer.Get();
	}

	//怪走
	public override void KaisoToDuel()
	{
		// Swaps the normal signboard for the kaiso one.
		if (KaisoKanban != null)
		{
			KaisoKanban.SetActive(true);
		}

		if (NormKanban != null)
		{
			NormKanban.SetActive(false);
		}
	}
}
