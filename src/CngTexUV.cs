/*
 * Changes the texture or UV of one material slot of Target through the manager. It keeps the
 * material arrays returned so that OnDestroy can pass them to RemoveMat.
 */
using UnityEngine;

public class CngTexUV : MonoBehaviour {
	public MeshRenderer Target;

	Material[] ChgMat;
	public void ChangeTex(Texture2D tex,int mat_index) {
		ChgMat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(Target,tex,mat_index);
	}

	Material[] UVMat;
	public void ChangeUV(Vector2 uv,int mat_index) {
		UVMat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatUV(Target,uv,mat_index);
	}

	public void ChangeActive(int target_index) {
		// Any index above 0 shows the target, and 0 or less hides it.
		Target.gameObject.SetActive(target_index > 0);
	}

	void OnDestroy() {
		if ( ChgMat != null ) SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(ChgMat);
		if ( UVMat != null ) SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(UVMat);
	}
}
