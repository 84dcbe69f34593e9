using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ビット番号で扱うフラグ 32bit を word_count 個
public class cBit32Array
{
	private uint[] m_Flg;

	public cBit32Array( int word_count )
	{
		m_Flg = new uint[word_count];
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		for ( int i = 0; i < m_Flg.Length; i++ ) m_Flg[i] = 0;
	}

	/// <summary>
	/// フラグチェック 範囲外の番号は false
	/// </summary>
	public bool ChkFlg( int bit )
	{
		if ( bit < 0 || bit >= m_Flg.Length * 32 ) return false;
		return ( m_Flg[bit / 32] & ( 1u << ( bit % 32 ) ) ) != 0;
	}

	/// <summary>
	/// フラグセット 範囲外の番号は何もしない
	/// </summary>
	public void SetFlg( int bit, bool b )
	{
		if ( bit < 0 || bit >= m_Flg.Length * 32 ) return;
		if ( b )
			m_Flg[bit / 32] |= 1u << ( bit % 32 );
		else
			m_Flg[bit / 32] &= ~( 1u << ( bit % 32 ) );
	}

	//index 番目の 32bit
	public uint GetFlg( int index ) { return m_Flg[index]; }

	public void Set( int index, uint value ) { m_Flg[index] = value; }

	/// <summary>
	/// 全部をコピーして返す（セーブ用）
	/// </summary>
	public uint[] Get() { return (uint[])m_Flg.Clone(); }

	/// <summary>
	/// 配列から設定する（ロード用） 足りない分は 0、余った分は捨てる
	/// </summary>
	public void Set( uint[] p )
	{
		Init();
		for ( int i = 0; i < m_Flg.Length && i < p.Length; i++ ) m_Flg[i] = p[i];
	}
}
