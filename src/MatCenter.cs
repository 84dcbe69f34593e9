/*
 * Math aims Rot at Look, replaces Rot's local Z angle with the given rotation's Z times dir, and
 * puts Pos at half the distance to Look along local Z.
 */
using UnityEngine;

public class MatCenter : MonoBehaviour {

	public Transform Look;
	public Transform Rot;
	public Transform Pos;

	public void Math(Quaternion q,int dir)
	{
		if (Look != null)
		{
			Rot.LookAt(Look);
		}

		local_rot = Rot.localEulerAngles;
		local_rot.z = q.eulerAngles.z * dir;
		Rot.localEulerAngles = local_rot;

		if (Look != null)
		{
			pos.z = Vector3.Distance(transform.position, Look.position) * 0.5f;
			Pos.transform.localPosition = pos;
		}

	}

	public Vector3 pos = Vector3.zero;
	private Vector3 local_rot = Vector3.zero;
}
