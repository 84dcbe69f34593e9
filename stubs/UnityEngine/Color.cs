// Stand-in for Unity's UnityEngine.Color: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public Color(float r, float g, float b) : this() { }
		public Color(float r, float g, float b, float a) : this() { }
		public static implicit operator Vector4(Color c) { throw new System.NotImplementedException(); }
		public float a;
		public float b;
		public float g;
		public float r;
		public static Color operator *(Color a, float b) { throw new System.NotImplementedException(); }
		public static Color black { get; }
		public static Color blue { get; }
		public static Color clear { get; }
		public static Color cyan { get; }
		public static Color green { get; }
		public static Color magenta { get; }
		public static Color red { get; }
		public static Color white { get; }
		public static Color yellow { get; }
	}
}
