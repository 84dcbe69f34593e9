using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailBlockMgr : MonoBehaviour
{
	public void BlockSet(int block, bool flg) { }
	public void ChangeBlock(int dir, int block_no) { }
	public void ChangeBlock(int dir, int block_no, int a, int b, int c) { }
	public void ClearMover() { }
	public void MoveBlock(int block, cInter.eInter type, float x, float y, float z, float t) { }
	public void UpdateBlockPos(float t) { }
}
