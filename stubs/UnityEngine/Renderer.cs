// Stand-in for Unity's UnityEngine.Renderer: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; }
		public Material material { get; set; }
		public Material[] materials { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; }
		public Material sharedMaterial { get; set; }
		public Material[] sharedMaterials { get; set; }
	}
}
