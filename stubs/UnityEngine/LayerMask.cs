// Stand-in for Unity's UnityEngine.LayerMask: the layer numbers: Unity's built-in ones, then the game's own from 8 up.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] sLayers =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"TrainMdl", "LongScene", "BlindScene", "EffectCam", "EffectCamLong", "TrackCol", "RGBLayer"
		};

		// 無い名前は -1
		public static int NameToLayer(string layerName) { return Array.IndexOf(sLayers, layerName ?? ""); }
	}
}
