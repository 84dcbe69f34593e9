/*
 * Component exposing one public BoxCollider field for other code to read.
 */
using UnityEngine;

public class DissolveBox : MonoBehaviour 
{
	public BoxCollider		mBox;
};
