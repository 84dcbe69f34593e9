/*
 * Plays one background clip through Loop_Player. Its volume is a fade level multiplied by the
 * manager's master BGM volume. Play sets the clip and an optional SoundTable, and PlayTblChk
 * enforces the table's loop points every frame. Stop fades out and releases the clip once the fade
 * ends. Pause and Resume keep the position in stop_time. After Play and Resume, a coroutine polls
 * every 0.02 s and calls Play again until the source reports playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMPlayer : MonoBehaviour {
	public AudioSource Loop_Player;
	SoundTable PlayTable = null;
	public bool toStop = false;
	public bool IsPause = false;
	float stop_time;
	public int BGMNo =-1;
	/// <summary>
	/// This is the fade level. Update advances it only while it is still moving.
	/// </summary>
	cInter mVol = new cInter();
	void Awake() {
		Vol(1.0f,0.0f);
	}

	void Update() {

		if ( !mVol.IsStop() ) {
			mVol.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.DeltaTime);
			UpdateVol();

			// Only a fade begun by Stop releases the clip, because Play, Resume and ResumeChk all
			// clear toStop.
			if ( mVol.IsStop() ) {
				if ( toStop ) {
					ClearBGM();
				}
			}
		}

		PlayTblChk();
	}

	void PlayTblChk() {
		if ( PlayTable != null ) {
			// Playback jumps back by EndTime - LoopTime. For example, with LoopTime 10 and EndTime
			// 70, a time of 70.02 becomes 10.02.
			if ( Loop_Player.time > PlayTable.EndTime ) {
				Loop_Player.time -= (PlayTable.EndTime - PlayTable.LoopTime);
			}
		}
	}

	public void ClearBGM() {
		try {
			if ( Loop_Player.clip == null ) return;

			stop_time = Loop_Player.time;
			Loop_Player.Stop();
			Loop_Player.clip = null;
			BGMNo = -1;
			IsPause = false;
		}
		catch (System.Exception ex) {
			Debug.LogError("ClearBGM "+ex);
		}
	}

	public void Play(AudioClip main,SoundTable playtable,bool is_ioop = true,float vol = 100f,float t = -1f) {
		if ( main == null ) {
			Debug.LogError("Main Null!!");
			return;
		}

		PlayTable = playtable;

		Loop_Player.clip = main;
		Loop_Player.loop = is_ioop;

		if ( PlayTable != null ) {
			Loop_Player.time = PlayTable.StartTime;
			// An EndTime of zero or less means the loop ends at the clip's end, and the table
			// object is overwritten with the clip length.
			if ( PlayTable.EndTime <= 0.0f ) PlayTable.EndTime = main.length;
		}
		else {
			Loop_Player.time = 0.0f;
		}
		// A positive t overrides the table's start time.
		if ( t > 0.0f ) Loop_Player.time = t;
		
		// vol is a percentage, so 100 gives a fade level of 1.0.
		mVol.Set(vol / 100.0f);
		UpdateVol();

		Loop_Player.Play();
		toStop = false;
		IsPause = false;

		// Coroutines cannot start on an inactive object, so the retry check is skipped then.
		if ( gameObject.activeInHierarchy ) {
			StartCoroutine(PlayChk());
		}
	}
	public bool IsPlay() {
		return Loop_Player.isPlaying;
	}

	public void Stop(float fade_time) {
		if ( !Loop_Player.isPlaying ) return;
		// A fade-out already running is not restarted.
		if ( toStop ) return;

		toStop = true;
		mVol.Set(cInter.eInter.eFlat,0.0f,fade_time);
		UpdateVol();

		// With no fade time the clip is released at once, instead of waiting for Update to see the
		// fade finish.
		if ( fade_time <= 0.0f ) ClearBGM();
	}

	public bool IsTimeMin(float t) {
		return Loop_Player.time < t;
	}

	public void SetTime(float t) {
		Loop_Player.time = t;
		PlayTblChk();
	}

	public float GetTime() {
		return Loop_Player.time;
	}

	IEnumerator PlayChk() {
		yield return new WaitForSeconds(0.02f);
		while(true) {
			if ( Loop_Player.isPlaying ) break;

			//! 止まってんなら
			Debug.LogError("No Playng!!");
			Loop_Player.Play();
			yield return new WaitForSeconds(0.02f);
		}
	}

	/// <summary>
	/// If the source still isn't playing, this reloads the first stage BGM entry when the clip is
	/// gone. It gives up through ClearBGM if none exists. Otherwise it restarts from stop_time and
	/// fades up, repeating every 0.02 s.
	/// </summary>
	IEnumerator ResumeChk() {
		yield return new WaitForSeconds(0.02f);
		while(true) {
			if ( Loop_Player.isPlaying ) break;

			//! クリップ情報がないのか？
			if ( Loop_Player.clip == null ) {
				if ( SingletonMonoBehaviour<cGameMgr>.Instance.mStageBGM != null ) {
					if ( SingletonMonoBehaviour<cGameMgr>.Instance.mStageBGM.Count > 0 ) {
						if ( SingletonMonoBehaviour<cGameMgr>.Instance.mStageBGM[0] != null ) {
							Loop_Player.clip = SingletonMonoBehaviour<cGameMgr>.Instance.mStageBGM[0].loop;
							PlayTable = SingletonMonoBehaviour<cGameMgr>.Instance.mStageBGM[0].sound_table;
						}
					}
				}
			}

			if ( Loop_Player.clip == null ) {
				Debug.LogError("No Audio!!");
				ClearBGM();
				break;
			}

			Debug.LogError("No Resume!!");
			Loop_Player.UnPause();
			Loop_Player.time = stop_time;
			Loop_Player.Play();
			// Resuming fades from the current level up to full volume over 1 second.
			Vol(1f,1f);
			toStop = false;

			yield return new WaitForSeconds(0.02f);
		}
	}

	public void Vol(float to,float t) {
		if ( t <= 0.0f ) {
			mVol.Set(to);
		}
		else {
			mVol.Set(cInter.eInter.eFlat,to,t);
		}
		UpdateVol();
	}

	public void Pause() {
		if ( Loop_Player.clip == null ) return;

		stop_time = Loop_Player.time;
		Loop_Player.Pause();
		toStop = false;
		IsPause = true;
		
	}

	public void Resume() {
		// IsPause is cleared before the clip check, so Resume with no clip still ends the paused
		// state.
		IsPause = false;

		if ( Loop_Player.clip == null ) return;

		Loop_Player.UnPause();
		Loop_Player.time = stop_time;
		Loop_Player.Play();
		Vol(1f,1f);
		toStop = false;
		StartCoroutine(ResumeChk());
	}
	
	/// <summary>
	/// This bypasses the fade level, and a later UpdateVol call overwrites it.
	/// </summary>
	public void OverRideVol(float vol,bool is_master_bgm = true) {
		if ( is_master_bgm ) {
			Loop_Player.volume = vol * SingletonMonoBehaviour<cGameMgr>.Instance.MasterBGMVol.Get();
		}
		else {
			Loop_Player.volume = vol;
		}
	}

	public void UpdateVol() {
		Loop_Player.volume = mVol.Get() * SingletonMonoBehaviour<cGameMgr>.Instance.MasterBGMVol.Get();
	}

}

/// <summary>
/// Times are in seconds on the clip. Playback starts at StartTime and, once past EndTime, jumps
/// back to LoopTime.
/// </summary>
public class SoundTable {
	public string Title;
	public float StartTime;
	public float LoopTime;
	public float EndTime;
}
