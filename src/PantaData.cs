using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PantaData : MonoBehaviour
{
	public List<GameObject> ChangeLayerList;
	public Transform[] PantaPos;
	public int[] TrackIndex;
	public Panta[] mPanta;
	public void CreatePanta() { }
	public void HideSperk() { }
	public void Remove() { }
	public void UpdatePanta(float speed) { }
}
