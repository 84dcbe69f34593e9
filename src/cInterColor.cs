/*
 * Tweens a Color through an inner cInter running from 0 to 1. Each Set starts from the colour
 * shown now, so a change mid-fade does not jump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//cInter の Color 版
public class cInterColor
{
	Color m_Start;
	Color m_End;
	cInter m_Per = new cInter();

	public cInterColor() { }

	//今の色から end へ
	public void Set( cInter.eInter type, Color end, float time )
	{
		m_Start = Get();
		m_End = end;
		m_Per.Set( type, 0f, 1f, time );
	}

	public void Update( float t ) { m_Per.UpDate( t ); }

	public Color Get() { return m_Start + ( m_End - m_Start ) * m_Per.Get(); }

	public bool IsStop() { return m_Per.IsStop(); }
}
