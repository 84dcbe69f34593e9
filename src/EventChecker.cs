/*
 * Trigger volumes along a track test whether the front of the player or CPU train lies inside
 * mBox. Chk starts scripted events, CPUChk passes cpu_data to the CPU train, and RainChk switches
 * weather, ambience and night-scene settings. Checkers are chained through Next: when one fires,
 * it arms Next through ChkStart. Chk and CPUChk also deactivate their own object, so
 * EventCheckerMgr, which polls only active checkers, stops calling it. BaseChk, ChkStart, mBox and
 * GetDistance are inherited from HitChecker.
 */
using UnityEngine;

public class EventChecker : HitChecker {
	public	EventCheckerMgr				mEventCheckerMgr;
	public	event_data					EventData;
	public	EventChecker				Next;
	public	ScriptLine					mScriptLine;
	public	int							Index;
	public	cpu_data					CpuData;

	public	Vector3				pos;

	/// <summary>
	/// 汎用チェック
	/// </summary>
	/// <param name="t"></param>
	public	void Chk(float t) {
		// A false result from BaseChk(t) skips this call entirely.
		if ( BaseChk(t) == false ) {
			return;
		}

		// event_type 0 reacts to the player only, 1 to the CPU only, and 2 or 3 to both. The
		// player is tested first, so if both trains are inside on the same call, the player's
		// event starts.
		if ( EventData.event_type == 0 || EventData.event_type == 2 || EventData.event_type == 3 ) {
			pos = mEventCheckerMgr.PlayerTrain.GetTop();
			if ( mBox.bounds.Contains(pos) ) {
				StartEvent(mEventCheckerMgr.PlayerTrain);
				return;
			}
			GetDistance(pos);
		}

		if ( mEventCheckerMgr.CPUTrain != null ) {
			if ( EventData.event_type == 1 || EventData.event_type == 2 || EventData.event_type == 3 ) {
				pos = mEventCheckerMgr.CPUTrain.GetTop();
				if ( mBox.bounds.Contains(pos) ) {
					StartEvent(mEventCheckerMgr.CPUTrain);
					return;
				}
				GetDistance(pos);
			}
		}
	}

	/// <summary>
	/// CPU用
	/// </summary>
	/// <param name="t"></param>
	public	void CPUChk(float t) {
		if ( BaseChk(t) == false ) {
			return;
		}
		
		if ( mEventCheckerMgr.CPUTrain != null ) {
			pos = mEventCheckerMgr.CPUTrain.GetTop();
			if ( mBox.bounds.Contains(pos) ) {
				SetCPUData();
				return;
			}
			GetDistance(pos);
		}
	}

	/// <summary>
	/// Each train is tracked on its own, so a weather checker fires once per train. It stays active
	/// until both flags are set, after which the check at the top returns at once.
	/// </summary>
	private	bool				player_chk = false;
	private	bool				cpu_chk = false;

