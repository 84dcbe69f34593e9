// Stand-in for the NGUI UIRoot: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
