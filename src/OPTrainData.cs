using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OPTrainData
{
	public OPTrainData() { }
	public List<Sprite> Illust;
	public string Illust2_Name;
	public string Illust_Name;
	public List<int> Staff_No;
	public Define.eOrg Train;
	public void Remove() { }
}
