// Stand-in for Unity's UnityEngine.AudioSource: the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public void Pause() { }
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { }
		public void UnPause() { }
		public AudioClip clip { get; set; }
		public bool isPlaying { get; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public float time { get; set; }
		public float volume { get; set; }
	}
}
