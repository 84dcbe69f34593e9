// Stand-in for Unity's UnityEngine.ParticleSystem: holds its settings and play state, draws nothing.
// The modules are structs that read and write their owner's data, as in Unity.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool mPlaying;
		bool mEmission = true;
		MinMaxCurve mRate = 10f;
		/// <summary>
		/// Nothing starts on awake, so isPlaying stays false until Play even with playOnAwake set;
		/// Unity plays such a system when it becomes active.
		/// </summary>
		bool mPlayOnAwake = true;
		float mSimSpeed = 1f;
		MinMaxGradient mStartColor = Color.white;
		MinMaxCurve mStartLifetime = 5f;
		MinMaxCurve mStartSize = 1f;
		MinMaxCurve mStartSpeed = 5f;

		public bool isPlaying { get { return mPlaying; } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public MainModule main { get { return new MainModule(this); } }

		/// <summary>
		/// Only this system's flag changes; Unity's Play and Stop also act on child systems by
		/// default.
		/// </summary>
		public void Play() { mPlaying = true; }
		public void Stop() { mPlaying = false; }

		public struct EmissionModule
		{
			readonly ParticleSystem m;
			internal EmissionModule(ParticleSystem owner) { m = owner; }
			public bool enabled
			{
				get { return m != null && m.mEmission; }
				set { if (m != null) m.mEmission = value; }
			}
			public MinMaxCurve rateOverTime
			{
				get { return m != null ? m.mRate : default(MinMaxCurve); }
				set { if (m != null) m.mRate = value; }
			}
		}

		public struct MainModule
		{
			readonly ParticleSystem m;
			internal MainModule(ParticleSystem owner) { m = owner; }
			public bool playOnAwake
			{
				get { return m != null && m.mPlayOnAwake; }
				set { if (m != null) m.mPlayOnAwake = value; }
			}
			public float simulationSpeed
			{
				get { return m != null ? m.mSimSpeed : 0f; }
				set { if (m != null) m.mSimSpeed = value; }
			}
			public MinMaxGradient startColor
			{
				get { return m != null ? m.mStartColor : default(MinMaxGradient); }
				set { if (m != null) m.mStartColor = value; }
			}
			public MinMaxCurve startLifetime
			{
				get { return m != null ? m.mStartLifetime : default(MinMaxCurve); }
				set { if (m != null) m.mStartLifetime = value; }
			}
			public MinMaxCurve startSize
			{
				get { return m != null ? m.mStartSize : default(MinMaxCurve); }
				set { if (m != null) m.mStartSize = value; }
			}
			// 定数の大きさそのもの (Unity: カーブの倍率、定数モードでは定数)
			public float startSizeMultiplier
			{
				get { return m != null ? m.mStartSize.constantMax : 0f; }
				set { if (m != null) m.mStartSize = value; }
			}
			public MinMaxCurve startSpeed
			{
				get { return m != null ? m.mStartSpeed : default(MinMaxCurve); }
				set { if (m != null) m.mStartSpeed = value; }
			}
		}

		public struct MinMaxCurve
		{
			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public MinMaxCurve(float constant) : this() { constantMin = constant; constantMax = constant; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public Color color { get; set; }
			public MinMaxGradient(Color color) : this() { this.color = color; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
