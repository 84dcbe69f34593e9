using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 線路の1点（ボーン）。transform がその点で、区間はここから Next[0] の点まで。
/// BoneNo は 線路番号*100 + 点番号、Group は同じ Rail の各線路で同じ番号の点。
/// </summary>
public class RailLine : MonoBehaviour
{
	public Rail Parent;
	public int BoneNo;
	public List<RailLine> Next = new List<RailLine>();
	public List<RailLine> Prev = new List<RailLine>();
	public List<RailLine> Group = new List<RailLine>();

	// 次の点までの長さ 終端は0
	public float GetLength()
	{
		if (Next.Count <= 0 || Next[0] == null)
		{
			return 0f;
		}
		return Vector3.Distance(transform.position, Next[0].transform.position);
	}

	/// <summary>
	/// Next[0] をたどって最初に出会う別の Rail の点。無ければ null。
	/// </summary>
	public RailLine GetNextParentRail(Rail parent)
	{
		RailLine r = this;
		for (int i = 0; i < 10000 && r != null; i++)
		{
			if (r.Parent != parent)
			{
				return r;
			}
			r = (r.Next.Count > 0) ? r.Next[0] : null;
		}
		return null;
	}

	/// <summary>
	/// Prev[0] をたどって最初に出会う別の Rail の点。無ければ null。
	/// </summary>
	public RailLine GetPrevParentRail(Rail parent)
	{
		RailLine r = this;
		for (int i = 0; i < 10000 && r != null; i++)
		{
			if (r.Parent != parent)
			{
				return r;
			}
			r = (r.Prev.Count > 0) ? r.Prev[0] : null;
		}
		return null;
	}
}
