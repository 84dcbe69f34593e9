/*
 * Mutable holder of six drift settings. The constructor calls Init for defaults (move_frame 30,
 * jump_h 1, everything else zero or false), and Set overwrites all six in parameter order.
 */
using UnityEngine;

public class DriftParam
{
	public float chk_frame = 0;
	public bool  jump_flg = false;
	public float move_frame = 30f;
	public float jump_h = 1.0f;
	public bool is_back = false;
	public int lr = 0;

	public DriftParam()
	{
		Init ();
	}

	public void Init()
	{
		chk_frame = 0;
		jump_flg = false;
		move_frame = 30f;
		jump_h = 1.0f;
		is_back = false;
		lr = 0;
	}

	public void Set( float c, bool f, float frame, float h, bool b, int dir )
	{
		chk_frame = c;
		jump_flg = f;
		move_frame = frame;
		jump_h = h;
		is_back = b;
		lr = dir;
	}
}
