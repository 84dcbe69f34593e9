// Stand-in for Unity's UnityEngine.Matrix4x4: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) { }
		public Matrix4x4 inverse { get { throw new System.NotImplementedException(); } }
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { throw new System.NotImplementedException(); }
	}
}
