// Stand-in for the asset-store plug-in LensDirtiness: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class LensDirtiness : MonoBehaviour
{
}
