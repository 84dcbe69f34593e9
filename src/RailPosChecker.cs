/*
 * Places helper transforms from a parent toward a target, then runs one line test against
 * colliders on this object's own layer. Set must be called before Chk. Chk briefly activates the
 * object and its collider and casts from start to end. It returns the hit point, or Vector3.zero
 * when nothing is hit.
 */
using UnityEngine;

public class RailPosChecker : MonoBehaviour
{
    public Transform Rot;                       //レール点の回転
    public Transform Pos;                       //Z軸の記録用
    public BoxCollider Col;                     //当たり判定用
    public Transform TargetTransform;           //ターゲットの座標系
    public Transform TargetPos;                 //Z軸方向に転送
    RaycastHit HitPos;                          //ヒット位置を記録
    public Transform StartPos;
    public Transform EndPos;

    private void Awake()
    {
        // The collider stays off from the start, so it only takes part in a test while Chk runs.
        Col.enabled = false;
    }

    //座標をセット（目標座標とZ軸長でセットする）
    public void Set(Transform parent, Transform target, float pos, float len)
    {
        TargetTransform.position = target.position;
        TargetTransform.rotation = target.rotation;

        // Only z is written, so TargetPos is offset purely along its parent's Z axis. For example,
        // pos = 5 puts it 5 units along that axis.
        target_localpos.z = pos;
        TargetPos.localPosition = target_localpos;
        Set(parent, TargetPos, len);
    }

    //座標をセット（自分の座標のみ）
    public void Set(Transform parent, Transform target, float len)
    {
        transform.position = parent.position;
        transform.rotation = parent.rotation;

        Rot.LookAt(target);
        local_pos.z = len;
        Pos.localPosition = local_pos;
    }

    //チェッカーを有効化して現在の状態で壁の判定を算出する
    //オリジナルに上記で設定された座標系を利用する（指定されていなければ変化しない）
    //start～end座標系で実施する
    //↑で算出する為、事前にSetを行う事
    public Vector3 Chk(Vector3 start_pos, Vector3 end_pos)
    {
        StartPos.position = start_pos;
        EndPos.position = end_pos;

        gameObject.SetActive(true);
        Col.enabled = true;
        // The mask 1 << layer restricts hits to colliders on this object's layer. Layer 9, for
        // example, gives mask 512.
        if (Physics.Linecast(start_pos, end_pos, out HitPos, 1 << gameObject.layer))
        {
            //ヒット
            gameObject.SetActive(false);
            return HitPos.point;
        }

        Col.enabled = false;
        gameObject.SetActive(false);
        return Vector3.zero;
    }

    Vector3 target_localpos = Vector3.zero;
    /// <summary>
    /// These are scratch vectors reused by both Set overloads. Only z is ever written, so x and y
    /// stay 0.
    /// </summary>
    Vector3 local_pos = Vector3.zero;
}
