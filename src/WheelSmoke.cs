/*
 * Gathers the materials of every MeshRenderer in mMesh into FireUV when FireUV is empty or starts
 * with null; UpdateUV then sets the same main-texture offset on each.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelSmoke : MonoBehaviour {

	public MeshRenderer[] mMesh;
	public Material[] FireUV;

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
	public void UpdateUV(Vector2 offset)
	{
		for (int i = 0; i < FireUV.Length; i++) {
			FireUV [i].SetTextureOffset (Define.Shader_MainTex, offset);
		}
	}
}
