/*
 * On each call, tests every active station checker against the train position and shows the
 * station-name cut-in for each one entered.
 */
using UnityEngine;
using System.Collections.Generic;

public class StationCheckerMgr : MonoBehaviour
{
    public List<StationChecker> mStationList = new List<StationChecker>();
    StationData station;

    public void StationChk(float t, Vector3 pos)
    {
        for (int i = 0; i < mStationList.Count; ++i)
        {
            if (mStationList[i].gameObject.activeInHierarchy == true)
            {
                // station keeps only the latest result, which is null whenever that checker was
                // not entered.
                station = mStationList[i].Chk(t, pos);
                if (station != null)
                {
                    cGameMgr.Instance.StName.CutIn( station );
                }
            }
        }
    }
}
