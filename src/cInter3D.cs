/*
 * Tweens a Vector3 through an inner cInter running from 0 to 1; Get and the per-axis getters all
 * read that one blend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//cInter の Vector3 版
public class cInter3D
{
	Vector3 m_Start;
	Vector3 m_End;
	cInter m_Per = new cInter();

	public cInter3D() { }

	public void Set() { Set( Vector3.zero ); }

	public void Set( Vector3 v )
	{
		m_Start = m_End = v;
		// The inner value is stopped at 1, so Get returns v.
		m_Per.Set( 1f );
	}

	public void Set( cInter.eInter type, Vector3 end, float time ) { Set( type, Get(), end, time ); }

	public void Set( cInter.eInter type, Vector3 start, Vector3 end, float time )
	{
		m_Start = start;
		m_End = end;
		m_Per.Set( type, 0f, 1f, time );
	}

	//is_chk_set が true なら同じ終点の時は進行中の補間を続ける
	public void MathChangeEnd( cInter.eInter type, Vector3 end, float time, bool is_chk_set = true )
	{
		// With is_chk_set false the tween restarts from the current value even for the same end;
		// with true an equal end keeps the running tween.
		if ( is_chk_set && end == m_End ) return;
		Set( type, end, time );
	}

	public void UpDate( float t ) { m_Per.UpDate( t ); }

	public Vector3 Get() { return m_Start + ( m_End - m_Start ) * m_Per.Get(); }
	public float Get_X() { return Get().x; }
	public float Get_Y() { return Get().y; }
	public float Get_Z() { return Get().z; }

	public bool IsStop() { return m_Per.IsStop(); }
}
