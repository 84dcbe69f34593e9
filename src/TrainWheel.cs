/*
 * Keeps a wheel's place on a graph of RailLine points as a segment mLine→mTo plus a distance
 * mLength from mLine, and moves it along the rail's own direction, stopping at track ends. Move
 * walks across segments through Prev[0] and Next[0]. SetPoint picks the starting segment for a
 * point. UpdatePos turns the segment state into position and rotation. mDir does not change the
 * stored state; it converts travel-direction distances, picks NowRail/NextRail and the facing, and
 * shapes the returned RailPos. GetRailPos and the static GetPos work on copies, so they query
 * positions without moving the wheel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 線路をたどる車輪（カメラの注視点 CamTarget にも使う）。
/// 位置は区間 mLine→mTo の上の mLength（mLine から）で持ち、NowRail/NextRail は進行方向で見た直前と次の点。
/// </summary>
public class TrainWheel : MonoBehaviour
{
	/// <summary>
	/// Filled by UpdatePos: with mDir negative NowRail is mTo and NextRail is mLine, so the pair
	/// follows the travel direction.
	/// </summary>
	[System.NonSerialized]
	public RailLine NowRail;
	[System.NonSerialized]
	public RailLine NextRail;
	public TrainWheel PrevWheel;
	public float WheelLength;
	/// <summary>
	/// Awake falls back to this transform; UpdatePos also moves it when it is a separate object.
	/// </summary>
	public Transform WheelPos;
	public Transform CamPos;

	/// <summary>
	/// Null means the wheel is off the rail; the moving and querying methods check this first.
	/// </summary>
	RailLine mLine;
	RailLine mTo;
	/// <summary>
	/// Move keeps this between 0 and the mLine→mTo length.
	/// </summary>
	float mLength;
	/// <summary>
	/// ChangeDir stores only +1 or -1: any negative value gives -1, zero or positive gives 1.
	/// </summary>
	int mDir = 1;

	// 線路に置かれているか
	internal bool IsRail
	{
		get { return mLine != null; }
	}

	void Awake()
	{
		if (WheelPos == null)
		{
			WheelPos = transform;
		}
		if (CamPos == null)
		{
			CamPos = transform;
		}
	}

	/// <summary>
	/// 線路上の位置。length は線路の向きで前が正（進行方向の前なら length*Dir）。
	/// </summary>
	public RailPos GetRailPos(float length)
	{
		RailLine l = mLine;
		RailLine to = mTo;
		float s = mLength;
		if (l == null)
		{
			return new RailPos();
		}
		// Moves local copies, so the wheel itself stays put.
		Move(ref l, ref to, ref s, length);
		return ToRailPos(l, to, s, mDir);
	}

	public void SetRailPos(RailLine r, float p)
	{
		if (r == null)
		{
			return;
		}
		SetPoint(r, out mLine, out mTo, out mLength);
		// p is along the travel direction; with mDir -1 and p 5 the wheel lands 5 units behind r
		// on the rail.
		Move(ref mLine, ref mTo, ref mLength, p * mDir);
		UpdatePos();
	}

	public void InitRailPos(RailPos pos)
	{
		SetRailPos(pos.r, pos.p);
	}

	public void AddSpeed(float speed)
	{
		AddLength(speed * mDir);
	}

	/// <summary>
	/// 線路の向きに length 進める（負で戻る）。端で止まり、実際に進んだ長さを返す。
	/// </summary>
	public float AddLength(float length)
	{
		if (mLine == null)
		{
			return 0f;
		}
		// At a track end the return is shorter than length; see Move.
		float ret = Move(ref mLine, ref mTo, ref mLength, length);
		UpdatePos();
		return ret;
	}

	public void ChangeDir(int dir)
	{
		mDir = (dir < 0) ? -1 : 1;
		if (mLine != null)
		{
			UpdatePos();
		}
	}

	// この車輪の位置を wheel に写す
	public void CopyPos(ref TrainWheel wheel)
	{
		// mDir is not copied, so the target keeps its own facing and NowRail/NextRail order.
		wheel.mLine = mLine;
		wheel.mTo = mTo;
		wheel.mLength = mLength;
		wheel.UpdatePos();
	}

	/// <summary>
	/// この位置の曲がり: 12.5 進むあたりの向きの変化（度）。線路の向きで右へ曲がると正。
	/// </summary>
	public float GetCarb_Y()
	{
		if (mLine == null || mTo == null)
		{
			return 0f;
		}
		float len = Vector3.Distance(mLine.transform.position, mTo.transform.position);
		// Fraction along the segment; mLength 3 on a 10-long segment weights mTo's curve by 0.3. A
		// zero-length segment uses mLine's value.
		float per = (len > 0f) ? mLength / len : 0f;
		return Mathf.Lerp(GetCurv(mLine), GetCurv(mTo), per);
	}

	public Vector3 GetWheelPos()
	{
		return (WheelPos != null) ? WheelPos.position : transform.position;
	}

	public Vector3 GetUp()
	{
		return transform.up;
	}

	// 線路の向きの進む方向（進行方向ではない）
	public Vector3 GetRailDir()
	{
		if (mLine == null)
		{
			// The transform faces the travel direction, so multiplying by mDir gives back the rail
			// direction.
			return transform.forward * mDir;
		}
		if (mTo != null && mTo.transform.position != mLine.transform.position)
		{
			return (mTo.transform.position - mLine.transform.position).normalized;
		}
		return mLine.transform.forward;
	}

	// 位置と向きを今の線路の位置に合わせる
	internal void UpdatePos()
	{
		if (mLine == null)
		{
			return;
		}
		if (mDir > 0 || mTo == null)
		{
			NowRail = mLine;
			NextRail = mTo;
		}
		else
		{
			NowRail = mTo;
			NextRail = mLine;
		}
		Vector3 pos = mLine.transform.position;
		if (mTo != null)
		{
			float len = Vector3.Distance(pos, mTo.transform.position);
			if (len > 0f)
			{
				pos = Vector3.Lerp(pos, mTo.transform.position, mLength / len);
			}
		}
		// Faces the travel direction, so ChangeDir(-1) turns the wheel round without moving it.
		Quaternion rot = Quaternion.LookRotation(GetRailDir() * mDir);
		transform.position = pos;
		transform.rotation = rot;
		if (WheelPos != null && WheelPos != transform)
		{
			WheelPos.position = pos;
			WheelPos.rotation = rot;
		}
	}

	// 点 r の曲がり（前後の区間の向きの差を 12.5 あたりにする）
	static float GetCurv(RailLine r)
	{
		if (r.Prev.Count <= 0 || r.Next.Count <= 0 || r.Prev[0] == null || r.Next[0] == null)
		{
			return 0f;
		}
		Vector3 a = r.transform.position - r.Prev[0].transform.position;
		Vector3 b = r.Next[0].transform.position - r.transform.position;
		// Scales the turn to a 12.5 run over the mean of both segment lengths; a 10° turn between
		// segments of 4 and 6 gives 10*12.5/5 = 25.
		float len = (a.magnitude + b.magnitude) * 0.5f;
		if (len <= 0f)
		{
			return 0f;
		}
		return Rail.GetDeltaAngle(Rail.GetYaw(a), Rail.GetYaw(b)) * 12.5f / len;
	}

	/// <summary>
	/// 点 r に置く（区間は r から Next[0]、終端なら Prev[0] から r）。
	/// </summary>
	static void SetPoint(RailLine r, out RailLine l, out RailLine to, out float s)
	{
		if (r.Next.Count > 0 && r.Next[0] != null)
		{
			l = r;
			to = r.Next[0];
			s = 0f;
		}
		else if (r.Prev.Count > 0 && r.Prev[0] != null)
		{
			// At the last point the segment ends at r with s at its full length, so the position
			// is still r.
			l = r.Prev[0];
			to = r;
			s = Vector3.Distance(l.transform.position, r.transform.position);
		}
		else
		{
			// An unlinked point gives a segment with no end; Move then clamps s to 0.
			l = r;
			to = null;
			s = 0f;
		}
	}

	/// <summary>
	/// 区間 l→to の上の s を線路の向きに d 進める。端（Next か Prev が無い点）で止まり、進んだ長さを返す。
	/// </summary>
	static float Move(ref RailLine l, ref RailLine to, ref float s, float d)
	{
		// Adds d, then steps back or forward one segment at a time until s fits. With 10-long
		// segments, s 8 and d 5 give s 3 on the next segment and return 5; with no next point s
		// clamps to 10 and 2 is returned.
		s += d;
		float over = 0f;
		for (int i = 0; i < 100000; i++)
		{
			float len = (to != null) ? Vector3.Distance(l.transform.position, to.transform.position) : 0f;
			if (s < 0f)
			{
				if (l.Prev.Count <= 0 || l.Prev[0] == null)
				{
					// over is negative here, so the return is also cut short: from s 2, d -5
					// returns -2.
					over = s;
					s = 0f;
					break;
				}
				to = l;
				l = l.Prev[0];
				s += Vector3.Distance(l.transform.position, to.transform.position);
			}
			else if (s > len)
			{
				if (to == null || to.Next.Count <= 0 || to.Next[0] == null)
				{
					over = s - len;
					s = len;
					break;
				}
				s -= len;
				l = to;
				to = to.Next[0];
			}
			else
			{
				break;
			}
		}
		return d - over;
	}

	// 進行方向 dir で見た形にする
	static RailPos ToRailPos(RailLine l, RailLine to, float s, int dir)
	{
		if (dir > 0 || to == null)
		{
			return new RailPos(l, s);
		}
		// Reverse travel reports mTo and the distance back from it; s 3 on a 10-long segment gives
		// (mTo, 7).
		return new RailPos(to, Vector3.Distance(l.transform.position, to.transform.position) - s);
	}

	/// <summary>
	/// 点 r から dir の向きへ p 進んだ位置と、そこでの進行方向（RailChk 用）。
	/// </summary>
	public static Vector3 GetPos(RailLine r, float p, int dir, out Vector3 fwd)
	{
		RailLine l;
		RailLine to;
		float s;
		SetPoint(r, out l, out to, out s);
		Move(ref l, ref to, ref s, p * dir);
		// Same placement as UpdatePos, without needing a wheel; a zero-length segment keeps l's
		// forward.
		Vector3 pos = l.transform.position;
		fwd = l.transform.forward;
		if (to != null)
		{
			float len = Vector3.Distance(pos, to.transform.position);
			if (len > 0f)
			{
				fwd = (to.transform.position - pos) / len;
				pos = Vector3.Lerp(pos, to.transform.position, s / len);
			}
		}
		fwd *= dir;
		return pos;
	}
}
