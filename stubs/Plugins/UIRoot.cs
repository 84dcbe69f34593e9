// Stand-in for NGUI's UIRoot: the top of a UI tree; the game only names it.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
