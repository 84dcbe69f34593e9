/*
 * Uses its own transform as a scratch frame. It moves to a start point, then either turns toward
 * an end point or copies a start rotation, and places the child CenterT along or off that frame.
 * Every method moves this object, so read each result before the next call.
 */
using UnityEngine;

public class MathRuler : MonoBehaviour
{
    public Transform StartT;
    public Transform EndT;
    public Transform CenterT;
    public void Math(Transform start_t, Transform end_t)
    {
        StartT = start_t;
        EndT = end_t;
        //0ポイント
        this.transform.position = StartT.position;
        //0ポイントから1ポイントへの角度を求める
        this.transform.LookAt(EndT);
        //計算間地点までの距離を飛ばしてCenterポイントの設定
        SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(CenterT, Vector3.Distance(StartT.position, EndT.position));
    }
    public Vector3 MathCenterPos(Vector3 start_pos, Vector3 end_pos)
    {
        //0ポイント
        this.transform.position = start_pos;
        //0ポイントから1ポイントへの角度を求める
        this.transform.LookAt(end_pos);
        //計算間地点までの距離を飛ばしてCenterポイントの設定
        SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(CenterT, Vector3.Distance(start_pos, end_pos) / 2);
        // For start (0,0,0) and end (0,0,10), the center lands at (0,0,5) when CenterT has no
        // other local offset.
        return CenterT.position;
    }
    public Transform MathOffsetPos(Transform start_t, Vector3 offset)
    {
        //0ポイント
        this.transform.position = start_t.position;
        this.transform.rotation = start_t.rotation;
        SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPos(CenterT, offset);
        // Returns the shared CenterT itself, not a copy, and the next call moves it.
        return CenterT;
    }
}
