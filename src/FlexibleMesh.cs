/*
 * Serializable quad that keeps its arrays in a RectMeshData and copies them into a Unity Mesh.
 * Each setter calls Create first, so both objects are made on demand. SetZLength and PrevUpdate
 * stretch the quad along Z by Length.y. PrevUpdate also joins its start edge to the far edge of
 * PrevMesh.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FlexibleMesh {
	public	Vector2			Length = Vector2.one;
 	public	Vector2			TexScale = Vector2.one;
	public	Mesh			mMesh;
	public	RectMeshData	mRectMeshData;
	public	FlexibleMesh	PrevMesh;
	public	FlexibleMesh	NextMesh;

	private	Vector3[]		v;
	private	Vector2[]		uv;

	public void Create() {
		if ( mRectMeshData == null ) {
			mRectMeshData = new RectMeshData();
		}
		if ( mMesh == null ) {
			mMesh = new Mesh();
		}
	}

	public void SetVertex(Vector3[] v) {
		Create();
		mRectMeshData.SetVertex(v);
		mMesh.vertices = mRectMeshData.Vertex;
	}
	public void SetTriangle(int[] t) {
		Create();
		mRectMeshData.SetTriangle(t);
		mMesh.triangles = mRectMeshData.Triangle;
	}
	public void SetUV(Vector2[] _uv) {
		Create();
		mRectMeshData.SetUV(_uv);
		mMesh.uv = mRectMeshData.UV;
	}
	public void SetColor(Color[] col) {
		Create();
		mRectMeshData.SetColor(col);
		mMesh.colors = mRectMeshData.vColor;
	}
	public void Recalculate() {
		mMesh.RecalculateBounds();
		mMesh.RecalculateTangents();
		mMesh.RecalculateNormals();
	}

	/// <summary>
	/// Corners 0 and 2 form the start edge and 3 and 1 the far edge. The far edge copies the start
	/// edge and moves Length.y further along Z; e.g. v0 at z 0 with Length.y 2 puts v3 at z 2.
	/// </summary>
	public void SetZLength() {
		// v is the same array that mRectMeshData holds, so the edits change it in place before it
		// is sent to the mesh.
		v = mRectMeshData.Vertex;
		v[1] = v[2];
		v[3] = v[0];
		v[3].z = v[0].z + Length.y;
		v[1].z = v[2].z + Length.y;
		SetVertex(v);
		
		SetUV();
		Recalculate();
	}

	public void SetUV() {
		uv = mRectMeshData.UV;
		// V repeats along the length: Length.y 3 over TexScale.y 1.5 gives V 2 at the far edge.
		uv[1].y = Length.y/TexScale.y;
		uv[3].y = Length.y/TexScale.y;
		SetUV(uv);
	}

	public void PrevUpdate() {
		if ( PrevMesh == null ) {
			return;
		}
		v = mRectMeshData.Vertex;
		// The start corners take PrevMesh's far corners 3 and 1, which keeps neighbouring quads
		// joined. Only the z of the far corners changes, so their x and y stay as they were.
		v[0] = PrevMesh.mRectMeshData.Vertex[3];
		v[2] = PrevMesh.mRectMeshData.Vertex[1];
		v[3].z = v[0].z + Length.y;
		v[1].z = v[2].z + Length.y;
		SetVertex(v);
	}

	public void Remove() {
		if ( mRectMeshData != null ) {
			mRectMeshData.Remove();
			mRectMeshData = null;
		}

		if ( mMesh != null ) {
			mMesh = null;
		}
	}
}
