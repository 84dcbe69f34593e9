/*
 * Holds one track model's parts and the per-frame controls for them. Create spawns up to four
 * TrackFire sparks at FireTree points and gathers the slip-scroll materials. The wheel setters
 * turn left and right wheel transforms by opposite angles, AddUV_X scrolls the track texture, and
 * Remove tears down what Create made. Create must precede AddUV_X and Remove, since UVMat and
 * FireMesh are filled there.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackMdlData : MonoBehaviour {
	public Transform RotT;

	public List<TrackFirePrefab> FireList = new List<TrackFirePrefab>();

	public List<GNMesh> GNMeshList = new List<GNMesh>();

	public GameObject[] TrackBaseList;

	public Transform[] FireTree;

	//スリップ用のもの
	public MeshRenderer[] UVMesh;
	public int[] UVMatIndex;
	public float[] UVAddPer;
	public Material[] UVMat;
	public Transform[] LWheel;
	public Transform[] RWheel;
	public Transform[] LWheelCenter;
	public Transform[] RWheelCenter;

	//GN
	[Button("GetGN", "[GN]取得")]
	public int get_gn;

	/// <summary>
	/// Only true flips RotT 180 degrees around Y; false leaves the current rotation as it is.
	/// </summary>
	public void SetRot(bool is_rot){
		if(is_rot){
			if(RotT!=null){
				RotT.localRotation = Quaternion.Euler(0,180,0);
			}
		}
	}

	/// <summary>
	/// Collects GNMesh components from all children, inactive ones included, fills any missing Fil
	/// from the same object's MeshFilter, then deactivates each one.
	/// </summary>
	public void GetGN(){
		GNMeshList.Clear();
		GNMeshList.AddRange(transform.GetComponentsInChildren<GNMesh>(true));
		if(GNMeshList!=null){
			for (int i = 0; i < GNMeshList.Count; i++) {
				if(GNMeshList[i].Fil==null){
					GNMeshList[i].Fil = GNMeshList[i].gameObject.GetComponent<MeshFilter>();
				}
				GNMeshList[i].gameObject.SetActive(false);
			}
		}
	}

	public void SetTrackRot(cInter rot){
		if(RotT!=null){
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(RotT,rot);
		}
	}

	/// <summary>
	/// Left wheels get p and right wheels -p about local Z; nothing happens unless both arrays hold
	/// at least one entry.
	/// </summary>
	public void SetWheelAngle(float p){
		if(LWheel==null||RWheel==null){
			return;
		}
		if(LWheel.Length==0||RWheel.Length==0){
			return;
		}
		for (int i = 0; i < LWheel.Length; i++) {
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(LWheel[i],0,0,p);
		}
		for (int i = 0; i < RWheel.Length; i++) {
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(RWheel[i],0,0,-p);
		}
	}

	public void SetWheelCenterAngle(float p){
		if(LWheelCenter==null||RWheelCenter==null){
			return;
		}
		if(LWheelCenter.Length==0||RWheelCenter.Length==0){
			return;
		}
		for (int i = 0; i < LWheelCenter.Length; i++) {
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(LWheelCenter[i],0,0,p);
		}
		for (int i = 0; i < RWheelCenter.Length; i++) {
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(RWheelCenter[i],0,0,-p);
		}
	}

	/// <summary>
	/// FireTree slots 0 and 1 take TrackFire_L copies and slots 2 and 3 take TrackFire_R copies.
	/// Slots 1 and 3 may be null, in which case that spark is skipped, but FireList still gets an
	/// entry so the four indexes line up with FireMesh.
	/// </summary>
	public void Create(){

		if(FireTree==null||FireTree.Length==0){
			Debug.LogError("NoFireTree!!");
			return;
		}

		// With no left prefab, a menu scene returns quietly while any other scene logs an error.
		if(SingletonMonoBehaviour<cGameMgr>.Instance.TrackFire_L==null){
			if(SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr!=null){
				return;
			}
			Debug.LogError("No TrackFirePrefab!!");
			return;
		}
		TrackFirePrefab f1 = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<TrackFirePrefab>(SingletonMonoBehaviour<cGameMgr>.Instance.TrackFire_L);
		SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(FireTree[0],f1.transform);
		f1.gameObject.SetActive(true);

		TrackFirePrefab f2 = null;
		if(FireTree[1]!=null){
			f2 = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<TrackFirePrefab>(SingletonMonoBehaviour<cGameMgr>.Instance.TrackFire_L);
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(FireTree[1],f2.transform);
			f2.gameObject.SetActive(true);
		}

		TrackFirePrefab f3 = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<TrackFirePrefab>(SingletonMonoBehaviour<cGameMgr>.Instance.TrackFire_R);
		SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(FireTree[2],f3.transform);
		f3.gameObject.SetActive(true);

		TrackFirePrefab f4 = null;
		if(FireTree[3]!=null){
			f4 = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<TrackFirePrefab>(SingletonMonoBehaviour<cGameMgr>.Instance.TrackFire_R);
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(FireTree[3],f4.transform);
			f4.gameObject.SetActive(true);
		}

		FireList.Add(f1);
		FireList.Add(f2);
		FireList.Add(f3);
		FireList.Add(f4);

		FireMesh = new TrackFire[4];
		FireMesh[0] = f1.mTrackFire;
		if(f2!=null){
			FireMesh[1] = f2.mTrackFire;
		}
		FireMesh[2] = f3.mTrackFire;
		if(f4!=null){
			FireMesh[3] = f4.mTrackFire;
		}

		for (int i = 0; i < FireMesh.Length; i++) {
			if(FireMesh[i]!=null){
				FireMesh[i].Init();
			}
		}

		// UVMat is only built when the three slip arrays share one non-zero length; UVMatIndex[i]
		// picks which material of UVMesh[i] scrolls.
		if(UVMesh!=null&&UVMatIndex!=null&&UVAddPer!=null){
			if(UVMesh.Length>0&&UVMesh.Length==UVMatIndex.Length&&UVMesh.Length==UVAddPer.Length){
				UVMat = new Material[UVMesh.Length];
				for(int i=0;i<UVMesh.Length;++i){
					UVMat[i] = UVMesh[i].materials[UVMatIndex[i]];
				}
			}
		}
	}

	public TrackFire[] FireMesh;

	/// <summary>
	/// Sparks release their materials before their objects are destroyed, and then the slip
	/// materials are passed to cGameMgr.RemoveMat.
	/// </summary>
	public void Remove(){
		for (int i = 0; i < FireMesh.Length; i++) {
			if(FireMesh[i]!=null){
				FireMesh[i].Remove();
				FireMesh[i] = null;
			}
		}
		FireMesh = null;
		for (int i = 0; i < FireList.Count; i++) {
			if(FireList[i]!=null){
				DestroyImmediate(FireList[i].gameObject);
				FireList[i] = null;
			}
		}
		FireList.Clear();

		//ゲーム終了時エラーが出る
		if(SingletonMonoBehaviour<cGameMgr>.Instance!=null){
			SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(UVMat);
		}
	}

	Vector2 v;
	/// <summary>
	/// Shifts each slip material's main texture offset by x times its UVAddPer and copies the
	/// result to the bump and emission maps so all three stay aligned; for example, offset 0.2, x
	/// 0.1 and UVAddPer 0.5 give 0.25.
	/// </summary>
	public void AddUV_X(float x){
		if(UVMat==null||UVMat.Length==0){
			return;
		}
		for (int i = 0; i < UVMat.Length; i++) {
			v = UVMat[i].GetTextureOffset(Define.Shader_MainTex);
			v.x += x*UVAddPer[i];
			UVMat[i].SetTextureOffset(Define.Shader_MainTex,v);
			UVMat[i].SetTextureOffset(Define.Shader_BumpMap,v);
			UVMat[i].SetTextureOffset(Define.Shader_EmissionMap,v);
		}
	}

	/// <summary>
	/// Activates only the entry at index and deactivates the rest; an index outside the array hides
	/// them all.
	/// </summary>
	public void SetTrackDraw(int index){
		if(TrackBaseList!=null){
			for (int i = 0; i < TrackBaseList.Length; i++) {
				if(i==index){
					TrackBaseList[i].gameObject.SetActive(true);
				}
				else{
					TrackBaseList[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public UnityEngine.ParticleSystem[] RainParticle;

}
