// Stand-in for Unity's UnityEngine.AudioSource: plays nothing, but its time runs while it plays.
// The clock is Time.realtimeSinceStartup (frame time, not scaled by timeScale, as audio in Unity).
// A looping source wraps at the clip length; a non-looping one stops there and rewinds to 0.
// Play keeps the current time (so "time = t; Play()" starts at t); Stop rewinds to 0.
// One-shots count for isPlaying until their clip length has passed.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		AudioClip mClip;
		float mTime;
		bool mPlaying;
		bool mPaused;
		float mStamp;
		float mOneShotEnd = -1f;

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public AudioClip clip
		{
			get { return mClip; }
			set { Sync(); mClip = value; }
		}

		public float time
		{
			get { Sync(); return mTime; }
			set { Sync(); mTime = value < 0f ? 0f : value; }
		}

		public bool isPlaying
		{
			get { Sync(); return (mPlaying && !mPaused) || mOneShotEnd > Time.realtimeSinceStartup; }
		}

		public void Play()
		{
			Sync();
			if (mClip == null) return;
			mPlaying = true;
			mPaused = false;
		}

		public void Stop()
		{
			Sync();
			mPlaying = false;
			mPaused = false;
			mTime = 0f;
			mOneShotEnd = -1f;
		}

		public void Pause() { Sync(); if (mPlaying) mPaused = true; }
		public void UnPause() { Sync(); mPaused = false; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			mOneShotEnd = Mathf.Max(mOneShotEnd, Time.realtimeSinceStartup + clip.length);
		}

		// 有効化で playOnAwake なら鳴り直し、無効化で止まる (Unity と同じ)
		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { Stop(); }

		// 前回から進んだ時間を再生位置に足す
		void Sync()
		{
			float now = Time.realtimeSinceStartup;
			if (mPlaying && !mPaused)
			{
				mTime += now - mStamp;
				float len = mClip != null ? mClip.length : 0f;
				if (len > 0f && mTime >= len)
				{
					if (loop) mTime %= len;
					else { mPlaying = false; mTime = 0f; }
				}
			}
			mStamp = now;
		}
	}
}
