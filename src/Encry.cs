/*
 * Scrambles save bytes with a one-byte key and checks that a save was written for the current game
 * folder path. Each byte is XORed with a running key stream built from the key and the byte's
 * position, then the key is added. _ByteDecry subtracts and XORs with the same stream, so both
 * sides need the same key and the same starting point.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//セーブファイル用の簡単な暗号化 1バイトの鍵から作る鍵列と XOR して鍵を足す
public class Encry : MonoBehaviour
{
	//鍵列の次の値
	static byte NextKey( byte k, int i ) { return (byte)( k * 109 + 89 + i ); }

	/// <summary>
	/// data を鍵 sum で暗号化した新しい配列を返す。_ByteDecry で同じ鍵を使うと元に戻る
	/// </summary>
	public static byte[] _Encry( byte[] data, byte sum )
	{
		byte[] ret = new byte[data.Length];
		byte k = sum;
		for ( int i = 0; i < data.Length; i++ )
		{
			k = NextKey( k, i );
			// Byte arithmetic wraps around, so adding sum cannot overflow.
			ret[i] = (byte)( ( data[i] ^ k ) + sum );
		}
		return ret;
	}

	public static byte[] _ByteDecry( byte[] data, byte sum )
	{
		byte[] ret = new byte[data.Length];
		byte k = sum;
		for ( int i = 0; i < data.Length; i++ )
		{
			k = NextKey( k, i );
			ret[i] = (byte)( (byte)( data[i] - sum ) ^ k );
		}
		return ret;
	}

	/// <summary>
	/// 文字列を len バイトにする。足りない分は 0 で埋め、長い分は切る
	/// </summary>
	public static byte[] s_to_byte( string s, int len )
	{
		byte[] ret = new byte[len];
		byte[] b = System.Text.Encoding.UTF8.GetBytes( s );
		// A path longer than len is cut, possibly in the middle of a UTF-8 character. A shorter
		// path is padded with zero bytes.
		Array.Copy( b, ret, Math.Min( b.Length, len ) );
		return ret;
	}

	/// <summary>
	/// ゲームフォルダのパスを num バイトに詰めて鍵 num で書く。別の場所へコピーしたファイルは ReadEncryPath で外れる
	/// </summary>
	public void WriteEncryPath( BinaryWriter bw, int num )
	{
		// num serves as both length and key, so ReadEncryPath must be given the same value.
		bw.Write( _Encry( s_to_byte( SingletonMonoBehaviour<cGameMgr>.Instance.GetAppPath(), num ), (byte)num ) );
	}

	/// <summary>
	/// WriteEncryPath が書いた len バイトを読み、今のゲームフォルダのパスと一致するか
	/// </summary>
	public static bool ReadEncryPath( BinaryReader br, int len )
	{
		byte[] data = br.ReadBytes( len );
		// A short read, where the stream ends early, fails the check.
		if ( data.Length != len ) return false;
		byte[] path = s_to_byte( SingletonMonoBehaviour<cGameMgr>.Instance.GetAppPath(), len );
		data = _ByteDecry( data, (byte)len );
		for ( int i = 0; i < len; i++ )
		{
			if ( data[i] != path[i] ) return false;
		}
		return true;
	}
}
