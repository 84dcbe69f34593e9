using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainTrack : MonoBehaviour
{
	public TrainTrack BackTrack;
	public float BackTrackLength;
	public Transform BodyPos;
	public AudioSource BodySound;
	public Transform CenterPos;
	public Transform CenterRot;
	public int ClashLv;
	public TrainTrack CopyChildTrack;
	public TrainTrack CopyParentTrack;
	public MeshCollider DriftBL;
	public MeshCollider DriftBR;
	public MeshCollider DriftFL;
	public MeshCollider DriftFR;
	public Transform FrontTrackPos;
	public TrainWheel FrontWheel;
	public bool IsDriftTrack;
	public bool IsLineChange;
	public Transform JointPos;
	public float MathTrackLength;
	public GameObject MdlTree;
	public TrainTrack MyDriftTrack;
	public Transform OneTrackRot;
	public Transform OutBone;
	public TrainBody ParentBody;
	public TrainTrack ParentTrack;
	public float TrackAddSpeed;
	public float TrackHight;
	public int TrackIndex;
	public Transform TrackJump;
	public Transform TrackJumpRot;
	public float TrackOffset;
	public LengthChecker mLengthChecker;
	public TrackMdlData mTrackMdlData;
	public void AddTrack(float update_speed, float speed, bool to_norm, float line_change_per) { }
	public void ChangeDir(int dir) { }
	public void ChangePosCenter(Vector3 pos) { }
	public void ChangeRailPos(RailPos pos) { }
	public void ChangeToFrom() { }
	public void ChangeToFrom(Transform from) { }
	public void ChangeToTarget() { }
	public void ChangeToTarget(Transform target) { }
	public void ChangeTrackMdlParent(Transform parent) { }
	public bool ChkFireFlg(ulong flg) { throw new System.NotImplementedException(); }
	public void CopyTrackLengthChecker(TrainTrack track) { }
	public void CreateBodyLengthChecker(float length, Transform target, Transform target_to) { }
	public void CreateTrackLengthChecker() { }
	public void DisCopyTrack() { }
	public void FireUpdate(float update_speed) { }
	public void FireUpdate_Audio(float update_speed) { }
	public float GetCurv(int index) { throw new System.NotImplementedException(); }
	public int GetRailLv() { throw new System.NotImplementedException(); }
	public float GetTrackLength() { throw new System.NotImplementedException(); }
	public void InitFireFlg() { }
	public void InitRailBank() { }
	public void InitRailPos(RailPos pos) { }
	public void Remove() { }
	public void ResetTrackMdlParent() { }
	public void SetActiveSound(bool flg) { }
	public void SetCopyTrack(TrainTrack track) { }
	public void SetDraw(bool flg) { }
	public void SetFireFlg(ulong flg, bool is_flg = true) { }
	public void SetJump(float h) { }
	public void SetRailW(float w) { }
	public void SetSound(AudioClip hurange_se, AudioClip breake_se) { }
	public void SetTrackDraw(int mode) { }
	public void TrackUpdate(float update_speed, bool is_top_track = true) { }
	public void UpdateLengthCheckerLength() { }
}
