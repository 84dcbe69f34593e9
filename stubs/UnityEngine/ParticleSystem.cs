// Stand-in for Unity's UnityEngine.ParticleSystem: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
		public ParticleSystem.EmissionModule emission { get; }
		public bool isPlaying { get; }
		public ParticleSystem.MainModule main { get; }
		public struct EmissionModule
		{
			public bool enabled { get; set; }
			public ParticleSystem.MinMaxCurve rateOverTime { get; set; }
		}
		public struct MainModule
		{
			public bool playOnAwake { get; set; }
			public float simulationSpeed { get; set; }
			public ParticleSystem.MinMaxGradient startColor { get; set; }
			public ParticleSystem.MinMaxCurve startLifetime { get; set; }
			public ParticleSystem.MinMaxCurve startSize { get; set; }
			public float startSizeMultiplier { get; set; }
			public ParticleSystem.MinMaxCurve startSpeed { get; set; }
		}
		public struct MinMaxCurve
		{
			public static implicit operator ParticleSystem.MinMaxCurve(float constant) { throw new System.NotImplementedException(); }
			public float constantMax { get; set; }
			public float constantMin { get; set; }
		}
		public struct MinMaxGradient
		{
			public static implicit operator ParticleSystem.MinMaxGradient(Color color) { throw new System.NotImplementedException(); }
		}
	}
}
