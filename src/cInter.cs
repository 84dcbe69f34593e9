/*
 * Tweens one float from a start to an end over a time in seconds. Set stores the endpoints and
 * duration, UpDate advances elapsed time, and Get maps the elapsed fraction through Calc's curve.
 * A duration of 0 or less counts as stopped and Get then returns the end value; a looped tween
 * wraps its time and never stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//補間 start から end へ time 秒かけて動かす
public class cInter
{
	//補間の種類 数値はスクリプトの inter 番号
	public enum eInter
	{
		eFlat,		//等速
		eAdd,		//加速 (2乗)
		eSub,		//減速 (2乗)
		eAddSub,	//加速→減速
		eSubAdd,	//減速→加速
		eSub2,		//強い減速 (3乗)
		eAddSub2,	//強い加速→減速 (3乗)
		eAdd4,		//とても強い加速 (4乗)
	}

	eInter m_Type;
	float m_Start;
	public float m_End;
	float m_Time;
	float m_AllTime;
	bool m_Loop;

	public cInter() { }

	/// <summary>
	/// 0..1 の進み具合を種類ごとのカーブで 0..1 にする
	/// </summary>
	public static float Calc( eInter type, float per )
	{
		// Clamping first keeps every curve exactly 0 and 1 at the ends.
		if ( per <= 0f ) return 0f;
		if ( per >= 1f ) return 1f;
		switch ( type )
		{
		case eInter.eAdd: return Add( per, 2 );
		// eSub at 0.5 gives 1 - 0.5² = 0.75.
		case eInter.eSub: return Sub( per, 2 );
		case eInter.eAddSub: return AddSub( per, 2 );
		case eInter.eSubAdd: return ( per < 0.5f ) ? Sub( per * 2f, 2 ) * 0.5f : 0.5f + Add( per * 2f - 1f, 2 ) * 0.5f;
		case eInter.eSub2: return Sub( per, 3 );
		case eInter.eAddSub2: return AddSub( per, 3 );
		case eInter.eAdd4: return Add( per, 4 );
		}
		return per;
	}
	static float Add( float per, int pow )
	{
		float ret = 1f;
		for ( int i = 0; i < pow; i++ ) ret *= per;
		return ret;
	}
	static float Sub( float per, int pow ) { return 1f - Add( 1f - per, pow ); }
	static float AddSub( float per, int pow )
	{
		// Each half runs its own curve on a doubled fraction; eAddSub at 0.25 gives 0.5² * 0.5 =
		// 0.125.
		return ( per < 0.5f ) ? Add( per * 2f, pow ) * 0.5f : 0.5f + Sub( per * 2f - 1f, pow ) * 0.5f;
	}

	//0で止める
	public void Set() { Set( 0f ); }

	//値を直接指定 (止まった状態)
	public void Set( float v )
	{
		m_Type = eInter.eFlat;
		m_Start = m_End = v;
		m_Time = m_AllTime = 0f;
	}

	//今の値から end へ
	public void Set( eInter type, float end, float time ) { Set( type, Get(), end, time ); }

	public void Set( eInter type, float start, float end, float time )
	{
		m_Type = type;
		m_Start = start;
		m_End = end;
		m_Time = 0f;
		// A negative time becomes 0, so the tween is stopped at its end.
		m_AllTime = ( time > 0f ) ? time : 0f;
	}

	//時間の確認は呼び出し側 (GetAllTime) で行う
	public void SetChkFrame( eInter type, float end, float time ) { Set( type, end, time ); }

	//終点が変わった時だけ今の値から向かい直す 同じ終点なら進行中の補間をそのまま続ける
	public void ChangeEnd( eInter type, float end, float time )
	{
		// Exact float comparison: only the identical end value keeps the running tween.
		if ( end == m_End ) return;
		Set( type, end, time );
	}

	//毎フレーム同じ終点で呼ばれても進行中の補間は続ける (向かい直すと eAdd などが進まない)
	public void MathChangeEnd( eInter type, float end, float time, bool is_chk_set = true )
	{
		if ( end == m_End ) return;
		Set( type, end, time );
	}

	//終点を add だけずらす
	public void AddEnd( eInter type, float add, float time ) { Set( type, m_End + add, time ); }

	public void SetLoop( bool flg ) { m_Loop = flg; }

	/// <summary>
	/// Only the time is reset; start, end and type stay.
	/// </summary>
	public void ReStart() { m_Time = 0f; }

	public void UpDate( float t )
	{
		if ( m_AllTime <= 0f || t <= 0f ) return;
		m_Time += t;
		if ( m_Time >= m_AllTime )
		{
			// With loop, 1.3 seconds into a 1-second tween wraps to 0.3.
			m_Time = m_Loop ? m_Time % m_AllTime : m_AllTime;
		}
	}

	/// <summary>
	/// Stopped tweens return m_End, which also avoids dividing by a zero duration.
	/// </summary>
	public float Get() { return IsStop() ? m_End : GetPer( m_Time / m_AllTime ); }

	//進み具合 per (0..1) の時の値
	public float GetPer( float per ) { return m_Start + ( m_End - m_Start ) * Calc( m_Type, per ); }

	//終点
	public float GetLast() { return m_End; }

	public float GetAllTime() { return m_AllTime; }

	public bool IsStop() { return m_AllTime <= 0f || ( !m_Loop && m_Time >= m_AllTime ); }
}
