/*
 * Serializable holder for one quad's arrays. Create fills only the arrays that are still null with
 * four-vertex defaults. The setters keep the caller's arrays by reference without copying them,
 * and Remove sets them all to null.
 */
using UnityEngine;

[System.Serializable]
public class RectMeshData {
	public	Vector3[]				Vertex;
	public	int[]					Triangle;
	public	Vector2[]				UV;
	public	Color[]					vColor;

	public void Create() {
		if ( Vertex == null ) {
			Vertex = new Vector3[4];
		}
		if ( Triangle == null ) {
			Triangle = new int[6];
			Triangle[0] = 0;
			Triangle[1] = 1;
			Triangle[2] = 2;
			Triangle[3] = 1;
			Triangle[4] = 0;
			Triangle[5] = 3;
		}
		if ( vColor == null ) {
			// Colors and UVs are sized from Vertex, so a longer Vertex set in advance gives longer
			// arrays, but only the first four UVs get values.
			vColor = new Color[Vertex.Length];
			for ( int a=0;a<vColor.Length;a++ ) {
				vColor[a] = Color.white;
			}
		}
		if ( UV == null ) {
			UV = new Vector2[Vertex.Length];
			UV[0] = Vector2.zero;
			UV[1] = Vector2.zero;
			// By default, corners 0 and 1 sit at u 0 and corners 2 and 3 at u 1, all with v 0.
			// FlexibleMesh.SetUV later sets v on corners 1 and 3.
			UV[2] = new Vector2(1,0);
			UV[3] = new Vector2(1,0);
		}
	}

	public void Remove() {
		if ( Vertex != null ) {
			Vertex = null;
		}
		if ( Triangle != null ) {
			Triangle = null;
		}
		if ( UV != null ) {
			UV = null;
		}
		if ( vColor != null ) {
			vColor = null;
		}
	}

	public void SetVertex(Vector3[] v) {
		Vertex = v;
	}
	public void SetTriangle(int[] t) {
		Triangle = t;
	}
	public void SetUV(Vector2[] uv) {
		UV = uv;
	}
	public void SetColor(Color[] col) {
		vColor = col;
	}
}
