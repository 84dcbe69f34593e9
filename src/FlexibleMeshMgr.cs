/*
 * Returns a new instance of the FlexMesh prefab at index. If index is outside the list, it logs an
 * error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlexibleMeshMgr : MonoBehaviour {
	public	List<FlexMesh>			FlexMeshLlist = new List<FlexMesh>();
	public	FlexRuler				mRuler;


	public FlexMesh CreateFlexMesh(int index) {
		if ( index < 0 || index >= FlexMeshLlist.Count ) {
			Debug.LogError("NoData!!");
			return null;
		}
		return Instantiate(FlexMeshLlist[index]);
	}
}
