using UnityEngine;

//============================================================
// 列車アイコンの上に乗るプレイヤーカーソル
//============================================================
public class IconUser : MonoBehaviour
{
	/// <summary>
	/// Height above the icon (TrainSelect lifts it half a unit per row).
	/// </summary>
	public float OffsetY;
	/// <summary>
	/// Small depth offset per player, so cursors on the same icon do not overlap exactly.
	/// </summary>
	public float OffsetZ;
	public MeshRenderer mMesh;

	private Vector3 v = Vector3.zero;

	// Placed after TrainSelect has moved it under the icon's ScaleTree.
	void LateUpdate()
	{
		v.y = OffsetY;
		v.z = OffsetZ;
		transform.localPosition = v;
	}
}
