using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScriptCam : MonoBehaviour
{
	public ScriptCam._eCamType CamType;
	public OPCamLight mOPCamLight;
	public void CamUpdate(float t) { }
	public void ChangeCam(int a, int b) { }
	public void ChangeCamBody(int a, int b) { }
	public void ChangeLength(int no, cInter.eInter type, int len, float t) { }
	public void DriftEnd(TrainOrg org) { }
	public void DriftStart(TrainOrg org) { }
	public void EndScriptCam() { }
	public void SetCam(int a, int b) { }
	public void SetCam(int a, int b, float c, float d, Vector3 pos, Vector3 target, float e, float f) { }
	public void SetCamPer(cInter.eInter type, float per, float t) { }
	public void SetCamTargetPer(cInter.eInter type, float per, float t) { }
	public void SetKoteiBlend(float blend, float t, cInter.eInter type) { }
	public void SetKoteiCam() { }
	public void SetKoteiCamPos(cInter.eInter type, Vector3 pos, float t, Transform parent) { }
	public void SetKoteiCamTargetPos(cInter.eInter type, Vector3 pos, float t, Transform parent) { }
	public void SetOffset(int no, cInter.eInter type, Vector3 offset, float t) { }
	public void SetTargetOffset(int no, cInter.eInter type, Vector3 offset, float t) { }
	public void SetTargetTrack(int a, int b, int c) { }
	public void UpdateCam(Camera cam) { }
	public enum _eCamType
	{
		eCam_2Train
	}
}
