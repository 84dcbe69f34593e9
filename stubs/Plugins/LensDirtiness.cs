// Stand-in for the asset-store image effect LensDirtiness (lens dirt on the dust camera); the game only names it.
using UnityEngine;

public class LensDirtiness : MonoBehaviour
{
}
