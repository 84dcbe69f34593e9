using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panta : MonoBehaviour
{
	public TrainWheel[] ChkWheel;
}
