/*
 * Relays Unity's enter, stay and exit collision callbacks to ParentBody's BodyHit, BodyStay and
 * BodyExit. It does so only when the other object also carries a TrainCollision and a parent body
 * is set, passing this component, the Collision and the other component.
 */
using UnityEngine;

public class TrainCollision : MonoBehaviour
{
    public TrainBody ParentBody;

    public TrainBody.eTrainCollider ColliderType;

    public Collider mCollider;

    TrainCollision p;

    void OnCollisionEnter(Collision other)
    {
        // p is a field shared by all three callbacks and keeps the last looked-up component.
        p = other.gameObject.GetComponent<TrainCollision>();
        if (p != null && ParentBody != null)
        {
            ParentBody.BodyHit(this, other, p);
        }
    }

    void OnCollisionStay(Collision other)
    {
        p = other.gameObject.GetComponent<TrainCollision>();
        if (p != null && ParentBody != null)
        {
            ParentBody.BodyStay(this, other, p);
        }
    }

    void OnCollisionExit(Collision other)
    {
        p = other.gameObject.GetComponent<TrainCollision>();
        if (p != null && ParentBody != null)
        { 
            ParentBody.BodyExit(this, other, p);
        }
    }
}
