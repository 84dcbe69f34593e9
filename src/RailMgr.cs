/*
 * Builds the stage's track from the table in fixed steps: create each Rail and its points, link
 * the points into chains, place the side lanes, turn every point to face along the track, attach
 * DosanList entries, then place obstacles. Each Rail sits under its block's parent and is stored
 * in RailList at its own number, so lookups are direct and gaps stay null. CreateComp reports the
 * result once, either at the end or on an empty table.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージの線路を StageTblMgr の Rail: 表から作って持つ。
/// Rail はブロックごとの親を通して BlockTree の下に置く（BlockTree を動かすと全体が動く）。
/// </summary>
public class RailMgr : MonoBehaviour
{
	public Transform BlockTree;
	public Action<bool> CreateComp;
	public Action<string, int, int> LoadProgress;
	public List<Rail> RailList = new List<Rail>();
	public RailBlockMgr mRailBlockMgr;
	// 複線の間隔
	public float LaneW = 8f;

	void InitTree()
	{
		if (BlockTree == null)
		{
			BlockTree = new GameObject().transform;
			BlockTree.name = "BlockTree";
			BlockTree.parent = transform;
		}
		if (mRailBlockMgr == null)
		{
			mRailBlockMgr = gameObject.AddComponent<RailBlockMgr>();
		}
	}

	/// <summary>
	/// 線路を作る。Rail ごとに LoadProgress を呼び、最後に CreateComp(成否) を呼ぶ。
	/// </summary>
	public IEnumerator CreateStage(MdlMgr mdl, AmbMgr amb)
	{
		InitTree();
		DeleteRailList();
		StageTblMgr tbl = SingletonMonoBehaviour<cGameMgr>.Instance.mStageTblMgr;
		if (tbl == null || tbl.RailDataList == null || tbl.RailDataList.Length == 0)
		{
			Debug.LogError("Rail Null!!");
			if (CreateComp != null)
			{
				CreateComp(false);
			}
			yield break;
		}
		LaneW = tbl.LaneW;
		StageTblMgr.RailData[] list = tbl.RailDataList;
		for (int i = 0; i < list.Length; i++)
		{
			CreateRail(list[i]);
			if (LoadProgress != null)
			{
				LoadProgress("Rail", i + 1, list.Length);
			}
			// Yields once every 32 rails so a long table does not stall a frame; for example, 100
			// rails yield after rails 32, 64 and 96.
			if (i % 32 == 31)
			{
				yield return null;
			}
		}
		// つなぐ: Rail の中は点の順、最後の点は next の Rail の同じ線路（無ければ最後の線路）の最初の点へ
		for (int i = 0; i < list.Length; i++)
		{
			// Linking runs only after every Rail exists, since next may name a rail that comes
			// later in the table.
			Rail r = GetRail(list[i].rail);
			int cnt = r.GetPointCnt();
			for (int k = 0; k < r.RailCnt; k++)
			{
				for (int n = 0; n < cnt - 1; n++)
				{
					Link(r.GetLine(k, n), r.GetLine(k, n + 1));
				}
				for (int n = 0; n < list[i].next.Length; n++)
				{
					Rail next = GetRail(list[i].next[n]);
					if (next == null)
					{
						Debug.LogError("Next Rail Err!! " + list[i].rail + " -> " + list[i].next[n]);
						continue;
					}
					// A next rail with fewer lanes takes the extra lanes onto its last lane, so
					// lane 2 running into a single-track rail joins lane 0.
					Link(r.GetLine(k, cnt - 1), next.GetLine(Mathf.Min(k, next.RailCnt - 1), 0));
				}
			}
		}
		// Lane placement looks at neighbours across rails, so it runs only after all links exist;
		// turning the points runs after every lane point is in its final place.
		for (int i = 0; i < RailList.Count; i++)
		{
			if (RailList[i] != null)
			{
				RailList[i].SetLanePos(LaneW);
			}
		}
		for (int i = 0; i < RailList.Count; i++)
		{
			if (RailList[i] != null)
			{
				RailList[i].UpdateLineRot();
			}
		}
		for (int i = 0; i < tbl.DosanList.Length; i++)
		{
			Rail r = GetRail(tbl.DosanList[i].rail_no);
			if (r != null)
			{
				r.DosanData = tbl.DosanList[i];
			}
		}
		for (int i = 0; i < tbl.AmbDataList.Length; i++)
		{
			CreateAmb(tbl.AmbDataList[i], amb);
		}
		yield return null;
		if (CreateComp != null)
		{
			CreateComp(true);
		}
	}

	// 障害物: 線路の点に置く箱 (TrainCollision の ParentBody は無し)。AmbMgr に登録して、ステージと一緒に消える
	void CreateAmb(StageTblMgr.AmbData d, AmbMgr amb)
	{
		RailLine l = GetRailLine(d.rail, d.no);
		if (l == null || amb == null)
		{
			Debug.LogError("Amb Rail Err!! " + d.rail + " " + d.no);
			return;
		}
		GameObject obj = new GameObject();
		obj.name = "Amb" + d.type;
		obj.transform.parent = l.transform;
		// The box sits one unit above the rail point as its child, so it moves with that point.
		obj.transform.localPosition = new Vector3(0f, 1f, 0f);
		obj.transform.localRotation = Quaternion.identity;
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = new Vector3(3f, 3f, 2f);
		TrainCollision col = obj.AddComponent<TrainCollision>();
		col.ColliderType = d.type;
		col.mCollider = box;
		amb.AddAmb(obj.AddComponent<AmbObj>());
	}

	static void Link(RailLine from, RailLine to)
	{
		// Each link is recorded on both sides, so Next and Prev stay symmetric; the first link
		// added is the one that is followed.
		from.Next.Add(to);
		to.Prev.Add(from);
	}

	Rail CreateRail(StageTblMgr.RailData d)
	{
		GameObject obj = new GameObject();
		obj.name = "Rail" + d.rail;
		Rail r = obj.AddComponent<Rail>();
		r.RailIndex = d.rail;
		r.BlockNo = d.block;
		// At least one lane, so GetPointCnt never divides by zero.
		r.RailCnt = Mathf.Max(1, d.lanes);
		r.StartKnt = d.knt_s;
		r.EndKnt = d.knt_e;
		for (int i = 0; i < d.flg.Length; i++)
		{
			r.mRailFlg.SetFlg(d.flg[i], true);
		}
		r.transform.parent = mRailBlockMgr.GetBlock(Mathf.Max(0, d.block), BlockTree);
		r.transform.position = d.pos[0];
		if (d.pos.Length > 1 && d.pos[1] != d.pos[0])
		{
			r.transform.rotation = Quaternion.LookRotation(d.pos[1] - d.pos[0]);
		}
		// 線路0は表の点、他の線路は後で SetLanePos が置く
		List<RailLine>[] group = new List<RailLine>[d.pos.Length];
		for (int k = 0; k < r.RailCnt; k++)
		{
			for (int i = 0; i < d.pos.Length; i++)
			{
				GameObject lo = new GameObject();
				// Bone numbers are lane*100 + point, so lane 1 point 3 is 103, and GetRailLine
				// splits them back.
				lo.name = "Bone" + (k * 100 + i);
				lo.transform.parent = r.transform;
				lo.transform.position = d.pos[i];
				RailLine l = lo.AddComponent<RailLine>();
				l.Parent = r;
				l.BoneNo = k * 100 + i;
				// All lanes share one Group list per point index, so entry k of a Group is lane
				// k's point at that index.
				if (group[i] == null)
				{
					group[i] = new List<RailLine>();
				}
				group[i].Add(l);
				l.Group = group[i];
				r.LineList.Add(l);
				if (k == 0)
				{
					r.JointList.Add(lo.transform);
				}
			}
		}
		while (RailList.Count <= d.rail)
		{
			RailList.Add(null);
		}
		// A duplicate rail number is logged, and the later rail takes the slot.
		if (RailList[d.rail] != null)
		{
			Debug.LogError("Rail Index Err!! " + d.rail);
		}
		RailList[d.rail] = r;
		return r;
	}

	public Rail GetRail(int index)
	{
		if (index < 0 || index >= RailList.Count)
		{
			return null;
		}
		return RailList[index];
	}

	// no = 線路番号*100 + 点番号
	public RailLine GetRailLine(int rail, int no)
	{
		Rail r = GetRail(rail);
		if (r == null || no < 0)
		{
			return null;
		}
		// For example, no 205 looks up lane 2, point 5; parts out of range give null from GetLine.
		return r.GetLine(no / 100, no % 100);
	}

	/// <summary>
	/// 欠けている Rail の番号（is_null）と、先の無い Rail の番号（is_end）を返す。無ければ null。
	/// </summary>
	public List<int> ChkNullRail(bool is_end, bool is_null)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < RailList.Count; i++)
		{
			if (RailList[i] == null)
			{
				if (is_null)
				{
					list.Add(i);
				}
			}
			else if (is_end && RailList[i].GetLine(0, RailList[i].GetPointCnt() - 1).Next.Count <= 0)
			{
				// Only lane 0's last point is checked for an onward link.
				list.Add(i);
			}
		}
		return (list.Count > 0) ? list : null;
	}

	public void NullRailRec(List<int> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			Debug.LogError("Null Rail " + list[i]);
		}
	}

	// 看板は線路に持たないので消すものは無い
	public void DeleteKoukoku()
	{
	}

	public void DeleteRailList()
	{
		for (int i = 0; i < RailList.Count; i++)
		{
			if (RailList[i] != null)
			{
				Destroy(RailList[i].gameObject);
			}
		}
		// The block parents are destroyed too, so the next build starts again from Block0.
		RailList.Clear();
		if (mRailBlockMgr != null)
		{
			mRailBlockMgr.Clear();
		}
	}

	public void Remove()
	{
		DeleteKoukoku();
		DeleteRailList();
	}
}
