/*
 * Holds a position on a rail as rail number, index within that rail and a length, with copy and
 * comparison helpers; -1, -1 and 0 mark an unset point.
 */
using UnityEngine;

public class RailPoint
{
    public int rail;
    public int no;
    public float length;

    public RailPoint()
    {
        Init();
    }

    // リセット
    public void	Init()
	{
		rail = -1;
		no = -1;
		length = 0.0f;
	}

    // セット（引数複数）
    public void Set( int r , int n , float l )
	{
		rail = r;
		no = n;
		length = l;
	}

    // セット（引数クラス）
    public void Set( RailPoint r )
	{
		rail = r.rail;
		no = r.no;
		length = r.length;
	}

    // 同値算出
    public bool Chk(RailPoint r)
	{
		if ( ( rail == r.rail ) && ( no == r.no ) && ( length == r.length ) ) return true;
		return false;
	}

    // レール番号、レール内番号のみ同値算出
    public bool Chk_RN( RailPoint r )
	{
		if ( ( rail == r.rail ) && ( no == r.no ) ) return true;
		return false;
	}

    // 参照可能データ判定
    public bool IsEnable()
	{
		// A point whose length is exactly 0 counts as unset even when its rail and index are
		// valid.
		if ( ( rail != -1 ) && ( no != -1 ) && ( length != 0.0f ) ) return true;
		return false;
	}
}
