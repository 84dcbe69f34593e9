/*
 * Tracks the nearest distance reported since ChkStart and turns it into a wait before the next
 * check: over 1500 waits 1, over 1000 waits 0.5, and over 500 waits 0.25.
 */
using UnityEngine;

public class HitChecker : MonoBehaviour
{
    public float Distance = 99999;
    public float WaitTime;
    float distance;
    public BoxCollider mBox;
    /// <summary>
    /// Counts WaitTime down by t and returns true once it reaches zero or below.
    /// </summary>
    public bool BaseChk(float t)
    {
        if( WaitTime > 0 )
        {
			WaitTime-=t;
			if( WaitTime > 0 )
			{
			    return false;
			}
        }
        return true;
    }
    public void ChkStart()
    {
        gameObject.SetActive(true);
        Distance = 99999;
        WaitTime = 0;
        mBox.enabled = true;
    }
    public void GetDistance(Vector3 pos)
    {
        distance = Vector3.Distance(pos , transform.position);
        // Only a new minimum can change WaitTime; at 500 or less, the current wait is kept.
        if( distance < Distance )
        {
            Distance = distance;
            if( Distance > 1500.0f )
            {
                WaitTime = 1.0f;
            }else
            if( Distance > 1000.0f )
            {
                WaitTime = 0.5f;
            }
            else
            if( Distance > 500.0f )
            {
                WaitTime = 0.25f;
            }
        }
    }
}
