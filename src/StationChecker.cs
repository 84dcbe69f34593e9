/*
 * Trigger for one station: once the train position falls inside the box, it returns the station's
 * data, arms the next checker and switches itself off.
 */
using UnityEngine;

public class StationChecker : HitChecker
{
    public StationData p;
    public StationChecker Next;

    //入ったらnullではない値を返す
    public StationData Chk(float t, Vector3 pos)
    {
        if (!BaseChk(t))
        {
            return null;
        }

        if ( mBox.bounds.Contains(pos) == true)
        {
            if( Next != null )
            {
                Next.ChkStart();
            }
            // Deactivating makes each checker fire only once, because StationCheckerMgr skips
            // inactive ones.
            gameObject.SetActive(false);
            return p;
        }
        GetDistance(pos);

        return null;
    }
}
