using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 線路上の位置。r の点から進行方向へ p 進んだところ。
/// 進行方向が逆 (Dir &lt; 0) のときは r から Prev 側へ数える。
/// </summary>
public class RailPos
{
	public RailLine r;
	public float p;

	public RailPos() { }

	public RailPos(RailLine r, float p)
	{
		this.r = r;
		this.p = p;
	}

	public void Copy(RailPos src)
	{
		r = src.r;
		p = src.p;
	}

	/// <summary>
	/// 同じ点を次の点から数えた形にする（逆走用）。
	/// </summary>
	public void UpdateNextRail()
	{
		if (r == null || r.Next.Count <= 0 || r.Next[0] == null)
		{
			return;
		}
		p = r.GetLength() - p;
		r = r.Next[0];
	}
}
