/*
 * Editor helper for placing a train on the rails and checking it. Button attributes name the
 * private methods: _move puts mTrack at distance len on rail line Rail/No, _setdir reverses it,
 * _chk_len measures the straight distance between two markers, and _chk_rail_len places the front
 * wheel's PrevWheel where GetRailPos returns for rail_len. OnDrawGizmos then draws the wheel axes,
 * the next rails and both measurements.
 */
using UnityEngine;

public class TrackEditer : MonoBehaviour
{
    public int Rail;
    public int No;
    /// <summary>
    /// The string must match the method name, so renaming _move means changing it here too.
    /// </summary>
    [Button("_move", "移動", new object[] { })]
    public int move;
    [Button("_setdir", "反転", new object[] { })]
    public int _dir;
    [Range(-4.0f, 4.0f)]
    public float AddSpeed;
    /// <summary>
    /// Distance along the chosen rail line that _move uses; Len below holds the _chk_len result.
    /// </summary>
    public float len;
    public GameObject StartPos;
    public GameObject EndPos;
    public float Len;
    [Button("_chk_len", "距離測定", new object[] { })]
    public int _len;
    public Transform RailStartT;
    public Transform RailEndT;
    [Button("_chk_rail_len", "線路距離測定", new object[] { })]
    public int _rail_len;
    public float rail_len;


    /// <summary>
    /// _setdir keeps this at 1 or -1, and SetDir passes it on to mTrack.
    /// </summary>
    public int Dir = 1;

    public TrainTrack mTrack;

    void _move()
    {
        RailLine p = cGameMgr.Instance.mRailMgr.GetRailLine(Rail, No );
        if (p == null)
        {
            Debug.LogError("RailPos Err!!");
            return;
        }
        RailPos pos = new RailPos(p, len);
        mTrack.InitRailPos(pos);
    }

    void _setdir()
    {
        // Any Dir of 0 or below becomes 1.
        if( Dir > 0 )
        {
            SetDir( -1 );
        }
        else
        {
            SetDir( 1 );
        }
    }

    public void SetDir(int dir)
    {
        Dir = dir;
        mTrack.ChangeDir( Dir );
    }

    void _chk_len()
    {
        Len = Vector3.Distance(StartPos.transform.position, EndPos.transform.position);
    }

    void _chk_rail_len()
    {
        RailPos pos = mTrack.FrontWheel.GetRailPos(rail_len);
        if (mTrack.FrontWheel.PrevWheel != null)
        {
            // PrevWheel takes pos.r and pos.p, so the magenta gizmo line spans from the front
            // wheel to this new point.
            mTrack.FrontWheel.PrevWheel.SetRailPos(pos.r, pos.p);
        }
        RailStartT = mTrack.FrontWheel.WheelPos;
        if (mTrack.FrontWheel.PrevWheel != null)
        {
            RailEndT = mTrack.FrontWheel.PrevWheel.WheelPos;
        }
        else
        {
            // With no rear wheel, both ends are the front wheel, which gives a zero-length line.
            RailEndT = mTrack.FrontWheel.WheelPos;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Needs mTrack and its FrontWheel assigned. The blue lines are the front wheel's up and
        // forward (3 units) and its transform's up (5 units).
        Gizmos.DrawLine(mTrack.FrontWheel.GetWheelPos(), mTrack.FrontWheel.GetWheelPos() + mTrack.FrontWheel.GetUp() * 3);
        Gizmos.DrawLine(mTrack.FrontWheel.GetWheelPos(), mTrack.FrontWheel.GetWheelPos() + mTrack.FrontWheel.transform.forward * 3);
        Gizmos.DrawLine(mTrack.FrontWheel.transform.position, mTrack.FrontWheel.transform.position + mTrack.FrontWheel.transform.up *5.0f );
        if (mTrack.FrontWheel.NextRail != null)
        {
            // Green marks the front wheel's NextRail; red and yellow mark the same things for
            // PrevWheel.
            Gizmos.color = Color.green;
            Gizmos.DrawLine(mTrack.FrontWheel.NextRail.transform.position, mTrack.FrontWheel.NextRail.transform.position + mTrack.FrontWheel.NextRail.transform.up *5.0f );
        }
        Gizmos.color = Color.red;
        if (mTrack.FrontWheel.PrevWheel != null)
        {
            Gizmos.DrawLine(mTrack.FrontWheel.PrevWheel.GetWheelPos(), mTrack.FrontWheel.PrevWheel.GetWheelPos() + mTrack.FrontWheel.PrevWheel.GetUp() * 3);
            Gizmos.DrawLine(mTrack.FrontWheel.PrevWheel.GetWheelPos(), mTrack.FrontWheel.PrevWheel.GetWheelPos() + mTrack.FrontWheel.PrevWheel.transform.forward * 3);
            Gizmos.DrawLine(mTrack.FrontWheel.PrevWheel.transform.position, mTrack.FrontWheel.PrevWheel.transform.position + mTrack.FrontWheel.PrevWheel.transform.up * 5.0f);
            if (mTrack.FrontWheel.PrevWheel.NextRail != null)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(mTrack.FrontWheel.PrevWheel.NextRail.transform.position, mTrack.FrontWheel.PrevWheel.NextRail.transform.position + mTrack.FrontWheel.PrevWheel.NextRail.transform.up * 5.0f);
            }
        }
        if (StartPos != null && EndPos != null)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(StartPos.transform.position, EndPos.transform.position);
        }
        if (RailStartT != null && RailEndT != null)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(RailStartT.position, RailEndT.position);
        }
    }
}
