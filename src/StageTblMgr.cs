using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageTblMgr : MonoBehaviour
{
	public cpu_data[] CpuDataList;
	public int Dir;
	public event_data[] DosanList;
	public event_data[] EventDataList;
	public FadeImage[] FadeImageList;
	public StageRailPos[] RailPos;
	public event_data[] RainDataList;
	public StationData[] StationDataList;
	public Define.eStory Story;
	public bool Open(string text) { throw new System.NotImplementedException(); }
	public void Remove() { }
}
