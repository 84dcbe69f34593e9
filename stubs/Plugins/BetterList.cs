// Stand-in for the NGUI BetterList<T>: the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
}
