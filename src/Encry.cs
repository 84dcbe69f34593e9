using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Encry : MonoBehaviour
{
	public void WriteEncryPath(BinaryWriter bw, int num) { }
	public static bool ReadEncryPath(BinaryReader br, int len) { throw new System.NotImplementedException(); }
	public static byte[] _ByteDecry(byte[] data, byte sum) { throw new System.NotImplementedException(); }
	public static byte[] _Encry(byte[] data, byte sum) { throw new System.NotImplementedException(); }
	public static byte[] s_to_byte(string s, int len) { throw new System.NotImplementedException(); }
}
