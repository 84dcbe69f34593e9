using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmbMgr : MonoBehaviour
{
	public List<AmbObj> AmbList;
	public void DeleteAmbList() { }
	public void UpdateChild(AmbObj obj) { }
}
