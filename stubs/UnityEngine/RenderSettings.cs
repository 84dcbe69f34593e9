// Stand-in for Unity's UnityEngine.RenderSettings: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public sealed class RenderSettings : Object
	{
		public static float ambientIntensity { get; set; }
		public static Cubemap customReflection { get; set; }
		public static DefaultReflectionMode defaultReflectionMode { get; set; }
		public static int defaultReflectionResolution { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static FogMode fogMode { get; set; }
		public static float reflectionIntensity { get; set; }
		public static Material skybox { get; set; }
	}
}
