/*
 * Holds references to a text mesh and a mesh renderer, with no behaviour of its own.
 */
using UnityEngine;

public class ChkObject : MonoBehaviour {
	public TextMesh mTextMesh; 
	public MeshRenderer mMesh;
}
