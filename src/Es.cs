/*
 * Scrolls two transforms every frame, YTree along local Y and ZTree along local Z, at rates scaled
 * by cGameMgr.MgrUpdate. Each wraps back by Height or Width.
 */
using UnityEngine;

public class Es : MonoBehaviour {
	public	Transform			YTree;
	public	Transform			ZTree;
	public float				AddY = 0;
	public float				Height;
	public float				AddZ = 0;
	public float				Width;

	private	Vector3				v;

	void Update () {
		v = YTree.localPosition;
		v.y += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate * AddY;
		// Only upward overflow wraps, and by one Height per frame; e.g. Height 10 and y 10.4 gives
		// 0.4.
		if ( v.y > Height ) {
			v.y -= Height;
		}
		YTree.localPosition = v;

		v = ZTree.localPosition;
		v.z += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate * AddZ;
		if ( v.z > Width ) {
			v.z -= Width;
		}
		ZTree.localPosition = v;
	}
}
