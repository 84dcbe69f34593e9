/*
 * Scrolls two sets of UI images sideways while the aspect layer is on. The upper set moves left
 * and the lower set moves right. Each image jumps back by the width of its whole set once it has
 * slid one image width past the origin, so a row of equal tiles reads as an endless strip.
 */
using UnityEngine;
using UnityEngine.UI;

//アスペクト比が違うにもかかわらずキャンバス（レイヤー）のサイズが違うので、余白に黒を入れる。
//自分が使っているのは、上限と下限で写真を流したりしているので。
public class AspectCanvas : MonoBehaviour {
	public bool IsAspectLayer;

	public Image[] mImageU;
	public Image[] mImageD;

	public void SetAspectLayer(bool flg) {
		IsAspectLayer = flg;
		
		for(int i=0;i<mImageU.Length;i++) {
			mImageU[i].gameObject.SetActive(IsAspectLayer);
		}
		for(int i=0;i<mImageD.Length;i++) {
			mImageD[i].gameObject.SetActive(IsAspectLayer);
		}
	}
	
	public Vector3 Add = Vector3.zero;
	void Update() {
		if ( !IsAspectLayer ) return;

		// The speed is 100 units per MgrUpdate step of the manager.
		Add.x = 100f * SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate;
		
		for(int i=0;i<mImageU.Length;i++) {
			mImageU[i].rectTransform.localPosition -= Add;
			//! 横幅分戻す
			if ( mImageU[i].rectTransform.localPosition.x <= -mImageU[i].rectTransform.rect.width) {
				mImageU[i].rectTransform.localPosition += new Vector3(mImageU[i].rectTransform.rect.width * mImageU.Length,0f,0f);
			}
		}
		
		for(int i=0;i<mImageD.Length;i++) {
			mImageD[i].rectTransform.localPosition += Add;
			//! 横幅分戻す
			if ( mImageD[i].rectTransform.localPosition.x >= mImageD[i].rectTransform.rect.width) {
				mImageD[i].rectTransform.localPosition -= new Vector3(mImageD[i].rectTransform.rect.width * mImageD.Length,0f,0f);
			}
		}
	}
}
