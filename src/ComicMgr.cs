using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicMgr : MonoBehaviour
{
	public GameObject ComicKomaTree;
	public List<ScriptLine> ComicList;
	public List<FVTData> FVTList;
	public Vector3 Kakapo_Pos;
	public Material LightMat;
	public Material LightOverMat;
	public ParticleSystem LightParticle;
	public List<event_data> LoadComicList;
	public Shader NoAlphaShader;
	public List<event_data> RainList;
	public UIPanel mPanel;
	public ScriptEngine mScriptEngine;
	public void AddCPUData(cpu_data p) { }
	public void AddDosanData(event_data p) { }
	public void AddLoadComicData(event_data p) { }
	public void AddRainData(event_data p) { }
	public void AddStationData(StationData p) { }
	public IEnumerator Create() { yield break; }
	public void CreateComicLightParticle() { }
	public void HideBG() { }
	public void InitCPUData() { }
	public void InitDosanData() { }
	public void InitLoadComicData() { }
	public void InitRainData() { }
	public void InitStationData() { }
	public bool IsSEPlay(int script_no, int index, out AudioPlayer player) { throw new System.NotImplementedException(); }
	public void LoadStart_FromEditer() { }
	public void PlaySE(int script_no, int index, AudioClip clip) { }
	public void Remove() { }
	public ScriptLine SearchScriptLine(int no) { throw new System.NotImplementedException(); }
	public void SetKakapo_Angle(float angle, cInter.eInter type, float t) { }
	public void SetKakapo_Len(float len, cInter.eInter type, float t) { }
	public void SetVol(float vol) { }
	public void StopAllSE() { }
	public void StopSE(int script_no, int index) { }
	public void UpdateCam(Camera cam) { }
	public void UpdateScript(float t) { }
	public void UpdateScriptCam(float t) { }
	public IEnumerator _LoadComicData() { yield break; }
	public IEnumerator _LoadStart() { yield break; }
}
