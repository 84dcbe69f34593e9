/*
 * A menu entry for one train that forwards select and select-end to its TrainBody, and does
 * nothing while Body is unassigned.
 */
using UnityEngine;

public class SelectTrain : MonoBehaviour
{
    public int Index;
    public TrainBody Body;

    public void Select()
    {
        if (Body != null)
        {
            Body.MenuSelect();
        }
    }

    public void SelectEnd()
    {
        if (Body != null)
        {
            Body.MenuSelectEnd();
        }
    }
}
