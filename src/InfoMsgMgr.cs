/*
 * Pools a fixed list of InfoMsg entries. Set reuses the first inactive entry or, when all are
 * busy, queues the text, holding up to 32 and logging an error and dropping it beyond that. When
 * an entry finishes, EndMsg frees it and immediately shows the oldest queued message in it.
 * UpdateMsg drives every active entry each tick.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoMsgMgr : MonoBehaviour{
	public	List<InfoMsg>	InfoList= new List<InfoMsg>();
	public List<_InfoMsg>	Que		= new List<_InfoMsg>();
	/// <summary>
	/// The attribute names AddTrain by string, so renaming that method means changing the string
	/// too.
	/// </summary>
	[Button("AddTrain","車両追加")]
	public int	_text;
	[Button("OpenStory","ストーリーオープン")]
	public int	_open_story;
	public Define.eOrg		Org;
	public Define.eStory	Story;

	private void AddTrain(){
		SingletonMonoBehaviour<cGameMgr>.Instance.UseTrain(Org);
	}
	private void OpenStory(){
		SingletonMonoBehaviour<cGameMgr>.Instance.OpenStory(Story);
	}
	public bool IsCam(){
		// Needs at least one entry in InfoList, otherwise the index throws.
		return InfoList[0].gameObject.activeInHierarchy;
	}
	public void Set(string str, Color col, float t, string icon_name){
		InfoMsg p = Search();
		if(p!=null){
			// Every message is placed at y = 0.
			p.Set(str, col, 0, t, icon_name);
		}else if(Que.Count<32){
			_InfoMsg p2 = new _InfoMsg(str,col,t,icon_name);
			Que.Add(p2);
		}else{
			Debug.LogError("InfoMsg Err!!");
		}
	}
	private InfoMsg Search(){
		for (int i=0; i<InfoList.Count; ++i){
			if (InfoList[i].gameObject.activeInHierarchy == false){
				return InfoList[i];
			}
		}
		return null;
	}
	public void EndMsg(InfoMsg p){
		// Deactivating first lets the following Set find this same entry through Search.
		p.gameObject.SetActive(false);
		if(Que.Count>0){
			Set(Que[0].str,Que[0].col,Que[0].t,Que[0].icon_name);
			Que.RemoveAt(0);
		}
	}
	public void UpdateMsg(float t){
		for(int i=0; i<InfoList.Count; ++i){
			if(InfoList[i].gameObject.activeSelf){
				InfoList[i].PosUpdate(t);
			}
		}
	}
}

[System.Serializable]
public class _InfoMsg{
	public string	str;
	public Color	col;
	public float	t;
	public string	icon_name;
	public _InfoMsg(string _str, Color _col, float _t, string _icon_name){
		str			= _str;
		col			= _col;
		t			= _t;
		icon_name	= _icon_name;
	}
}
