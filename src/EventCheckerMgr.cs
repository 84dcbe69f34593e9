/*
 * Holds the player train, the CPU train and all EventCheckers. Each pass forwards t to the active
 * checkers in one of three modes: events, CPU behaviour or weather. A checker that deactivates
 * itself drops out of later passes until something activates it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventCheckerMgr : MonoBehaviour {
	public	List<EventChecker>		mEventCheckerList = new List<EventChecker>();

	public	TrainOrg				PlayerTrain;
	public	TrainOrg				CPUTrain;

	public	Vector3					player_pos;
	public	Vector3					old_player_pos;

	/// <summary>
	/// Event用
	/// </summary>
	/// <param name="t"></param>
	public	void EventChkUpdate(float t) {
		if ( PlayerTrain == null ) {
			return;
		}
		// player_pos and old_player_pos are updated only in the event pass, so they hold the last
		// two train-front positions sampled there.
		old_player_pos = player_pos;
		player_pos = PlayerTrain.GetTop();

		for ( int a=0;a<mEventCheckerList.Count;a++ ) {
			if ( mEventCheckerList[a].gameObject.activeInHierarchy ) {
				mEventCheckerList[a].Chk(t);
			}
		}
	}

	/// <summary>
	/// CPU用
	/// </summary>
	/// <param name="t"></param>
	public	void CPUChkUpdate(float t) {
		// The CPU pass needs both trains; the other two passes need only the player.
		if ( PlayerTrain == null || CPUTrain == null ) {
			return;
		}

		for ( int a=0;a<mEventCheckerList.Count;a++ ) {
			if ( mEventCheckerList[a].gameObject.activeInHierarchy ) {
				mEventCheckerList[a].CPUChk(t);
			}
		}
	}

	/// <summary>
	/// 天気チェック用
	/// </summary>
	/// <param name="t"></param>
	public void RainChkUpdate(float t) {
		if ( PlayerTrain == null ) {
			return;
		}

		for ( int a=0;a<mEventCheckerList.Count;a++ ) {
			if ( mEventCheckerList[a].gameObject.activeInHierarchy ) {
				mEventCheckerList[a].RainChk(t);
			}
		}
	}
}
