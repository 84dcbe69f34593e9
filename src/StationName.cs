using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StationName : MonoBehaviour
{
	public void CutIn(StationData p) { }
}
