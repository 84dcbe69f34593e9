/*
 * Gathers every UITexture and Koma below this object and writes tab-separated text into
 * uitex_string. The text holds a numbered list of texture names, then a table pairing each texture
 * with the same image number with -1 for x, y, w and h, then three command lines per Koma.
 */
using UnityEngine;

public class ComicPage : MonoBehaviour {
	public string uitex_string;
	public UITexture[] ui_tex;
	public Koma[] koma_list;
	public void SearchUITex() {
		ui_tex = this.gameObject.GetComponentsInChildren <UITexture>();
		koma_list = this.gameObject.GetComponentsInChildren <Koma>();

		//! 吐き出して見よう。
		uitex_string = ui_tex.Length.ToString()+"\tファイル名\n";
		for(int i=0;i<ui_tex.Length;i++) {
			uitex_string += i.ToString()+"\t"+ui_tex[i].mainTexture.name+"\n";
		}
		
		//! 一部しか使ってないテクスチャは原稿画像番号って項目増やし
		uitex_string += "\n\n"+ui_tex.Length.ToString()+"\t原稿画像番号\tx\ty\tw\th\n";
		for(int i=0;i<ui_tex.Length;i++) {
			uitex_string+=i.ToString()+"\t"+i.ToString()+"\t-1\t-1\t-1\t-1\n";
		}

		uitex_string+="\n\n";

		for(int i=0;i<koma_list.Length;i++) {
			Vector3 pos = koma_list[i].transform.localPosition;
			uitex_string+="画像設定\t"+i.ToString()+"\t"+i.ToString()+"\n";
			// Positions are floored, so x 12.7 gives 12 and -3.2 gives -4.
			uitex_string+="画像移動\t"+i.ToString()+"\t"+Mathf.FloorToInt(pos.x)+"\t"+Mathf.FloorToInt(pos.y)+"\t0\t0\n";
			uitex_string+="画像アルファ\t"+i.ToString()+"\t0\t255\t60\t0\n";
		}

	}
}
