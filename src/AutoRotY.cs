/*
 * Spins this object about its local Y axis with a looping two-step interpolator: from 0 up to To
 * over Sec, then back over RetSec. The interpolator is advanced by the game manager's frame value.
 * The default To of 3600 degrees is ten full turns.
 */
using UnityEngine;

//値は適当
//Loop=trueなので回転させ続けたくない場合は別途設定変えるか等してください
//線路ひきこんでもLoopなので回転し続けます
public class AutoRotY : MonoBehaviour {

	public float To=3600.0f;
	public float Sec=12.0f;
	public float RetSec=13.0f;
	

	cInter.eInter InterType=cInter.eInter.eAddSub;
	cListInter Rot=new cListInter();


	void Awake ()
	{
		Rot.Create(2); //2個で配列を作る
		Rot.Set(0,InterType,0.0f,To,Sec);	//0番にはTo,Secまでの動きが入る eAddSub最大値地点で止まる（必要ならloopすればよい）
		Rot.Set(1,InterType,0.0f,RetSec);	//-0になるまで RetSec
		Rot.SetLoop(true); //trueでつねにループ falseで1回のみ
	}
	
	void Update () 
	{
		Rot.UpDate(cGameMgr.Instance.MgrUpdate);		//ここがないと動かない
		transform.localRotation = Quaternion.Euler(0f,Rot.Get(),0.0f);	//この書き方でクォータニオン生成　角度計算が終わってるのでもう1度計算しなおす必要なし
	}
}
