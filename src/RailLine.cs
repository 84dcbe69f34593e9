using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RailLine : MonoBehaviour
{
	public int BoneNo;
	public List<RailLine> Group;
	public List<RailLine> Next;
	public Rail Parent;
	public List<RailLine> Prev;
	public RailLine GetNextParentRail(Rail parent) { throw new System.NotImplementedException(); }
	public RailLine GetPrevParentRail(Rail parent) { throw new System.NotImplementedException(); }
}
