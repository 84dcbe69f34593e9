using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainBodyData : MonoBehaviour
{
	public float BJOffset;
	public Holo BackHolo;
	public Holo BackL_Hose;
	public Holo BackR_Hose;
	public Holo BackRen;
	public ParticleSystem BodyFireParticle;
	public ParticleSystem BodyHitParticle;
	public Transform BodyOffset;
	public Collider[] ColList;
	public GameObject D37_Decal;
	public ParticleSystem D37_Smoke;
	public GameObject D39_Decal;
	public ParticleSystem D39_Smoke;
	public cInter DriverCamPer;
	public float FJOffset;
	public Light FireLight;
	public Vector3 FireRot;
	public Transform FireTree;
	public Holo FrontHolo;
	public Holo FrontL_Hose;
	public Holo FrontR_Hose;
	public Holo FrontRen;
	public cListInter InLightPow;
	public bool IsD39Fire;
	public Color[] LightEmission;
	public cListInter LightPow;
	public ChangeMeshTex[] MeshTexList;
	public Material[] OutLightMat;
	public float PantaOffset;
	public float RainRate;
	public TrailRenderer[] TailLight;
	public LocalTrail[] TailLightLocal;
	public GameObject[] TailLightTree;
	public float fBodyOffset;
	public TrainBody mBody;
	public AudioSource mBodyAudio;
	public BodyMat mBodyMat;
	public FlashObject[] mFlashObject;
	public List<EventChecker> mRainBound;
	public object mRainSplushChecker;
	public TrainOrg mTrainOrg;
	public void CreateRainSplush(int count, object checker) { }
	public void DriftFaild(float t) { }
	public void EndDrift() { }
	public void EndOneDrift() { }
	public int GetOneTrackDriftDir() { throw new System.NotImplementedException(); }
	public void PlayFireParticle() { }
	public void RateRainParticle(float rate, bool is_on) { }
	public void SetActiveLight(bool flg) { }
	public void SetDayLight() { }
	public void SetMenuMode(bool t) { }
	public void SetRainRate(float rate) { }
	public void SetShowFlontLight(bool flg) { }
	public void SetShowTailLight(bool flg) { }
	public void SetTailLightLocal(bool flg) { }
	public void SetTrainCol(bool is_active) { }
	public void SetWindowRain(float rain_pow) { }
	public void SetWiper(bool flg) { }
	public void ShowWnd(bool flg) { }
	public void Sleep(bool flg) { }
	public void StartDrift(int track, int dir, float t) { }
	public void StartRainSplush() { }
	public void StopFireParticle() { }
	public void StopRainParticle() { }
	public virtual void BlindAtk(bool flg) { }
	public virtual void ChangeCam() { }
	public virtual void ChangeColor(int body_color) { }
	public virtual void ChangeForTex(int no) { }
	public virtual void ClashOneWheel() { }
	public virtual IEnumerator DekiGNProc() { yield break; }
	public virtual void Deki_BackOpen(float t) { }
	public virtual void Deki_FrontOpen(float t) { }
	public virtual void Deki_GN_End(float t) { }
	public virtual void Deki_GN_Move(float t) { }
	public virtual void Deki_GN_Start(float t) { }
	public virtual void Deki_TamiyaStart(float t) { }
	public virtual void EngineStart() { }
	public virtual void EngineStop() { }
	public virtual void FrontDoor(bool flg, float t, cInter.eInter inter) { }
	public virtual float GetWheelBank() { throw new System.NotImplementedException(); }
	public virtual void InitOneTrackDriftDir(float t = 0) { }
	public virtual void InitTrainBodyData(TrainOrg p) { }
	public virtual bool IsDoorEnd() { throw new System.NotImplementedException(); }
	public virtual bool IsDoorOpen() { throw new System.NotImplementedException(); }
	public virtual bool IsFirstGN() { throw new System.NotImplementedException(); }
	public virtual bool IsFirstTransam() { throw new System.NotImplementedException(); }
	public virtual bool IsGNDriveNow() { throw new System.NotImplementedException(); }
	public virtual bool IsGNOK() { throw new System.NotImplementedException(); }
	public virtual bool IsTransamOK() { throw new System.NotImplementedException(); }
	public virtual bool IsUseGN() { throw new System.NotImplementedException(); }
	public virtual bool IsUseTransam() { throw new System.NotImplementedException(); }
	public virtual bool IsUseTransamNow() { throw new System.NotImplementedException(); }
	public virtual void KaisoToDuel() { }
	public virtual void LateUpdateProc(float t) { }
	public virtual void LateUpdateProc_Sync(float t) { }
	public virtual void MenuSelect() { }
	public virtual void MenuSelectEnd() { }
	public virtual void PlayHone(AudioClip sound) { }
	public virtual void PlaySE(int index, int play_mode) { }
	public virtual void Remove() { }
	public virtual void SetInLight(float p, float t) { }
	public virtual void SetLight(float p, float t) { }
	public virtual void StartHurikoAnime() { }
	public virtual void StartOneDrift(int dir) { }
	public virtual void StartOneTrackDrift(int dir, float t) { }
	public virtual void StartRevDrift(int dir, float t) { }
	public virtual void TarbinStart() { }
	public virtual void TarbineSmoke() { }
	public virtual void TrackBom(int mode) { }
	public virtual void TrainOrgCreateComp() { }
	public virtual void UpdateHuriko(float t) { }
	public virtual void UpdateJump() { }
	public virtual void UpdateProc(float t) { }
	public virtual void UpdateUpDown() { }
	public virtual void UseGN() { }
	public virtual void UseTransam() { }
	public virtual void UseTransam(float t) { }
	public virtual void Win() { }
}
