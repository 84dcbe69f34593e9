/*
 * Inspector-button holder that rebuilds its FlexMeshData from this component. It makes a fresh
 * instance, builds it from this object, then runs SubZ(1) and ChkTryGrp in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlexMesh : MonoBehaviour {
	public	int						Index = 0;
	public	Mesh					mMesh;

	/// <summary>
	/// 頂点配列
	/// </summary>
	public	FlexMeshData			mFlexMeshData;

	public	List<Material>			MatList = new List<Material>();

	/* データ ------------------------------*/
	[Button("_Create","データ構築")]
	public	int						_create;
	private	void _Create() {
		Create();
	}

	public void Create() {
		if ( mFlexMeshData != null ) {
			mFlexMeshData = null;
		}
		mFlexMeshData = new FlexMeshData();
		mFlexMeshData.Create(this,false);
		mFlexMeshData.SubZ(1);
		mFlexMeshData.ChkTryGrp();
	}
}
