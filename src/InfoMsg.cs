/*
 * Shows one sliding notification entry: Set lays out the label and background and starts the
 * interpolators, and PosUpdate advances them each tick. When the display time runs out, the entry
 * starts moving again, and it hands itself back to its InfoMsgMgr once X has stopped below zero.
 */
using UnityEngine;

public class InfoMsg : MonoBehaviour {
	public	InfoMsgMgr		Parent;
	public	UILabel			Label;			// ラベル
	public	UI2DSprite		BG;				// 背景
	public	UI2DSprite		Icon;			// アイコン

	public cInter	PosX	= new cInter();
	public cInter	PosY	= new cInter();
	private Vector3 v		= Vector3.zero;
	public float ShowTime;

	public void Set(string str, Color col, float y, float t, string icon_name){
		gameObject.SetActive(true);
		// ラベル
		Label.text = str;
		// The background is 104 units wider than the text, for example a 200-wide label gives a
		// 304-wide background.
		BG.width = Label.width + 2*32 + 40;
		BG.color = col;

		// X is driven by the negative background width, 0 and 0.5, while Y is fixed at the
		// requested height.
		PosX.Set(cInter.eInter.eAddSub, -BG.width, 0, 0.5f);
		PosY.Set(y);

		// 表示時間
		ShowTime = t;

		UpdatePos();
	}

	public void PosUpdate(float t){
		SingletonMonoBehaviour<cGameMgr>.Instance.FrontCamChk = true;
		// Only a positive time counts down, so a display time of zero or less never triggers End
		// from here.
		if(ShowTime>0){
			ShowTime-=t;
			if(ShowTime<=0){
				End();
			}
		}
		if(PosX.IsStop() == false || PosY.IsStop() == false){
			PosX.UpDate(t);
			PosY.UpDate(t);
			UpdatePos();
		}
		// The entry is handed back only once X has stopped, the time is used up and the position
		// is left of zero.
		if(PosX.IsStop()&&ShowTime<=0&&PosX.Get()<0){
			Parent.EndMsg(this);
		}
	}
    /// <summary>
    /// Pos更新
    /// </summary>
    private void UpdatePos() {
		v.x = PosX.Get();
		v.y = PosY.Get();
		transform.localPosition = v;
	}
	private void End(){
		PosX.Set(cInter.eInter.eAdd, -BG.width, 0.5f);
	}
}
