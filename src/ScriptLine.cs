using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScriptLine : MonoBehaviour
{
	public int BtnGotoNo;
	public AudioPlayer ChkAudioPlayer;
	public ScriptLine EndWaitScript;
	public bool IsEnd;
	public bool IsSkip;
	public bool IsStart;
	public int KomaOffsetDepth;
	public bool PlaySEFlg;
	public int Play_FVT;
	public int PutScliptNo;
	public int ScPoint;
	public bool WaitSkipFlg;
	public float WaitTime;
	public float mTimeLine;
	public ComicScript sc;
	public void AddPoint(int p) { }
	public bool ChkKomaAnime(int no) { throw new System.NotImplementedException(); }
	public void End() { }
	public void HideAllComic() { }
	public void SetComic(int a, int b) { }
	public void SetComicAlpha(int no, float from, float to, float t, cInter.eInter type) { }
	public void SetComicKakapo(int no, bool flg) { }
	public void SetComicParticle(int no, bool flg) { }
	public void SetComicPos(int no, float x, float y, float t, cInter.eInter type) { }
	public void SetComicScale(int no, float x, float y, float t, cInter.eInter type) { }
	public void SetComicShake(int no, bool flg) { }
	public void SetEyePos(Vector3 pos, float t, cInter.eInter type) { }
	public void SetLight(int no, bool flg) { }
	public void SetLightOver(int no, bool flg) { }
	public void SetNoTimeScale(int no, bool flg) { }
	public void SetSceneTx(int no, float a, float b) { }
	public void SetZoom(float zoom, float t, cInter.eInter type) { }
	public void StartScript() { }
	public void UpdateScript(float t) { }
}
