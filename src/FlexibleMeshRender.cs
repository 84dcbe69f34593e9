/*
 * Editor component that builds a FlexibleMesh and puts its Mesh on the MeshFilter. When a
 * FlexibleMeshMath bone is set, it reshapes the quad to that bone's corners. _Create copies
 * QuadMesh when one is given, or else uses a built-in unit quad. _SetZ rebuilds the mesh and then
 * stretches it along Z, and Remove drops the mesh data.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlexibleMeshRender : MonoBehaviour {
	public	MeshRenderer				Render;
	public	MeshFilter					Filter;
	public	Mesh						QuadMesh;

	public	FlexibleMeshMath						mFlexibleMeshMath;
	public	FlexibleMesh							mFlexibleMesh;	

	/* データ ------------------------------*/
	[Button("Remove","削除")]
	public	int						_remove;

	[Button("_Create","構築")]
	public	int						_create;
	private	void _Create() {
		if ( mFlexibleMesh == null ) {
			mFlexibleMesh = new FlexibleMesh();
		}
		mFlexibleMesh.Create();

		if ( QuadMesh != null ) {
			mFlexibleMesh.SetVertex(QuadMesh.vertices);
			mFlexibleMesh.SetTriangle(QuadMesh.triangles);
			mFlexibleMesh.SetUV(QuadMesh.uv);
			mFlexibleMesh.SetColor(QuadMesh.colors);
			mFlexibleMesh.Recalculate();
		} else {
			mFlexibleMesh.SetVertex(BaseRect());
			mFlexibleMesh.SetTriangle(BaseTriangle());
			mFlexibleMesh.SetUV(BaseUV());
		}

		// The filter gets the same Mesh object that FlexibleMesh keeps writing to, so later vertex
		// changes show without assigning it again.
		Filter.mesh = mFlexibleMesh.mMesh;

		if ( mFlexibleMeshMath != null ) {
			SetFlexibleMesh();
		}
	}
	
	private	void Remove() {
		if ( mFlexibleMesh != null ) {
			mFlexibleMesh.Remove();
		}
		mFlexibleMesh = null;
	}
	GUIStyle				style = new GUIStyle();
	Vector3					offset = Vector3.zero;

	[Button("_SetZ","Z方向長さ更新")]
	public	int						_set_z;
	private void _SetZ() {
		// _Create runs first, so the vertices are reset from QuadMesh or the base quad before each
		// stretch.
		_Create();
		mFlexibleMesh.SetZLength();
	}

	/// <summary>
	/// 長さ指定変更
	/// </summary>
	private	bool	is_set = false;
	/// <summary>
	/// Width and length come from the bone, then the corners come from GetVertex in world space,
	/// then UV and normals follow. SetUV has to follow the Length update because it reads Length.y.
	/// </summary>
	private void SetFlexibleMesh() {
		if ( mFlexibleMeshMath == null ) {
			return;
		}
		// 計算終わるまで実行しない。
		// ルーラー確定後に実行するとおかしくなる。
		if ( is_set  ) {
			return;
		}
		// is_set blocks re-entry while the update runs and is cleared again at the end.
		is_set = true;
		mFlexibleMesh.Length.x = mFlexibleMeshMath.W;
		mFlexibleMesh.Length.y = mFlexibleMeshMath.Length;
		mFlexibleMesh.SetVertex(mFlexibleMeshMath.GetVertex());
		mFlexibleMesh.SetUV();
		mFlexibleMesh.Recalculate();
		is_set = false;
	}

	/// <summary>
	/// Unit quad with corners 0 and 2 at the bottom (x -0.5 and 0.5) and 3 and 1 at y 1. This
	/// matches the 0-2 start edge and 3-1 far edge that FlexibleMesh stretches.
	/// </summary>
	private	Vector3[]	BaseRect() {
		Vector3[] ret = new Vector3[4];
		ret[0].x = -0.5f;
		ret[1].x = 0.5f;
		ret[1].y = 1;
		ret[2].x = 0.5f;
		ret[3].x = -0.5f;
		ret[3].y = 1;
		
		return ret; 
	}

	/// <summary>
	/// Triangles 0,1,2 and 1,0,3 split the quad along the diagonal from corner 0 to corner 1.
	/// </summary>
	private	int[]	BaseTriangle() {
		int[] ret = new int[6];
		ret[0] = 0;
		ret[1] = 1;
		ret[2] = 2;
		ret[3] = 1;
		ret[4] = 0;
		ret[5] = 3;
		return ret;
	}

	/// <summary>
	/// Corner 0 maps to (0,0), 1 to (1,1), 2 to (1,0) and 3 to (0,1).
	/// </summary>
	private Vector2[]	BaseUV() {
		Vector2[] ret = new Vector2[4];
		ret[1].x = 1;
		ret[1].y = 1;
		ret[2].x = 1;
		ret[3].y = 1;
		return ret;
	}
}
