/*
 * Groups rails under one parent object per block number, so whole blocks can be shown, hidden or
 * moved at once. GetBlock grows the list on demand and keeps mMover aligned index for index with
 * mBlockList. MoveBlock attaches a cInter3D to a block, and UpdateBlockPos advances it and writes
 * the result into the block's local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージをブロック（Rail.BlockNo ごとの親）に分けて、列車の前後のブロックだけ表示する。
/// スクリプトでブロックの表示切り替えと移動もする。
/// </summary>
public class RailBlockMgr : MonoBehaviour
{
	List<Transform> mBlockList = new List<Transform>();
	List<cInter3D> mMover = new List<cInter3D>();

	/// <summary>
	/// ブロックの親を返す。無ければ parent の下に作る。
	/// </summary>
	public Transform GetBlock(int block, Transform parent)
	{
		// Asking for block 5 when none exist creates Block0 to Block5, so gaps are filled with
		// empty blocks.
		while (mBlockList.Count <= block)
		{
			GameObject obj = new GameObject();
			obj.name = "Block" + mBlockList.Count;
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			mBlockList.Add(obj.transform);
			mMover.Add(null);
		}
		return mBlockList[block];
	}

	/// <summary>
	/// block を中心に、進行方向 dir へ front 個、後ろへ back 個のブロックを表示し他を隠す。
	/// </summary>
	public void ChangeBlock(int dir, int block_no, int rail = -1, int back = 1, int front = 3)
	{
		// The window flips when dir is negative: block 10 with back 1 and front 3 shows blocks
		// 9..13 going forward and 7..11 in reverse.
		int min = block_no - ((dir < 0) ? front : back);
		int max = block_no + ((dir < 0) ? back : front);
		for (int i = 0; i < mBlockList.Count; i++)
		{
			mBlockList[i].gameObject.SetActive(i >= min && i <= max);
		}
	}

	public void BlockSet(int block, bool flg)
	{
		if (block >= 0 && block < mBlockList.Count)
		{
			mBlockList[block].gameObject.SetActive(flg);
		}
	}

	/// <summary>
	/// ブロックを (x,y,z) の位置へ t 秒で動かす。
	/// </summary>
	public void MoveBlock(int block, cInter.eInter type, float x, float y, float z, float t)
	{
		if (block < 0 || block >= mBlockList.Count)
		{
			return;
		}
		if (mMover[block] == null)
		{
			mMover[block] = new cInter3D();
			// The first move starts from the block's current local position.
			mMover[block].Set(mBlockList[block].localPosition);
		}
		mMover[block].Set(type, mMover[block].Get(), new Vector3(x, y, z), t);
	}

	public void UpdateBlockPos(float t)
	{
		for (int i = 0; i < mMover.Count; i++)
		{
			if (mMover[i] != null && mBlockList[i] != null)
			{
				mMover[i].UpDate(t);
				mBlockList[i].localPosition = mMover[i].Get();
			}
		}
	}

	public void ClearMover()
	{
		for (int i = 0; i < mMover.Count; i++)
		{
			if (mMover[i] != null && mBlockList[i] != null)
			{
				// Blocks that had a mover snap back to the origin; untouched blocks keep their
				// position.
				mBlockList[i].localPosition = Vector3.zero;
			}
			mMover[i] = null;
		}
	}

	/// <summary>
	/// ブロックを全部消す（Rail の削除時）。
	/// </summary>
	public void Clear()
	{
		ClearMover();
		for (int i = 0; i < mBlockList.Count; i++)
		{
			if (mBlockList[i] != null)
			{
				Destroy(mBlockList[i].gameObject);
			}
		}
		mBlockList.Clear();
		mMover.Clear();
	}

	void Update()
	{
		// オープニング中は cGameMgr が UpdateBlockPos を呼ぶ
		if (cGameMgr.Instance != null && cGameMgr.Instance.IsOP == false)
		{
			UpdateBlockPos(Time.deltaTime);
		}
	}
}
