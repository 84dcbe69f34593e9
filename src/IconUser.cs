using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IconUser : MonoBehaviour
{
	public float OffsetY;
	public float OffsetZ;
	public MeshRenderer mMesh;
}
