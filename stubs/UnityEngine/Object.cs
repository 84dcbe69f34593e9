// Stand-in for Unity's UnityEngine.Object: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public static implicit operator bool(Object exists) { throw new System.NotImplementedException(); }
		public override bool Equals(object other) { throw new System.NotImplementedException(); }
		public static bool operator ==(Object x, Object y) { throw new System.NotImplementedException(); }
		public static bool operator !=(Object x, Object y) { throw new System.NotImplementedException(); }
		public HideFlags hideFlags { get; set; }
		public string name { get; set; }
		public static void Destroy(Object obj) { }
		public static void DestroyImmediate(Object obj) { }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { }
		public static void DontDestroyOnLoad(Object target) { }
		public static Object Instantiate(Object original) { throw new System.NotImplementedException(); }
		public static T Instantiate<T>(T original) where T : Object { throw new System.NotImplementedException(); }
	}
}
