using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kasen : MonoBehaviour
{
	public void SetDir() { }
}
