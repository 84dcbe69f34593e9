/*
 * Holds one rail piece as a flat list of points for one or more parallel lanes and keeps their
 * placement and links consistent. RailMgr builds the points, links them, and then calls SetLanePos
 * and UpdateLineRot. NextSort reorders the links at a branch so the chosen rail is followed, and
 * UpDateDir lays out lane 0 again from JointDir.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 線路1本分（1つ以上の並んだ線路を持つ）。transform は線路0の最初の点。
/// 線路 k の i 番目の点は LineList[k * 点数 + i]、BoneNo は k*100 + i。
/// JointDir は最初の区間から最後の区間までの向きの変化（度）、y が 0 なら直線。
/// </summary>
public class Rail : MonoBehaviour
{
	public int RailIndex;
	public int BlockNo;
	public int RailCnt = 1;
	public Vector3 JointDir;
	public List<Transform> JointList = new List<Transform>();
	public cBit32Array mRailFlg = new cBit32Array(1);
	public int StartKnt;
	public int EndKnt;
	public event_data DosanData;
	public FlashObject[] mFlashObject;
	public List<RailLine> LineList = new List<RailLine>();

	float mLaneW;

	// 1線路あたりの点数
	public int GetPointCnt()
	{
		// Assumes every lane has the same number of points; for example, 12 lines over 3 lanes
		// gives 4.
		return (RailCnt > 0) ? LineList.Count / RailCnt : 0;
	}

	public RailLine GetLine(int lane, int no)
	{
		int cnt = GetPointCnt();
		if (lane < 0 || lane >= RailCnt || no < 0 || no >= cnt)
		{
			return null;
		}
		return LineList[lane * cnt + no];
	}

	/// <summary>
	/// 分岐の切り替え: 次の Rail のうち番号 no のものを Next[0] にする（逆走用に相手の Prev[0] も）。
	/// </summary>
	public void NextSort(int no)
	{
		for (int k = 0; k < RailCnt; k++)
		{
			RailLine r = GetLine(k, GetPointCnt() - 1);
			// Index 0 is already the followed branch; the match moves to Next[0] and r to its
			// Prev[0], so forward and reverse travel both take this branch.
			for (int i = 1; i < r.Next.Count; i++)
			{
				if (r.Next[i] != null && r.Next[i].Parent.RailIndex == no)
				{
					RailLine n = r.Next[i];
					r.Next.RemoveAt(i);
					r.Next.Insert(0, n);
					n.Prev.Remove(r);
					n.Prev.Insert(0, r);
					break;
				}
			}
		}
		UpdateLineRot();
	}

	/// <summary>
	/// JointDir の曲がりを区間ごとに等分して線路0の点を並べ直し、他の線路と向きも合わせる（エディタ用）。
	/// </summary>
	public void UpDateDir()
	{
		int cnt = GetPointCnt();
		if (cnt < 2)
		{
			return;
		}
		// rot turns by JointDir/(cnt-1) after each placed point, and segment lengths are kept; for
		// example, (0,90,0) over 4 points gives 30 degrees per step.
		Vector3 one = JointDir / (cnt - 1);
		Quaternion rot = LineList[0].transform.rotation;
		for (int i = 1; i < cnt; i++)
		{
			float len = Vector3.Distance(LineList[i - 1].transform.position, LineList[i].transform.position);
			LineList[i].transform.position = LineList[i - 1].transform.position + rot * Vector3.forward * len;
			rot = rot * Quaternion.Euler(one);
		}
		SetLanePos(mLaneW);
		UpdateLineRot();
	}

	/// <summary>
	/// 線路1以降の点を線路0から進行方向右へ k*lane_w ずらして置く（前後の Rail とつながった後に呼ぶ）。
	/// </summary>
	public void SetLanePos(float lane_w)
	{
		mLaneW = lane_w;
		int cnt = GetPointCnt();
		for (int i = 0; i < cnt; i++)
		{
			RailLine r = LineList[i];
			Vector3 pos = r.transform.position;
			Vector3 dir = Vector3.zero;
			// At the ends the neighbour comes from the linked rail, so lane offsets line up across
			// the joint; this is why the method runs after linking.
			RailLine prev = (i > 0) ? LineList[i - 1] : ((r.Prev.Count > 0) ? r.Prev[0] : null);
			RailLine next = (i < cnt - 1) ? LineList[i + 1] : ((r.Next.Count > 0) ? r.Next[0] : null);
			if (prev != null)
			{
				dir += (pos - prev.transform.position).normalized;
			}
			if (next != null)
			{
				dir += (next.transform.position - pos).normalized;
			}
			// Flattening dir keeps the offset horizontal on slopes, and Cross(up, dir) gives the
			// right side, so (0,0,1) gives (1,0,0); a vanishing dir falls back to the point's own
			// right axis.
			dir.y = 0f;
			Vector3 right = (dir.sqrMagnitude > 1e-6f) ? Vector3.Cross(Vector3.up, dir).normalized : r.transform.right;
			for (int k = 1; k < RailCnt; k++)
			{
				LineList[k * cnt + i].transform.position = pos + right * (lane_w * k);
			}
		}
	}

	/// <summary>
	/// 各点の向きを次の点へ向け（終端は前の区間の向き）、JointDir を求め直す。
	/// </summary>
	public void UpdateLineRot()
	{
		for (int i = 0; i < LineList.Count; i++)
		{
			RailLine r = LineList[i];
			Vector3 dir = Vector3.zero;
			if (r.Next.Count > 0 && r.Next[0] != null)
			{
				dir = r.Next[0].transform.position - r.transform.position;
			}
			else if (r.Prev.Count > 0 && r.Prev[0] != null)
			{
				dir = r.transform.position - r.Prev[0].transform.position;
			}
			if (dir.sqrMagnitude > 1e-6f)
			{
				r.transform.rotation = Quaternion.LookRotation(dir);
			}
		}
		int cnt = GetPointCnt();
		if (cnt <= 0)
		{
			return;
		}
		Vector3 st = LineList[0].transform.forward;
		Vector3 ed = LineList[cnt - 1].transform.forward;
		// Only lane 0's first and last points are compared, with x as the pitch change and y as
		// the yaw change; yaw 170 then -170 gives +20, not -340.
		JointDir = new Vector3(GetDeltaAngle(GetPitch(st), GetPitch(ed)), GetDeltaAngle(GetYaw(st), GetYaw(ed)), 0f);
	}

	// 水平の向き（度）右回りが正
	public static float GetYaw(Vector3 dir)
	{
		return Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
	}

	// 上下の向き（度）下向きが正
	public static float GetPitch(Vector3 dir)
	{
		// Negated so that a downward slope is positive; for example, forward (0,-1,1) gives 45.
		return -Mathf.Atan2(dir.y, Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z)) * Mathf.Rad2Deg;
	}

	// a から b への角度差 -180..180
	public static float GetDeltaAngle(float a, float b)
	{
		// Repeat maps the difference into 0..360, and anything over 180 is taken the other way
		// round: a=350, b=10 gives 20.
		float d = Mathf.Repeat(b - a, 360f);
		return (d > 180f) ? d - 360f : d;
	}
}
