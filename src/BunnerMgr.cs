/*
 * Rotates the menu banners. When the ShowTime countdown runs out, the current banner goes to
 * InitTransform with PrevTree and the next one with NowTree. Both trees then slide up together by
 * SizeY, so the new banner replaces the old. BunnerUpdate drives both the countdown and the slide.
 * Init must run first; it shows the first banner with no slide.
 */
using System.Collections.Generic;
using UnityEngine;

public class BunnerMgr : MonoBehaviour {
	public MenuSceneMgr mMenuSceneMgr;
	public UIScrollView mScroll;

	//! バナー リスト・sprite リスト
	public List<Bunner> BnList = new List<Bunner>();
	public List<Sprite> PkgSpList = new List<Sprite>();
	public List<Sprite> BnSpList = new List<Sprite>();
	public GameObject NowTree;
	public GameObject PrevTree;

	public int BunnerIndex = 0;           //! 現在出しているバナー
	public cInter PosY = new cInter();
	public float SizeY = 320f;            //! 本家バナーのサイズ＋下にほんのちょっと隙間
	Vector3 pos = Vector3.zero;
	public float ShowTime = 4.0f;

	public void Init() {
		BunnerIndex = -1;//! -1にすることで、初回表示に対応しておく
		ShowTime = 3.0f; //! シーン起動後最初のバナー表示タイミング

		ChangeLanguage();
		ChangeBunner();
	}

	public void ChangeLanguage() {
		for(int i=0;i<BnList.Count;i++) {
			// Each label's text comes from SearchSysMsgString with 2 and the banner's
			// SystemTextIndex.
			BnList[i].Label.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2,BnList[i].SystemTextIndex);
		}
	}

	public void BunnerUpdate(float t) {
		if ( ShowTime > 0.0f ) {
			ShowTime -= t;
			if ( ShowTime <= 0.0f ) {
				ChangeBunner();
			}
		}
		if ( !PosY.IsStop() ) {
			PosY.UpDate(t);
			UpdateBunnerPos();
		}
	}

	void InqIndex() {
		//! 本家バナー更新
		BunnerIndex++;
		// With three banners the index runs 0, 1, 2, 0 and so on.
		if ( BunnerIndex >= BnList.Count ) {
			BunnerIndex = 0;
		}
	}

	void ChangeBunner() {
		DeactiveBunner();
		Bunner prev,now;
		// This branch runs on the first call only. ShowTime keeps Init's 3 seconds, so the first
		// swap comes 3 seconds later.
		if ( BunnerIndex < 0 ) {
			BunnerIndex = 0;
			Bunner tmp = GetBunner(BunnerIndex);
			if ( tmp != null ) {
				tmp.gameObject.SetActive(true);
				tmp.SetAlpha(1,0);
				SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(NowTree.transform,tmp.transform);
			}
			return;
		}

		//! 一つ前
		prev = GetBunner(BunnerIndex);
		if ( prev != null ) {
			prev.gameObject.SetActive(true);
			prev.SetAlpha(1,0);
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(PrevTree.transform,prev.transform);
		}
		
		InqIndex();

		//! 今回
		now = GetBunner(BunnerIndex);
		if ( now != null ) {
			now.gameObject.SetActive(true);
			now.SetAlpha(1,0);
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(NowTree.transform,now.transform);
		}

		PosY.Set(cInter.eInter.eSub,0,-SizeY,1f); //! 1秒かけてスワイプ
		UpdateBunnerPos();

		// Later swaps come 4 seconds apart, and the 1-second slide runs inside that time.
		ShowTime = 4.0f;
	}

	//! 色々な所で使うからここで取得
	Bunner GetBunner(int index) {
		// Out-of-range indexes return null and callers skip them, so an empty list shows nothing.
		if ( index < 0 ) return null;
		if ( index >= BnList.Count ) return null;
		return BnList[index];
	}

	void DeactiveBunner() {
		for(int i=0;i<BnList.Count;i++) {
			BnList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With SizeY 320, PrevTree starts at 0 and NowTree at 320, and they end at -320 and 0.
	/// </summary>
	void UpdateBunnerPos() {
		//! ３２０上にずらす
		pos.y = PosY.Get();
		PrevTree.transform.localPosition = pos;
		pos.y = PosY.Get() + SizeY;
		NowTree.transform.localPosition = pos;
	}
}
