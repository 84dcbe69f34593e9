/*
 * One bone of a bendable strip. Math places its marker transforms from width W and Length, and
 * bends at the left or right pivot by RotY. GetVertex reads four quad corners from those markers
 * and joins them to the previous bone's bent edge. FlexRuler sets W, Length and RotY and calls
 * Math, and FlexibleMeshRender passes GetVertex to a FlexibleMesh. OnDrawGizmos draws the marker
 * skeleton in the scene view.
 */
using UnityEngine;

public class FlexibleMeshMath : MonoBehaviour {
	public	FlexibleMeshMath		Prev;
	public	float					W;
	public	float					Length;
	public	float					RotY;

	/// <summary>
	/// 計算
	/// </summary>
	[Button("Math","計算")]
	public	int						_math;
	public void Math() {
		// Pos moves to the bone's end. The base, T and pivot-centre markers go half a width to
		// each side, and L_Rot_R and R_Rot_L go a full width across; e.g. W 0.25 gives offsets of
		// ±0.125 and ±0.25.
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(Pos, Length);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(BaseL, -W/2);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(BaseR, W/2);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(T0, -W/2);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(T2, W/2);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(L_Rot_R, W);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(R_Rot_L, -W);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(L_Rot_Center, W/2);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosX(R_Rot_Center, -W/2);

		// A negative RotY bends about the left pivot and a positive one about the right; zero
		// takes the left branch, which straightens both pivots.
		if ( RotY <= 0 ) {
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(L_Rot, RotY);
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(R_Rot, 0);		

			// 角度
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(L_Rot_Center, LastT);
		} else if ( RotY > 0 ) {
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(R_Rot, RotY);
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(L_Rot, 0);			

			// 角度
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(R_Rot_Center, LastT);
		}
	}

	/// <summary>
	/// 頂点情報取得
	/// </summary>
	Vector3[] ret = new Vector3[4];
	/// <summary>
	/// ret is one shared array reused on every call, so a result a caller keeps is overwritten by
	/// the next call.
	/// </summary>
	public Vector3[] GetVertex(bool is_local = false) {
		// Corners 0 and 2 start at the bone's base. If Prev is bent, they move to Prev's bent edge
		// so the quads meet; a Prev with RotY of zero keeps the base points.
		ret[0] = GetPos(BaseL, is_local);
		ret[2] = GetPos(BaseR, is_local);
		// Prevがあれば接続
		if ( Prev != null ) {
			if ( Prev.RotY < 0 ) {
				ret[0] = GetPos(Prev.L_Rot, is_local);
				ret[2] = GetPos(Prev.L_Rot_R, is_local);
			} else if ( Prev.RotY > 0 ) {
				ret[0] = GetPos(Prev.R_Rot_L, is_local);
				ret[2] = GetPos(Prev.R_Rot, is_local);
			}
		}
		// When RotY is zero, slots 1 and 3 use the unbent left-pivot points.
		if ( RotY < 0 ) {
			ret[1] = GetPos(R_Rot, is_local);
			ret[3] = GetPos(R_Rot_L, is_local);
		} else {
			ret[1] = GetPos(L_Rot_R, is_local);
			ret[3] = GetPos(L_Rot, is_local);
		}

		return ret;
	}
	/// <summary>
	/// is_local selects the position relative to the marker's parent instead of the world position.
	/// </summary>
	private Vector3 GetPos(Transform t,bool is_local) {
		if ( is_local ) {
			return t.localPosition;
		}
		return t.position;
	}
	
	/// <summary>
	/// These markers come from the prefab; Math, GetVertex and OnDrawGizmos read them all without
	/// null checks.
	/// </summary>
	public	Transform				BaseL;
	public	Transform				BaseR;
	public	Transform				Rot;
	public	Transform				Pos;

	public	Transform				T0;
	public	Transform				L_Rot;
	public	Transform				L_Rot_R;
	public	Transform				L_Rot_Center;

	public	Transform				T2;
	public	Transform				R_Rot;
	public	Transform				R_Rot_L;
	public	Transform				R_Rot_Center;

	public	Transform				LastT;

	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawLine(transform.position + transform.up*0.001f, transform.position);
		Gizmos.DrawLine(transform.position + transform.up*0.001f, Pos.position);
		Gizmos.DrawLine(BaseL.position + BaseL.up*0.001f, BaseL.position);
		Gizmos.DrawLine(L_Rot.position, BaseL.position + BaseL.up*0.001f);

		Gizmos.DrawLine(BaseR.position + BaseR.up*0.001f, BaseR.position);
		Gizmos.DrawLine(R_Rot.position, BaseR.position + BaseR.up*0.001f);

		Gizmos.color = Color.red;
		Gizmos.DrawLine(R_Rot_L.position, L_Rot_R.position);
		Gizmos.DrawLine(T2.position, L_Rot_R.position);

		Gizmos.DrawLine(T0.position, R_Rot_L.position);

		// The pivot lines are drawn only for a non-zero RotY. The first colour set in each branch
		// is overwritten at once.
		if ( RotY < 0 ) {
			Gizmos.color = Color.green;
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(L_Rot_Center.position, L_Rot.position);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(L_Rot.position, Pos.position);
			Gizmos.DrawLine(R_Rot.position, Pos.position);
		} else if ( RotY > 0 ) {
			Gizmos.color = Color.green;
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(R_Rot_Center.position, R_Rot.position);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(R_Rot.position, Pos.position);
			Gizmos.DrawLine(L_Rot.position, Pos.position);
		}

		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(LastT.position, LastT.position + LastT.up*0.5f);
	}
}
