/*
 * Scrolls the V texture offset of every material in FireUV by the negated value of a one-shot
 * cInter. Init sets that cInter with 0, 1, 1, and each frame advances it by MgrUpdate times rate.
 * Once it stops, the object is destroyed if IsDestory is set, otherwise deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wheel_Fire : MonoBehaviour {

	public float rate = 1;
	public MeshRenderer[] mMesh;
	public Material[] FireUV;
	cInter m_Fire_UV = new cInter();
	Vector2 UV_Offset;

	public bool IsDestory = false;

	[Button("GetMaterial","マテリアル取得")]
	public int get_mat;
	void GetMaterial()
	{
		FireUV.Initialize ();
		List<Material> list = new List<Material>();
		for (int i = 0; i < mMesh.Length; i++) {
			list.AddRange (mMesh [i].GetComponent<Renderer> ().materials);
		}
		FireUV = list.ToArray ();
	}
	void Awake()
	{
		if (FireUV == null || FireUV.Length == 0 || FireUV [0] == null) {
			GetMaterial ();
		}
	}
	public void Init()
	{
		m_Fire_UV.Set (cInter.eInter.eSub, 0, 1, 1);
	}
	void Update()
	{
		UpdateUV (cGameMgr.Instance.MgrUpdate * rate);
	}
	public void UpdateUV(float t)
	{
		m_Fire_UV.UpDate (t);
		// A deactivated object gets no Update, so reusing it needs reactivation and a new Init.
		if (m_Fire_UV.IsStop ()) {
			if (IsDestory) {
				Destroy (gameObject);
			} else {
				gameObject.SetActive (false);
			}
		} else {
			UV_Offset.y = -m_Fire_UV.Get ();
			for (int i = 0; i < FireUV.Length; i++) {
				FireUV [i].SetTextureOffset (Define.Shader_MainTex, UV_Offset);
			}
		}
	}

}
