/*
 * Holds the menu's SelectTrain entries, and can hide them all at once or find one by its Index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectTrainMgr : MonoBehaviour
{
    public List<SelectTrain> TrainList = new List<SelectTrain>();

    public void Hide()
    {
        for( int i = 0; i < TrainList.Count; ++i )
        {
            TrainList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Linear scan that returns the first entry whose Index matches, so duplicates resolve to the
    /// earliest; returns null if none matches.
    /// </summary>
    public SelectTrain Search( int index )
    {
        for (int i = 0; i < TrainList.Count; ++i)
        {
            if (TrainList[i].Index == index)
            {
                return TrainList[i];
            }
        }
        return null;
    }
}
