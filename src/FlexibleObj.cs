/*
 * Rebuilds a set of bones. CreateFlexible removes every stored FlexMeshData and destroys every
 * bone object. It then makes bone_cnt empty GameObjects named Bone0, Bone1 and so on, each set up
 * against this transform, and pairs each with a new FlexMeshData from mFlexMesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlexibleObj : MonoBehaviour {
	public	Transform					Base;
	public	List<Transform>				BoneList = new List<Transform>();
	public	List<FlexMeshData>			mFlexMeshDataList = new List<FlexMeshData>();
	public	FlexMesh					mFlexMesh;

	public void CreateFlexible(int bone_cnt) {
		for ( int a=0;a<mFlexMeshDataList.Count;a++ ) {
			if ( mFlexMeshDataList[a] != null ) {
				mFlexMeshDataList[a].Remove();
				mFlexMeshDataList[a] = null;
			}
		}
		mFlexMeshDataList.Clear();

		for ( int a=0;a<BoneList.Count;a++ ) {
			if ( BoneList[a] != null ) {
				// DestroyImmediate removes the old bones at once, before the new ones are added.
				DestroyImmediate(BoneList[a].gameObject);
				BoneList[a] = null;
			}
		}
		BoneList.Clear();

		for ( int a=0;a<bone_cnt;a++ ) {
			GameObject g = new GameObject();
			g.name = "Bone" + a.ToString();
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(transform, g.transform);
			BoneList.Add(g.transform);
			// mFlexMesh and its mFlexMeshData must already be built, e.g. by FlexMesh.Create, or
			// this line throws.
			mFlexMeshDataList.Add(mFlexMesh.mFlexMeshData.New());
		}
	}
}
