// Stand-in for Unity's UnityEngine.Shader: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { throw new System.NotImplementedException(); }
		public static int PropertyToID(string name) { throw new System.NotImplementedException(); }
	}
}
