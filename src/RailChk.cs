/*
 * Keeps a fixed-size pool of reservations, each a rail point plus a distance and a margin.
 * Subclasses fill slots through Add and keep their values in arrays at the same index. The owner
 * calls UpDate to age the slots, Chk to find a slot a wheel has reached, and then Del to free that
 * hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 線路上の位置に置く予約（後ろの車両が同じ場所で傾く・跳ねるため）。
/// 車輪がその位置まで来るか、手前 margin 以内に入ると Chk がその番号を返す。
/// </summary>
public class RailChk
{
	public class _RailChk
	{
		public RailLine chkrailline;
		public float length;
		public int margin;
		public float time;
	}

	// 使われないまま残った予約を消すまでの時間（秒）
	const float LIFE_TIME = 10f;

	protected _RailChk[] mList = new _RailChk[0];
	int mHit = -1;

	protected void CreateList(int count)
	{
		mList = new _RailChk[count];
		for (int i = 0; i < count; i++)
		{
			mList[i] = new _RailChk();
		}
	}

	public _RailChk Get(int index)
	{
		return mList[index];
	}

	public void UpDate(float t)
	{
		for (int i = 0; i < mList.Length; i++)
		{
			if (mList[i].chkrailline != null)
			{
				mList[i].time -= t;
				if (mList[i].time <= 0f)
				{
					mList[i].chkrailline = null;
				}
			}
		}
	}

	/// <summary>
	/// wheel が届いた予約の番号。無ければ int.MaxValue。
	/// </summary>
	public int Chk(int dir, TrainWheel wheel)
	{
		mHit = -1;
		Vector3 fwd;
		for (int i = 0; i < mList.Length; i++)
		{
			if (mList[i].chkrailline == null)
			{
				continue;
			}
			Vector3 pos = TrainWheel.GetPos(mList[i].chkrailline, mList[i].length, dir, out fwd);
			// The wheel counts as arrived once its offset along fwd is at least -margin; for
			// example, margin 2 fires 2 units before the point.
			if (Vector3.Dot(wheel.GetWheelPos() - pos, fwd) >= -mList[i].margin)
			{
				mHit = i;
				return i;
			}
		}
		return int.MaxValue;
	}

	// 直前の Chk で見つかった予約を消す
	public void Del(TrainWheel wheel)
	{
		if (mHit >= 0)
		{
			mList[mHit].chkrailline = null;
			mHit = -1;
		}
	}

	/// <summary>
	/// 空きに予約を入れて番号を返す。空きが無ければ一番古いものを使う。
	/// </summary>
	protected int Add(RailLine rail, float length, int margin)
	{
		int no = 0;
		for (int i = 0; i < mList.Length; i++)
		{
			if (mList[i].chkrailline == null)
			{
				no = i;
				break;
			}
			// With no free slot, the slot with the least time left is replaced, which is the
			// oldest one since every slot starts at LIFE_TIME.
			if (mList[i].time < mList[no].time)
			{
				no = i;
			}
		}
		mList[no].chkrailline = rail;
		mList[no].length = length;
		mList[no].margin = margin;
		mList[no].time = LIFE_TIME;
		return no;
	}
}
