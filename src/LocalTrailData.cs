/*
 * One pooled trail quad: slot index, remaining life, chain links, ended flag.
 */
using UnityEngine;

[System.Serializable]
public class LocalTrailData
{
	public int Index;
	public float ViewTime;

	public LocalTrailData Prev = null;
	public LocalTrailData Next = null;

	public bool IsEnd = false;
}
