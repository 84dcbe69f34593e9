/*
 * Tweens a Vector2 by driving an inner cInter from 0 to 1 and scaling the start-to-end difference
 * by it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//cInter の Vector2 版
public class cInter2D
{
	Vector2 m_Start;
	Vector2 m_End;
	cInter m_Per = new cInter();

	public cInter2D() { }

	public void Set( Vector2 v )
	{
		m_Start = m_End = v;
		// Stopping the inner value at 1 makes Get return exactly v.
		m_Per.Set( 1f );
	}

	/// <summary>
	/// Starts from the current value, so retargeting mid-way does not jump.
	/// </summary>
	public void Set( cInter.eInter type, Vector2 end, float time ) { Set( type, Get(), end, time ); }

	public void Set( cInter.eInter type, Vector2 start, Vector2 end, float time )
	{
		m_Start = start;
		m_End = end;
		m_Per.Set( type, 0f, 1f, time );
	}

	public void UpDate( float t ) { m_Per.UpDate( t ); }

	public Vector2 Get() { return m_Start + ( m_End - m_Start ) * m_Per.Get(); }

	public bool IsStop() { return m_Per.IsStop(); }
}
