using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainAura : MonoBehaviour
{
	public void AuraUpdate(float t) { }
	public void Init() { }
	public void Remove() { }
	public void SetAlpha(float alpha, float t) { }
}
