/*
 * Exposes a BoxCollider field, assignable in the Inspector, for other components.
 */
using UnityEngine;

public class TrainLength : MonoBehaviour
{
    public BoxCollider col;
}
