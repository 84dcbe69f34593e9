using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A scrolling marquee that moves every text left and wraps each one back to the right edge.
/// </summary>
public class MenuLED : MonoBehaviour {
	/// <summary>
	/// 動かすデータ
	/// </summary>
	public Text[] DetailText;
	
	/// <summary>
	/// テキスト変更
	/// </summary>
	/// <param name='index'>
	/// 変更する要素
	/// </param>
	/// <param name='str'>
	/// 変更したい文字列
	/// </param>
	public void ChangeText(int index, string str){
		DetailText[index].text = str;
		//文字まで最初位置まで戻す
		DetailText[index].rectTransform.localPosition = new Vector3(51.0f, DetailText[index].rectTransform.localPosition.y, DetailText[index].rectTransform.localPosition.z);
	}
	
	private Vector3 AddText = Vector3.zero;
	// Update is called once per frame
	void Update ()
	{
		// The scroll speed is 25 units per second of game time, as scaled by MgrUpdate.
		AddText.x = SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate * -25f;
		
		for(int n=0; n<DetailText.Length; n++){
			DetailText[n].transform.localPosition += AddText;
			
			// A text goes back to the start only once its centre is half its width past -50, that
			// is, once the text has fully left the left edge.
			if(DetailText[n].rectTransform.localPosition.x < -50.0f - DetailText[n].preferredWidth / 2){
				DetailText[n].rectTransform.localPosition = new Vector3(51.0f, DetailText[n].rectTransform.localPosition.y, DetailText[n].rectTransform.localPosition.z);
			}
		}
	}
}
