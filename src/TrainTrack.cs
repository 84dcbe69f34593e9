/*
 * Keeps one bogie on the rails: a front wheel, and a rear wheel WheelLength behind it, follow the
 * track, and the bogie, body-centre and coupler transforms are derived from them. Each step,
 * AddTrack moves the front wheel in one of two ways. It either mirrors a copy source, or re-seats
 * behind ParentTrack if needed, advances by speed and corrects so that a measured point stays a
 * set distance behind a followed point. TrackUpdate then places the transforms from the wheels.
 * Spark bits set between steps drive the spark meshes and a looping sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 台車1つ。FrontWheel（進行方向の前の車輪）と FrontWheel.PrevWheel（WheelLength 後ろ）が線路をたどる。
/// transform は2つの車輪の間で前を向き、その下に TrackJump → TrackJumpRot → OutBone → BodyPos/MdlTree、
/// BodyPos の下に JointPos（連結器）。CenterPos は車体の中心（前の台車との間）で前の台車を向く。
/// 後ろの台車や後ろの車両は、前の点（mFrom、車線変更中は mTarget へ寄る）から決まった長さ後ろを保つ。
/// </summary>
public class TrainTrack : MonoBehaviour
{
	public TrainTrack BackTrack;
	/// <summary>
	/// Re-seating puts the front wheel this far behind ParentTrack's front wheel, and half of it is
	/// the bogie-to-centre length.
	/// </summary>
	public float BackTrackLength;
	public Transform BodyPos;
	public AudioSource BodySound;
	public Transform CenterPos;
	public Transform CenterRot;
	/// <summary>
	/// Cleared to 0 at each AddTrack and set to 2 when the wheel could not travel the full
	/// requested distance.
	/// </summary>
	public int ClashLv;
	public TrainTrack CopyChildTrack;
	public TrainTrack CopyParentTrack;
	public MeshCollider DriftBL;
	public MeshCollider DriftBR;
	public MeshCollider DriftFL;
	public MeshCollider DriftFR;
	public Transform FrontTrackPos;
	public TrainWheel FrontWheel;
	public bool IsDriftTrack;
	public bool IsLineChange;
	public Transform JointPos;
	public float MathTrackLength;
	public GameObject MdlTree;
	public TrainTrack MyDriftTrack;
	public Transform OneTrackRot;
	public Transform OutBone;
	[System.NonSerialized]
	public TrainBody ParentBody;
	public TrainTrack ParentTrack;
	public float TrackAddSpeed;
	public float TrackHight;
	public int TrackIndex;
	public Transform TrackJump;
	public Transform TrackJumpRot;
	public float TrackOffset;
	public LengthChecker mLengthChecker;
	public TrackMdlData mTrackMdlData;

	// 車線変更の判定（ドリフト用コライダー）のレイヤー
	const int DRIFT_LAYER = 30;

	bool mIsInit;
	/// <summary>
	/// Always -1 or 1; it multiplies each distance along the rail, so behind flips with the facing.
	/// </summary>
	int mDir = 1;
	float mRailW;
	ulong mFireFlg;
	/// <summary>
	/// mFrom is the followed point, mTarget is the point blended toward during a lane change,
	/// mChkLen is the distance kept, and mChkBody chooses whether the front wheel or the wheel
	/// midpoint is measured.
	/// </summary>
	Transform mFrom;
	Transform mTarget;
	float mChkLen;
	bool mChkBody;
	AudioClip mHurangeSE;
	AudioClip mBreakeSE;
	float mWheelRot;

	/// <summary>
	/// 足りない部品を作り、親子を決める（位置は残す）。
	/// </summary>
	void InitTree()
	{
		if (mIsInit)
		{
			return;
		}
		mIsInit = true;
		if (FrontWheel == null)
		{
			FrontWheel = CreateWheel("FrontWheel");
		}
		if (FrontWheel.PrevWheel == null || FrontWheel.PrevWheel == FrontWheel)
		{
			FrontWheel.PrevWheel = CreateWheel("PrevWheel");
		}
		FrontWheel.PrevWheel.PrevWheel = null;
		if (FrontWheel.WheelPos == null)
		{
			FrontWheel.WheelPos = FrontWheel.transform;
		}
		if (FrontWheel.CamPos == null)
		{
			FrontWheel.CamPos = FrontWheel.transform;
		}
		TrackJump = SetTree(TrackJump, "TrackJump", transform);
		TrackJumpRot = SetTree(TrackJumpRot, "TrackJumpRot", TrackJump);
		OutBone = SetTree(OutBone, "OutBone", TrackJumpRot);
		BodyPos = SetTree(BodyPos, "BodyPos", OutBone);
		if (MdlTree == null)
		{
			MdlTree = new GameObject();
			MdlTree.name = "MdlTree";
		}
		SetTree(MdlTree.transform, "MdlTree", OutBone);
		OneTrackRot = SetTree(OneTrackRot, "OneTrackRot", OutBone);
		JointPos = SetTree(JointPos, "JointPos", BodyPos);
		CenterRot = SetTree(CenterRot, "CenterRot", transform);
		CenterPos = SetTree(CenterPos, "CenterPos", transform);
		FrontTrackPos = SetTree(FrontTrackPos, "FrontTrackPos", CenterPos);
		float lane_w = 8f;
		if (cGameMgr.Instance != null && cGameMgr.Instance.mRailMgr != null)
		{
			lane_w = cGameMgr.Instance.mRailMgr.LaneW;
		}
		SetDriftCol(DriftFR, lane_w);
		SetDriftCol(DriftBR, lane_w);
		SetDriftCol(DriftFL, -lane_w);
		SetDriftCol(DriftBL, -lane_w);
	}

	TrainWheel CreateWheel(string name)
	{
		GameObject obj = new GameObject();
		obj.name = name;
		obj.transform.parent = transform;
		return obj.AddComponent<TrainWheel>();
	}

	/// <summary>
	/// Makes a new node at the parent's origin, or reparents an existing one and keeps its local
	/// pose, so offsets set under an old parent carry over.
	/// </summary>
	static Transform SetTree(Transform t, string name, Transform parent)
	{
		if (t == null)
		{
			t = new GameObject().transform;
			t.name = name;
			t.parent = parent;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			return t;
		}
		Vector3 pos = t.localPosition;
		Quaternion rot = t.localRotation;
		t.parent = parent;
		t.localPosition = pos;
		t.localRotation = rot;
		return t;
	}

	/// <summary>
	/// 車線変更で隣の線路を探す箱を前の車輪の横（隣の線路のあたり）に置く。普段は切っておく。
	/// </summary>
	void SetDriftCol(MeshCollider col, float x)
	{
		if (col == null)
		{
			return;
		}
		col.transform.parent = FrontWheel.WheelPos;
		col.transform.localPosition = new Vector3(x, 0f, 0f);
		col.transform.localRotation = Quaternion.identity;
		col.transform.localScale = Vector3.one;
		// 隣の線路の区間が前の車輪の横を通れば当たる大きさ（幅は線路の間隔）
		Mesh mesh = new Mesh();
		// The two corners span |x| across, 4 high and 2 long; with lane width 8 the box is centred
		// 8 to the side and covers 4 to 12 units beside the wheel.
		mesh.vertices = new Vector3[] { new Vector3(-Mathf.Abs(x) * 0.5f, -2f, -1f), new Vector3(Mathf.Abs(x) * 0.5f, 2f, 1f) };
		col.sharedMesh = mesh;
		col.gameObject.layer = DRIFT_LAYER;
		col.enabled = false;
	}

	public void SetRailW(float w)
	{
		InitTree();
		mRailW = w;
	}

	//================================
	// 位置
	//================================
	public void InitRailPos(RailPos pos)
	{
		// Clearing the speed and running TrackUpdate(0) places every transform at once, with no
		// wheel turn.
		ChangeRailPos(pos);
		TrackAddSpeed = 0f;
		TrackUpdate(0f);
	}

	public void ChangeRailPos(RailPos pos)
	{
		InitTree();
		if (pos == null || pos.r == null)
		{
			Debug.LogError(name + " ChangeRailPos Err!!");
			return;
		}
		// The direction goes to both wheels before placing, since PlacePrevWheel reads mDir to
		// know which way is behind.
		FrontWheel.ChangeDir(mDir);
		FrontWheel.InitRailPos(pos);
		FrontWheel.PrevWheel.ChangeDir(mDir);
		PlacePrevWheel();
	}

	void PlacePrevWheel()
	{
		// With WheelLength 3 the rear wheel is asked for offset -3 when mDir is 1 and +3 when mDir
		// is -1.
		FrontWheel.PrevWheel.InitRailPos(FrontWheel.GetRailPos(-FrontWheel.WheelLength * mDir));
	}

	public void InitRailBank()
	{
		InitTree();
		TrackJump.localPosition = Vector3.zero;
		TrackJumpRot.localRotation = Quaternion.identity;
		OutBone.localPosition = Vector3.zero;
		OutBone.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// 向きを変える。台車の前後が入れ替わるので、前の車輪を後ろの車輪の位置へ移す。
	/// </summary>
	public void ChangeDir(int dir)
	{
		InitTree();
		dir = (dir < 0) ? -1 : 1;
		if (dir == mDir)
		{
			return;
		}
		mDir = dir;
		if (FrontWheel.IsRail)
		{
			// The old rear position becomes the new front; PlacePrevWheel then sets the rear
			// WheelLength behind it in the new direction, so the bogie keeps the same stretch of
			// rail.
			FrontWheel.PrevWheel.CopyPos(ref FrontWheel);
		}
		FrontWheel.ChangeDir(mDir);
		FrontWheel.PrevWheel.ChangeDir(mDir);
		if (FrontWheel.IsRail)
		{
			PlacePrevWheel();
		}
	}

	/// <summary>
	/// speed だけ進め（線路の端では止まって ClashLv 2）、追う点があれば長さを合わせる。
	/// to_norm のときは後ろの台車を前の台車の線路の上へ置き直す。
	/// </summary>
	public void AddTrack(float update_speed, float speed, bool to_norm, float line_change_per)
	{
		InitTree();
		ClashLv = 0;
		TrackAddSpeed = 0f;
		if (CopyParentTrack != null)
		{
			if (CopyParentTrack.FrontWheel != null && CopyParentTrack.FrontWheel.IsRail)
			{
				// Copy mode mirrors the source's front wheel, rebuilds the rear wheel, reports the
				// source's speed and skips its own movement.
				CopyParentTrack.FrontWheel.CopyPos(ref FrontWheel);
				PlacePrevWheel();
			}
			TrackAddSpeed = CopyParentTrack.TrackAddSpeed;
			return;
		}
		// Re-seat when asked (to_norm) or when this wheel is off the rail, never for a drift
		// track, and only if the front bogie is itself on a rail.
		if (ParentTrack != null && !IsDriftTrack && (to_norm || !FrontWheel.IsRail) && ParentTrack.FrontWheel.IsRail)
		{
			ChangeRailPos(ParentTrack.FrontWheel.GetRailPos(-BackTrackLength * mDir));
		}
		if (!FrontWheel.IsRail)
		{
			return;
		}
		float add = FrontWheel.AddLength(speed * mDir) * mDir;
		// Falling short means the rail ended: asking for 1.0 with 0.4 left gives add 0.4 and
		// ClashLv 2; the 0.0001 absorbs rounding.
		if (add < speed - 0.0001f)
		{
			ClashLv = 2;
		}
		if (mFrom != null)
		{
			PlacePrevWheel();
			Vector3 target = mFrom.position;
			if (mTarget != null && mTarget != mFrom && mTarget.gameObject.activeInHierarchy)
			{
				// A line_change_per of 0 keeps mFrom and 1 reaches mTarget; the blend is used only
				// while the target is active and differs from mFrom.
				target = Vector3.Lerp(target, mTarget.position, line_change_per);
			}
			Vector3 pos = mChkBody ? FrontWheel.GetWheelPos() : (FrontWheel.GetWheelPos() + FrontWheel.PrevWheel.GetWheelPos()) * 0.5f;
			// sub is the forward distance to the target minus the length kept: a target 10 ahead
			// with mChkLen 8 gives 2, so the wheel moves 2 more; a target 7 ahead gives -1 and the
			// wheel backs off 1.
			float sub = Vector3.Dot(target - pos, FrontWheel.GetRailDir() * mDir) - mChkLen;
			if (mLengthChecker != null)
			{
				mLengthChecker.SubLength = sub;
			}
			add += FrontWheel.AddLength(sub * mDir) * mDir;
		}
		PlacePrevWheel();
		TrackAddSpeed = add;
	}

	/// <summary>
	/// 車輪の位置から台車と車体の位置を決める。
	/// </summary>
	public void TrackUpdate(float update_speed, bool is_top_track = true)
	{
		InitTree();
		if (!FrontWheel.IsRail)
		{
			return;
		}
		Vector3 fw = FrontWheel.GetWheelPos();
		Vector3 rw = FrontWheel.PrevWheel.GetWheelPos();
		Vector3 dir = fw - rw;
		if (dir.sqrMagnitude < 1e-6f)
		{
			dir = FrontWheel.GetRailDir() * mDir;
		}
		transform.position = (fw + rw) * 0.5f;
		transform.rotation = Quaternion.LookRotation(dir, FrontWheel.GetUp());
		// A drift track centres the body on the bogie two steps up the ParentTrack chain instead
		// of on its direct parent.
		TrainTrack front = IsDriftTrack && ParentTrack != null ? ParentTrack.ParentTrack : ParentTrack;
		if (front != null && front.BodyPos != null)
		{
			ChangePosCenter(front.BodyPos.position);
		}
		else
		{
			CenterPos.position = BodyPos.position;
			CenterPos.rotation = BodyPos.rotation;
			CenterRot.localRotation = Quaternion.identity;
		}
		// 親が動いたので車輪を置き直す
		FrontWheel.UpdatePos();
		FrontWheel.PrevWheel.UpdatePos();
		if (is_top_track && mTrackMdlData != null)
		{
			// The wheel model turns 30 degrees per unit travelled, so 0.5 units adds 15; only the
			// top track turns it.
			mWheelRot = (mWheelRot + TrackAddSpeed * 30f) % 360f;
			mTrackMdlData.SetWheelAngle(mWheelRot);
		}
	}

	/// <summary>
	/// 車体の中心を pos（前の台車）との間、この台車から GetTrackLength の所にして pos へ向ける。
	/// </summary>
	public void ChangePosCenter(Vector3 pos)
	{
		InitTree();
		Vector3 p = BodyPos.position;
		Vector3 d = pos - p;
		if (d.sqrMagnitude < 1e-6f)
		{
			CenterPos.position = p;
			CenterPos.rotation = BodyPos.rotation;
		}
		else
		{
			// The centre is half of BackTrackLength toward pos, whatever the actual distance: with
			// 16 it is 8 from this bogie.
			CenterPos.position = p + d.normalized * GetTrackLength();
			CenterPos.rotation = Quaternion.LookRotation(d, BodyPos.up);
		}
		CenterRot.rotation = CenterPos.rotation;
		// FrontTrackPos lies another half ahead of the centre, so with 16 it marks the point 16
		// from this bogie where the front bogie would be at the nominal length.
		FrontTrackPos.localPosition = new Vector3(0f, 0f, GetTrackLength());
	}

	// 台車から車体の中心までの長さ
	public float GetTrackLength()
	{
		return BackTrackLength * 0.5f;
	}

	public void SetJump(float h)
	{
		InitTree();
		TrackJump.localPosition = new Vector3(0f, h, 0f);
	}

	/// <summary>
	/// 曲がり（0 前の車輪、1 後ろの車輪）。線路の向きで右が正。
	/// </summary>
	public float GetCurv(int index)
	{
		InitTree();
		return (index == 0) ? FrontWheel.GetCarb_Y() : FrontWheel.PrevWheel.GetCarb_Y();
	}

	/// <summary>
	/// 進行方向の勾配（%）上りが正。
	/// </summary>
	public int GetRailLv()
	{
		InitTree();
		Vector3 d = FrontWheel.GetRailDir() * mDir;
		float h = Mathf.Sqrt(d.x * d.x + d.z * d.z);
		// Rise over horizontal run in percent, rounded: y 0.05 over a horizontal length of 1 gives
		// 5; a vertical direction gives 0.
		return (h > 0f) ? Mathf.RoundToInt(d.y / h * 100f) : 0;
	}

	//================================
	// 長さの保持
	//================================
	/// <summary>
	/// 後ろの台車用: 前の台車（ParentTrack）の中心から BackTrackLength 後ろを保つ。
	/// </summary>
	public void CreateTrackLengthChecker()
	{
		InitTree();
		CreateLengthChecker();
		// Bogie mode measures the wheel midpoint from the front bogie's BodyPos; the target equals
		// mFrom, so no lane-change blend applies.
		mChkBody = false;
		mChkLen = BackTrackLength;
		mFrom = (ParentTrack != null) ? ParentTrack.BodyPos : null;
		mTarget = mFrom;
	}

	/// <summary>
	/// 後ろの車両用: 前の車輪を target（前の車両の連結器）から length 後ろに保つ。
	/// target_to は前の車両が車線変更しているときの連結器。
	/// </summary>
	public void CreateBodyLengthChecker(float length, Transform target, Transform target_to)
	{
		InitTree();
		CreateLengthChecker();
		// Car mode measures the front wheel itself and keeps the given length even if
		// BackTrackLength changes.
		mChkBody = true;
		mChkLen = length;
		mFrom = target;
		mTarget = target_to;
	}

	// 保つ長さと測り方を写す（追う点は写さない）
	public void CopyTrackLengthChecker(TrainTrack track)
	{
		CreateLengthChecker();
		mChkBody = track.mChkBody;
		mChkLen = track.mChkLen;
	}

	public void UpdateLengthCheckerLength()
	{
		// Bogie mode copied BackTrackLength at creation, so call this after changing it.
		if (!mChkBody)
		{
			mChkLen = BackTrackLength;
		}
	}

	void CreateLengthChecker()
	{
		if (mLengthChecker != null)
		{
			return;
		}
		if (cGameMgr.Instance != null && cGameMgr.Instance.LenChkPrefab != null)
		{
			mLengthChecker = cGameMgr.Instance.MgrInstantiate<LengthChecker>(cGameMgr.Instance.LenChkPrefab);
			mLengthChecker.gameObject.SetActive(true);
		}
		else
		{
			mLengthChecker = new GameObject().AddComponent<LengthChecker>();
		}
		mLengthChecker.name = "LengthChecker";
		mLengthChecker.transform.parent = transform;
		mLengthChecker.transform.localPosition = Vector3.zero;
		mLengthChecker.transform.localRotation = Quaternion.identity;
	}

	// 追う点（無しで自分の速さだけで進む）
	public void ChangeToFrom(Transform from = null)
	{
		mFrom = from;
	}

	// 車線変更中に寄っていく点
	public void ChangeToTarget(Transform target = null)
	{
		mTarget = target;
	}

	//================================
	// 他の台車の位置を写す
	//================================
	public void SetCopyTrack(TrainTrack track)
	{
		// Detaching first clears the old source's back link; a source holds one CopyChildTrack, so
		// a newer copier overwrites it.
		DisCopyTrack();
		CopyParentTrack = track;
		if (track != null)
		{
			track.CopyChildTrack = this;
		}
	}

	public void DisCopyTrack()
	{
		if (CopyParentTrack != null && CopyParentTrack.CopyChildTrack == this)
		{
			CopyParentTrack.CopyChildTrack = null;
		}
		CopyParentTrack = null;
	}

	//================================
	// モデル
	//================================
	public void ChangeTrackMdlParent(Transform parent)
	{
		if (mTrackMdlData != null)
		{
			mTrackMdlData.transform.parent = parent;
		}
	}

	public void ResetTrackMdlParent()
	{
		if (mTrackMdlData != null)
		{
			cGameMgr.Instance.InitTransform(MdlTree.transform, mTrackMdlData.transform);
		}
	}

	public void SetDraw(bool flg)
	{
		InitTree();
		MdlTree.SetActive(flg);
	}

	public void SetTrackDraw(int mode)
	{
		if (mTrackMdlData != null)
		{
			mTrackMdlData.SetTrackDraw(mode);
		}
	}

	public void Remove()
	{
		DisCopyTrack();
		if (mTrackMdlData != null && mTrackMdlData.FireMesh != null)
		{
			mTrackMdlData.Remove();
		}
	}

	//================================
	// 火花と音
	// 1,2 左 4,8 右（3 と 12 が片側）、16..128 ブレーキ
	//================================
	public void InitFireFlg()
	{
		mFireFlg = 0uL;
	}

	public void SetFireFlg(ulong flg, bool is_flg = true)
	{
		if (is_flg)
		{
			mFireFlg |= flg;
		}
		else
		{
			mFireFlg &= ~flg;
		}
	}

	public bool ChkFireFlg(ulong flg)
	{
		return (mFireFlg & flg) != 0uL;
	}

	public void FireUpdate(float update_speed)
	{
		if (mTrackMdlData == null || mTrackMdlData.FireMesh == null)
		{
			return;
		}
		// At most four meshes: slot i reads side bit 1<<i and brake bit 16<<i, so slot 2 uses 4
		// and 64; the brake bit wins and passes 1.5 instead of 1.
		for (int i = 0; i < mTrackMdlData.FireMesh.Length && i < 4; i++)
		{
			TrackFire f = mTrackMdlData.FireMesh[i];
			if (f == null)
			{
				continue;
			}
			if (ChkFireFlg(16uL << i))
			{
				f.UpdateFire(update_speed, 1.5f, 1f);
			}
			else if (ChkFireFlg(1uL << i))
			{
				f.UpdateFire(update_speed, 1f, 1f);
			}
			else
			{
				f.Hide();
			}
		}
	}

	public void SetSound(AudioClip hurange_se, AudioClip breake_se)
	{
		mHurangeSE = hurange_se;
		mBreakeSE = breake_se;
	}

	public void SetActiveSound(bool flg)
	{
		if (BodySound == null)
		{
			return;
		}
		if (!flg)
		{
			BodySound.Stop();
		}
		BodySound.enabled = flg;
	}

	/// <summary>
	/// 火花の間はきしみ音（ブレーキの火花ならブレーキ音）を鳴らし続ける。
	/// </summary>
	public void FireUpdate_Audio(float update_speed)
	{
		if (BodySound == null || !BodySound.enabled)
		{
			return;
		}
		// 240 holds the four brake bits and 15 the four side bits; brake wins, and if its clip is
		// null the sound stops even with side bits set.
		AudioClip clip = ChkFireFlg(240uL) ? mBreakeSE : (ChkFireFlg(15uL) ? mHurangeSE : null);
		if (clip == null)
		{
			if (BodySound.isPlaying)
			{
				BodySound.Stop();
			}
			return;
		}
		// Play restarts only on a new clip or after playback has ended, so a steady spark keeps
		// one unbroken loop.
		if (BodySound.clip != clip || !BodySound.isPlaying)
		{
			BodySound.clip = clip;
			BodySound.loop = true;
			BodySound.Play();
		}
	}
}
