/*
 * Applies a board texture to a body renderer and to one of several alternative renderers, and
 * shows only the chosen one. The material arrays that cGameMgr returns are kept so they can be
 * handed back to RemoveMat when the object is destroyed.
 */
using UnityEngine;

public class Ekihyo : MonoBehaviour {
	public	Renderer				BodyObj;
	public	int						BodyMatIndex;
	public	Material[]				body_mat = null;
	public	Renderer[]				ObjList;
	private	Material[]				p_mat = null;
	public	Vector3					local_rot;
	public	bool					is_rot = false;

	public void ChangeBord(int index,Texture2D tex,int mat_index) {
		if ( BodyObj != null ) {
			body_mat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(BodyObj,tex,BodyMatIndex);
			// Index 2 also turns the object 180 degrees about Y. is_rot limits this to one turn,
			// so calling again with 2 does not turn it back.
			if ( index == 2 ) {
				if ( is_rot == false ) {
					local_rot = transform.localRotation.eulerAngles;
					local_rot.y += 180;
					transform.localRotation = Quaternion.Euler(local_rot);
					is_rot = true;
				}
			}
		}

		if ( ObjList == null ) {
			return;
		}

		// Every entry except index is hidden, so an index outside the list hides them all. p_mat
		// holds the array from the one entry that matches.
		for ( int a=0;a<ObjList.Length;a++ ) {
			if ( a != index ) {
				ObjList[a].gameObject.SetActive(false);
				continue;
			}
			
			ObjList[a].gameObject.SetActive(true);
			p_mat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(ObjList[a],tex,mat_index);
		}
	}

	void OnDestroy() {
		if ( body_mat != null ) {
			SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(body_mat);
		}
		if ( p_mat != null ) {
			SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(p_mat);
		}
	}
}
