using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LengthChecker : MonoBehaviour
{
	public float SubLength;
	public void InitTargetPer() { }
	public void MoveStart(cInter.eInter type, float t) { }
}
