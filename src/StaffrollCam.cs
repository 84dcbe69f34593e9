using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaffrollCam : MonoBehaviour
{
	public void Create(RenderTexture color, RenderTexture depth) { }
	public void Remove() { }
}
