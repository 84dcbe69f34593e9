/*
 * Editor tool that lays out a chain of FlexibleMeshMath bones which bends through the JointDir
 * angle spread evenly along the chain. _Math first pushes JointDir to the rail. It rebuilds the
 * bone list if the list is stale, then places each bone from the previous one and runs its Math.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlexRuler : MonoBehaviour {
	public	FlexibleMeshMath			Prefab;
	public	FlexibleMeshRender			MeshRenderPrefab;
	
	public	int							BoneCnt = 8;
	public	Vector3						JointDir;
	public	Vector3						One_Dir;
	public	Quaternion					One_Qua;
	public	List<FlexibleMeshMath>		Ruler = new List<FlexibleMeshMath>();
	public	float						BoneLength = 12.5f;
	public	float						MeshW = 0.25f;
	public	Rail						mRail;

	/* 計算 -------------------------*/
	[Button("_Math","計算")]
	public	int							_math;
	private	void _Math() {
		if ( mRail != null ) {
			mRail.JointDir = JointDir;
			mRail.UpDateDir();
		}

		// The angle is divided by BoneCnt+1, not BoneCnt; e.g. a JointDir y of 90 with 8 bones
		// gives 10 degrees per bone.
		One_Dir = JointDir/(BoneCnt+1);
		One_Qua = Quaternion.Euler(One_Dir);
		Prefab.gameObject.SetActive(false);

		// 構築
		bool is_restart = false;
		// A destroyed entry forces a full rebuild, as does a count that differs from BoneCnt.
		for ( int a=0;a<Ruler.Count;a++ ) {
			if ( Ruler[a] == null ) {
				is_restart = true;
				break;
			}
		}
		if ( Ruler.Count != BoneCnt || is_restart ) {
			for ( int a=0;a<Ruler.Count;a++ ) {
				if ( Ruler[a] != null ) {
					DestroyImmediate(Ruler[a].gameObject);
				}
			}
			Ruler.Clear();

			for ( int a=0;a<BoneCnt;a++ ) {
				FlexibleMeshMath t = Instantiate(Prefab);
				if ( a == 0 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(transform, t.transform);
				} else {
					// Each later bone is set up against the previous bone's Pos through
					// InitTransform and linked through Prev, which GetVertex uses to join the
					// quads.
					SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(Ruler[a-1].Pos, t.transform);
					t.Prev = Ruler[a-1];
				}
				Ruler.Add(t);
			}
		}

		Transform p = null;
		for ( int a=0;a<BoneCnt;a++ ) {
			Ruler[a].gameObject.SetActive(true);
			// With a rail, the first bone takes the pose of the rail's first joint. Each later
			// bone takes the pose of the previous bone's Pos, and its Rot is turned by the
			// per-bone Y angle. Without a rail, the poses are left as they are.
			if ( a == 0 && mRail != null ) {
				p = mRail.JointList[0];
			}
			if ( p != null ) {
				Ruler[a].transform.position = p.position;
				Ruler[a].transform.rotation = p.rotation;
				if ( a > 0 ) {
					SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(Ruler[a].Rot, One_Dir.y);
				}
			}
			Ruler[a].W = MeshW;
			Ruler[a].Length = BoneLength;
			Ruler[a].RotY = One_Dir.y;
			Ruler[a].Math();

			p = Ruler[a].Pos;
		}
	}
}
