/*
 * Poses a bone that spans two linked Holo objects. Each UpdatePos finds the midpoint between this
 * Rot and the partner's Rot. Depending on that half-distance, it either folds the bone back toward
 * its last pose, holds it at a short minimum, or aims it at the midpoint and pushes a mirrored
 * pose onto the partner through SetHoloPos. Per is a weight that UpdatePer eases toward 0.1 or 1,
 * and it blends these poses over time.
 */
using UnityEngine;

public class Holo : MonoBehaviour
{
	Vector3 v = Vector3.zero;
	Vector3 r = Vector3.zero;

	public float MaxLen = 3f;


	public Transform Rot;
	public Transform Pos;
	public Transform OtherTarget;
	public Transform Bone;

	public Holo TargetHolo;

	public Transform TargetCenter;
	public Transform TargetCenter_Inverse;

	public float Length;

	public Vector3 MaxDir;
	public Vector3 MinDir;

	public Vector3 math_local_pos;
	public Vector3 math_local_rot;

	public Vector3 local_pos = Vector3.zero;
	public Vector3 local_rot = Vector3.zero;

	public cInter Per = new cInter();

	public void Init( Holo p )
	{
		TargetHolo = p;

		Per.Set( 1f );

		UpdatePos( 0f );
	}

	public void UpdatePos( float t )
	{
		if( TargetHolo == null )
		{
			return;
		}

		// Length is half the Rot-to-Rot distance: Rot points 4 apart give 2, which is within the
		// default MaxLen of 3.
		TargetCenter.position = Vector3.Lerp( Rot.position, TargetHolo.Rot.position, 0.5f );
		Length = Vector3.Distance( Rot.position, TargetCenter.position );

		if( Length > MaxLen )
		{
			UpdatePer( 0.1f, cInter.eInter.eSub, t );

			v.z = MaxLen * Per.Get();
			Pos.localPosition = v;

			if( !Per.IsStop() )
			{
				// Scales the pose saved on the last in-range frame by Per, so the bone folds in as
				// Per falls.
				math_local_pos = local_pos;
				math_local_pos.x *= Per.Get();
				math_local_pos.y *= Per.Get();
				math_local_pos.z *= Per.Get();;

				math_local_rot = local_rot;
				math_local_rot.x *= Per.Get();
				math_local_rot.y *= Per.Get();
				math_local_rot.z *= Per.Get();;

				Bone.localPosition = math_local_pos;
				Bone.localRotation = Quaternion.Euler( math_local_rot );
			}
		}
		else
		if( Length < 0.05f )
		{
			UpdatePer( 0.1f, cInter.eInter.eSub, t );

			v.z = 0.05f * Per.Get();

			if( v.z < 0.05f )
			{
				v.z = 0.05f;
			}
			Pos.localPosition = v;
		}
		else
		{
			UpdatePer( 1f, cInter.eInter.eAdd, t );

			Pos.position = TargetCenter.position;
			TargetCenter.rotation = Quaternion.Lerp( Rot.rotation, TargetHolo.OtherTarget.rotation, 0.5f * Per.Get() );
			Rot.LookAt( TargetCenter.position );

			// Angles are normalized before clamping so that each axis can be compared with MinDir
			// and MaxDir.
			r = SingletonMonoBehaviour<cGameMgr>.Instance.NormAngle( TargetCenter.localRotation.eulerAngles );
			r.x = Mathf.Clamp( r.x, MinDir.x, MaxDir.x );
			r.y = Mathf.Clamp( r.y, MinDir.y, MaxDir.y );
			r.z = Mathf.Clamp( r.z, MinDir.z, MaxDir.z );
			TargetCenter.localRotation = Quaternion.Euler( r );

			Bone.SetPositionAndRotation( Pos.position, TargetCenter.rotation );

			local_pos = Bone.localPosition;
			local_rot = Bone.localRotation.eulerAngles;

			// The partner's bone is set after this one, and the weight Per blends it between the
			// partner's Rot and TargetCenter_Inverse.
			TargetHolo.SetHoloPos( TargetCenter_Inverse.position, TargetCenter_Inverse.rotation, Per.Get() );
		}
	}

	public void SetHoloPos( Vector3 pos, Quaternion q, float per )
	{
		pos = Vector3.Lerp( Rot.position, pos, per );
		q = Quaternion.Lerp( Rot.rotation, q, per );

		Bone.SetPositionAndRotation( pos, q );
	}

	void UpdatePer( float to, cInter.eInter inter, float t )
	{
		Per.MathChangeEnd( inter, to, 0.5f, false );
		if( !Per.IsStop() )
		{
			Per.UpDate( t );
		}
	}
}
