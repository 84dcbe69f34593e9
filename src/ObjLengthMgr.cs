/*
 * Runs a fixed pool of proximity checks. ObjLengthMgr fills a free ObjLength slot (Distance <= 0)
 * with a radius, position and lifetime, and each Chk tick advances every active slot. A slot that
 * finds the checker's transform inside its radius reports through the manager to the checker's
 * HitProc and then frees itself. While IsAdd is set, the manager adds a check at Parent's position
 * whenever AddTime runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjLengthChecker : MonoBehaviour
{
	public System.Action<ObjLength>	HitProc;

	public void Hit( ObjLength p )
	{
		if( HitProc != null )
		{
			HitProc( p );
		}
	}
}

public class ObjLengthMgr
{
	public List<ObjLength>	obj_list = new List<ObjLength>();

	public	Transform	Parent;

	public float	Distance = 7.0f;
	public float	ActiveTime = 1.0f;
	public float	AddBaseTime = 0.1f;

	public bool		IsAdd;

	public ObjLengthChecker TargetTransform;
	public float	AddTime;

	public void Create( int cnt,ObjLengthChecker t,Transform p )
	{
		Parent = p;
		TargetTransform = t;

		ClearList();

		for( int i = 0; i < cnt; i++ )
		{
			obj_list.Add( new ObjLength( this,TargetTransform ) );
		}
	}
	void ClearList()
	{
		for( int i = 0; i < obj_list.Count; i++ )
		{
			obj_list[i] = null;
		}
		obj_list.Clear();
	}

	public void Add( float distance,Vector3 pos )
	{
		// Uses the first free slot. When every slot is busy, the request is silently dropped.
		for( int i = 0; i < obj_list.Count; i++ )
		{
			if( obj_list[i].Distance <= 0.0f )
			{
				obj_list[i].Set( distance,pos,ActiveTime );
				return;
			}
		}
	}

	public void Chk( float t )
	{
		if( IsAdd == true )
		{
			AddTime -= t;
			if( AddTime <= 0.0f )
			{
				Add( Distance,Parent.position );
				// Adding instead of assigning carries leftover time over. With AddBaseTime 0.1 and
				// a 0.25 s tick, AddTime goes 0 → -0.25 → -0.15, so the next tick adds again. Only
				// one check is added per Chk.
				AddTime += AddBaseTime;
			}
		}

		for( int i = 0; i < obj_list.Count; i++ )
		{
			if( obj_list[i].Distance > 0.0f )
			{
				obj_list[i].Chk( t );
			}
		}
	}

	public void Hit( ObjLength p )
	{
		if( TargetTransform != null )
		{
			TargetTransform.Hit( p );
		}
	}
}

public class ObjLength
{
	public	ObjLengthMgr	Parent;

	public float	ActiveTime;

	public float	ChkTime;

	public float	Distance;
	public Vector3	Pos;

	public ObjLengthChecker	TargetTransform;

	float	dist;

	public ObjLength( ObjLengthMgr p,ObjLengthChecker t )
	{
		Parent = p;
		TargetTransform = t;
	}

	public void Set( float distance,Vector3 pos,float active_time )
	{
		ActiveTime = active_time;

		ChkTime = 0.0f;

		Distance = distance;
		Pos = pos;
	}

	public void Chk( float t )
	{
		// A lifetime of zero or less given to Set never expires by time; only a hit frees such a
		// slot.
		if( ActiveTime > 0.0f )
		{
			ActiveTime -= t;

			if( ActiveTime <= 0.0f )
			{
				Inactive();
				return;
			}
		}

		ChkTime -= t;
		if( ChkTime > 0.0f )
		{
			return;
		}

		// ChkTime starts at 0 from Set, so the first tick measures at once.
		dist = Vector3.Distance( Pos,TargetTransform.transform.position );
		if( dist < Distance )
		{
			Parent.Hit( this );

			Inactive();
		}else
		{
			// Farther targets are re-checked less often. A distance of 500 waits 0.5 s, and 1000
			// waits 1 s.
			ChkTime = dist / 1000.0f;
		}
	}

	public void Inactive()
	{
		Distance = 0;
	}
}
