/*
 * Holds a model prefab reference and a bit-flag set. ChkFlg reports whether any bit of the mask is
 * set, and SetFlg sets or clears the mask's bits.
 */
using UnityEngine;

public class MdlInfo : MonoBehaviour {

	public GameObject MdlPrefab;
	public int KasenChu;

	public ulong MdlFlg = 0x00;

	public const ulong MDL_FLG_NONE = 0x00;
	public const ulong MDL_FLG_AMB = 0x08;
	public const ulong MDL_FLG_BRIDGH = 0x20;
	public const ulong MDL_FLG_NO_SEARCH_DRI = 0x0100;
	public const ulong MDL_FLG_FRY_ONE_DRI = 0x1000;
	public const ulong MDL_FLG_FRY_L_ONE_DRI = 0x2000;
	public const ulong MDL_FLG_FRY_R_ONE_DRI = 0x4000;
	//他のを離れて一台になるフライヤー
	public const ulong MDL_FLG_FRY_DRI = 0x8000;

	public bool ChkFlg(ulong flg)
	{
		// True if any bit overlaps; e.g. checking 0x1000 | 0x2000 while only 0x2000 is set gives
		// true.
		return (MdlFlg & flg) != 0;
	}

	public void SetFlg(ulong flg,bool b = true)
	{
		if(b)
		{
			MdlFlg |= flg;
		}
		else
		{
			MdlFlg &= ~(flg);
		}

	}
}
