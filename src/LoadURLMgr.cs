using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadURLMgr : MonoBehaviour
{
	public void GetFile(string path, LoadURL.LoadCompCallBack comp, LoadURL.ErrCallBack err) { }
	public bool IsLoading() { throw new System.NotImplementedException(); }
}
