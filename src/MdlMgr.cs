using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MdlMgr : MonoBehaviour
{
	public IEnumerator CreateMdlList(StageTblMgr tbl) { yield break; }
	public void DeleteMdlList() { }
}
