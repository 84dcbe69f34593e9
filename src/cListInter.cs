/*
 * Plays an array of cInter segments one after another. UpDate adds time against the current
 * segment's duration, steps on with the excess carried over, and calls NextAction at each step.
 * Create must come before any Set, because it builds the array and restarts at the first segment.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//cInter を順番に再生するリスト
public class cListInter
{
	cInter[] m_List = new cInter[0];
	int m_Index;
	float m_Time;
	bool m_Loop;
	bool m_End = true;

	//次の区間へ移った時（ループで先頭へ戻った時も）に呼ぶ
	public Action NextAction;

	public cListInter() { }

	public void Create( int count )
	{
		m_List = new cInter[count];
		for ( int i = 0; i < count; i++ ) m_List[i] = new cInter();
		ReStart();
	}

	//値を直接指定
	public void Set( int index, float value ) { m_List[index].Set( value ); }

	//始点は前の区間の終点 (0番は今の値)
	public void Set( int index, cInter.eInter type, float end, float time )
	{
		// Chains segments: segment 2 starts at segment 1's end, and segment 0 starts from the
		// current value.
		float start = ( index > 0 ) ? m_List[index - 1].GetLast() : Get();
		m_List[index].Set( type, start, end, time );
	}

	public void Set( int index, cInter.eInter type, float start, float end, float time )
	{
		m_List[index].Set( type, start, end, time );
	}

	public void SetLoop( bool is_loop ) { m_Loop = is_loop; }

	//先頭から
	public void ReStart()
	{
		m_Index = 0;
		m_Time = 0f;
		// An empty list counts as ended at once, so UpDate never indexes it.
		m_End = ( m_List.Length == 0 );
	}

	//最後まで進めた状態にする
	public void SetEnd()
	{
		m_Index = ( m_List.Length > 0 ) ? m_List.Length - 1 : 0;
		m_End = true;
	}

	public void UpDate( float t )
	{
		if ( m_End ) return;
		m_Time += t;
		// 0秒の区間が並んでも1回の更新で一巡より多くは回らない
		for ( int n = 0; n <= m_List.Length; n++ )
		{
			// With durations 1 and 2, UpDate(1.5) from the start moves to index 1 with 0.5 seconds
			// into it.
			float all = m_List[m_Index].GetAllTime();
			if ( m_Time < all ) return;
			if ( m_Index + 1 < m_List.Length )
			{
				m_Index++;
			}
			else if ( m_Loop )
			{
				m_Index = 0;
			}
			else
			{
				m_End = true;
				return;
			}
			// The carried excess keeps the timing exact across segment changes.
			m_Time -= all;
			if ( NextAction != null ) NextAction();
		}
	}

	public float Get()
	{
		if ( m_List.Length == 0 ) return 0f;
		cInter p = m_List[m_Index];
		// After the end, or on a zero-time segment, the segment's end value is returned.
		if ( m_End || p.GetAllTime() <= 0f ) return p.GetLast();
		return p.GetPer( m_Time / p.GetAllTime() );
	}

	//最後の区間の終点
	public float GetLast() { return ( m_List.Length == 0 ) ? 0f : m_List[m_List.Length - 1].GetLast(); }

	public bool IsEnd() { return m_End; }

	public bool IsFirst() { return m_Index == 0; }
}
