/*
 * Positions a helper between two points and keeps LookPos at a clamped distance toward a target;
 * the static Set stores a blended pose in shared static fields.
 */
using UnityEngine;

public class TrackSpring : MonoBehaviour {
	public Transform LookPos;
	Vector3 pos = Vector3.zero;
	public static Quaternion Rot;
	public static Vector3 Pos;
	public static Transform MathPoint;


	public static void Set(Transform From,Transform To,Vector3 offset,float per){
		Rot = Quaternion.Lerp(From.rotation,To.rotation,per);
		Pos = Vector3.Lerp(From.position,To.position,per)+offset;
	}

	public void MathPos(Vector3 from_pos,Vector3 to_pos,Vector3 offset,float pos_per,Transform look_pos,float look_per,float max,float min){
		transform.position = Vector3.Lerp(from_pos,to_pos,pos_per)+offset;//Lerpしだすと次回inter時にほかに制御できなくなる
		transform.LookAt(look_pos);

		// For example, distance 10 and look_per 0.5 give 5, which is clamped to 4 when max is 4.
		pos.z = Vector3.Distance(transform.position,look_pos.position)*look_per;
		if(pos.z>max){
			pos.z = max;
		}
		else if(pos.z<min){
			pos.z = min;
		}
		LookPos.localPosition = pos;
	}

}
