// Stand-in for Unity's UnityEngine.RenderSettings: the scene's fog, ambient and reflection settings as static data (Unity's defaults).
using UnityEngine.Rendering;

namespace UnityEngine
{
	public sealed class RenderSettings : Object
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static float ambientIntensity { get; set; } = 1f;
		public static float reflectionIntensity { get; set; } = 1f;
		public static DefaultReflectionMode defaultReflectionMode { get; set; } = DefaultReflectionMode.Skybox;
		public static int defaultReflectionResolution { get; set; } = 128;
		public static Cubemap customReflection { get; set; }
		public static Material skybox { get; set; }
	}
}