	public void RainChk(float t) {
		if ( player_chk == true && cpu_chk == true ) {
			return;
		}

		if ( BaseChk(t) == false ) {
			return;
		}

		if ( player_chk == false ) {
			pos = mEventCheckerMgr.PlayerTrain.GetTop();
			if ( mBox.bounds.Contains(pos) ) {
				player_chk = true;
				// Types 0 to 3 switch rain off or on for the scene, sound and train window, and 2
				// and 3 also switch the wipers. Types 10 and 11 change the ambience box, and 100
				// to 102 pass EventData to mYakei.
				if ( EventData.event_type == 1 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StartRain();
					mEventCheckerMgr.PlayerTrain.mTrainSound.RainSE(1,0.3f);
					mEventCheckerMgr.PlayerTrain.SetWindowRain(1);
				} else if ( EventData.event_type == 2 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StartRain();
					mEventCheckerMgr.PlayerTrain.mTrainSound.RainSE(1,0.3f);
					mEventCheckerMgr.PlayerTrain.SetWindowRain(1);
					mEventCheckerMgr.PlayerTrain.SetWiper(true);
				} else if ( EventData.event_type == 0 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StopRain();
					mEventCheckerMgr.PlayerTrain.mTrainSound.RainSE(0,0.3f);
					mEventCheckerMgr.PlayerTrain.SetWindowRain(0);
				} else if ( EventData.event_type == 3 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.StopRain();
					mEventCheckerMgr.PlayerTrain.mTrainSound.RainSE(0,0.3f);
					mEventCheckerMgr.PlayerTrain.SetWindowRain(0);
					mEventCheckerMgr.PlayerTrain.SetWiper(false);
				} else if ( EventData.event_type == 10 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.ChangeAMBBkBox(1,1);
				} else if ( EventData.event_type == 11 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.ChangeAMBBkBox(0,1);
				} else if ( EventData.event_type == 100 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mYakei.SetCityPos(EventData);
				} else if ( EventData.event_type == 101 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mYakei.SetCityScale(EventData);
				} else if ( EventData.event_type == 102 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.mYakei.SetMountPos(EventData);
				}
				// The train is told which checker fired, and the next checker is armed while this
				// one stays active.
				mEventCheckerMgr.PlayerTrain.SetRainEvent(this);
				StartRainChk();
			}
			GetDistance(pos);
		}

		if ( cpu_chk == false ) {
			if ( mEventCheckerMgr.CPUTrain != null ) {
				pos = mEventCheckerMgr.CPUTrain.GetTop();
				if ( mBox.bounds.Contains(pos) ) {
					cpu_chk = true;
					if ( EventData.event_type == 1 ) {
						mEventCheckerMgr.CPUTrain.SetWindowRain(1);
					} else if ( EventData.event_type == 2 ) {
						mEventCheckerMgr.CPUTrain.SetWindowRain(1);
						mEventCheckerMgr.CPUTrain.SetWiper(true);
					} else if ( EventData.event_type == 0 ) { 
						mEventCheckerMgr.CPUTrain.SetWindowRain(0);
					} else if ( EventData.event_type == 3 ) {
						mEventCheckerMgr.CPUTrain.SetWindowRain(0);
						mEventCheckerMgr.CPUTrain.SetWiper(false);
					} 
					mEventCheckerMgr.CPUTrain.SetRainEvent(this);
					StartRainChk();
				}
				GetDistance(pos);
			} else {
				// With no CPU train, the CPU side counts as done, so the object can drop out once
				// the player has passed.
				cpu_chk = true;
			}
		}
	}

	/// <summary>
	/// EventScript開始
	/// </summary>
	private	void StartEvent(TrainOrg p) {
		// Goal
		if ( EventData.event_type == 3 ) {
			// Goal: WinTrain is written only while it is negative, so only the first train to
			// reach a type 3 checker is recorded.
			if ( SingletonMonoBehaviour<cGameMgr>.Instance.WinTrain < 0 ) {
				SingletonMonoBehaviour<cGameMgr>.Instance.WinTrain = p.TrainNo;
			}
			if ( SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null ) {
				SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.Goal(this);
			}
			// When flag 8 is set, the goal script is skipped but the chain still moves on.
			if ( SingletonMonoBehaviour<cGameMgr>.Instance.FlgChk(8u) ) {
				SetNext();
				return;
			}
		}
		if ( mScriptLine == null ) {
			Debug.LogError("Script Null!!");
		} else {
			mScriptLine.StartScript();
		}
		// The chain moves on even when mScriptLine is null and only the error was logged.
		SetNext();
	}

	private	void SetNext() {
		if ( Next != null ) {
			Next.ChkStart();
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// CPUデータ設定
	/// </summary>
	private	void SetCPUData() {
		mEventCheckerMgr.CPUTrain.mBtlTrain.SetCPUMode(CpuData);
		// Next is started only if it is not already active, whereas SetNext calls ChkStart in
		// every case.
		if ( Next != null && Next.gameObject.activeInHierarchy == false ) {
			Next.ChkStart();
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 天気チェック開始
	/// </summary>
	private	void StartRainChk() {
		if ( Next != null && Next.gameObject.activeInHierarchy == false ) {
			Next.ChkStart();
		}
	}
}
