/*
 * Left/right selector over a row of column buttons. A press moves SelIndex by one, within 0 to
 * ClumBtnList.Count-1. It puts the outgoing item's text and sprite on LabelB and the incoming
 * item's on LabelA, then slides LabelTree with Per. Texts come from SearchSysMsgString group 2 at
 * LangIndex plus the index. Create builds the buttons, and Init must run before any press because
 * InitLabel calls the callback that Init stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_TreeSel : MonoBehaviour {

	public UILabel TitleLabel;

	public UI_OverBtn Left;
	public UI_OverBtn Right;
	public UIPanel Panel;
	public UIGrid ClumGrid;
	public UI_OverBtn ClumBtn;
	public Transform LabelTree;

	public UILabel LabelA;
	public UILabel LabelB;

	public UI2DSprite SpriteA;
	public UI2DSprite SpriteB;

	public List<UI_OverBtn> ClumBtnList = new List<UI_OverBtn>();

	public List<Sprite> SpriteList = new List<Sprite>();

	public List<SelectEntity> SelList;

	/// <summary>
	/// Returns null for any index outside SpriteList, so items past its end get no sprite.
	/// </summary>
	public Sprite GetSprite(int sp_index){
		if (sp_index < 0 || sp_index >= SpriteList.Count) {
			return null;
		}
		return SpriteList[sp_index];
	}



	public int SelIndex = 0;
	public int OldSelIndex = 0;

	cInter Per = new cInter();
	public int LabelW = 240;

	Vector3 v = Vector3.zero;

	Action OnChangeCB = null;
	void Awake()
	{
		Left.HoverChkPressEvent = OnLeft;
		Right.HoverChkPressEvent = OnRight;
	}
	// Update is called once per frame
	void Update () {
		// LabelTree moves only while the slide runs; once Per stops, the tree stays where it
		// ended.
		if (Per.IsStop() == false) {
			Per.UpDate (cGameMgr.Instance.DeltaTime);
			UpdateLabelTree ();
		}
	}
	void UpdateLabelTree()
	{
		v.x = Per.Get ();
		LabelTree.localPosition = v;
	}
	void OnLeft()
	{
		// Presses are ignored during a slide, so only one step animates at a time.
		if (Per.IsStop () == false) {
			return;
		}
		if (SelIndex >
			0) {
			OldSelIndex = SelIndex;
			LabelB.text = cGameMgr.Instance.SearchSysMsgString (2, LangIndex + OldSelIndex);
			if (SpriteB != null) {
				SpriteB.sprite2D = GetSprite (OldSelIndex);
				SpriteB.MakePixelPerfect ();
			}
			SelIndex--;
			InitLabel ();
		}
	}
	void OnRight()
	{
		if (Per.IsStop () == false) {
			return;
		}
		if (SelIndex < ClumBtnList.Count - 1) {
			OldSelIndex = SelIndex;
			LabelB.text = cGameMgr.Instance.SearchSysMsgString (2, LangIndex + OldSelIndex);
			if (SpriteB != null) {
				SpriteB.sprite2D = GetSprite (OldSelIndex);
				SpriteB.MakePixelPerfect ();
			}
			SelIndex++;
			InitLabel ();
		}
	}

	void InitLabel()
	{
		// Stepping right from 2 to 3 with LabelW 240 gives move -240. LabelA starts at x 240, and
		// Per is set from 0 to -240 over 0.1 to carry LabelTree.x.
		int move = (OldSelIndex - SelIndex) * LabelW;
		LabelA.text = cGameMgr.Instance.SearchSysMsgString (2, LangIndex + SelIndex);
		if (SpriteA != null) {
			SpriteA.sprite2D = GetSprite (SelIndex);
		}
		LabelB.transform.localPosition = Vector3.zero;
		LabelA.transform.localPosition = new Vector3 (-move, 0, 0);
		LabelB.gameObject.SetActive (true);
		Per.Set (cInter.eInter.eSub,0, move, 0.1f);
		UpdateClum ();
		cGameMgr.Instance.PlayUISelect ();
		OnChangeCB ();
	}
	public void UpdateClum()
	{
		// The selected button gets ScaleEnd and every other one gets ScaleStart.
		for (int i = 0; i < ClumBtnList.Count; i++) {
			if (i == SelIndex) {
				ClumBtnList [i].ScaleEnd ();
			} else {
				ClumBtnList [i].ScaleStart ();
			}
		}
	}
	public void Create(List<SelectEntity> p)
	{
		SelList = p;
		// Adds one clone of the ClumBtn template under ClumGrid per entry, appending to
		// ClumBtnList, whose count bounds OnRight.
		for (int i = 0; i < SelList.Count; i++) {
			UI_OverBtn btn = cGameMgr.Instance.MgrInstantiate<UI_OverBtn> (ClumBtn);
			btn.gameObject.SetActive (true);
			cGameMgr.Instance.InitTransform (ClumGrid.transform, btn.transform);
			ClumBtnList.Add (btn);
		}
	}
	public void Init(Action change_cb, int sel_index,int old_index,int lang_index,int title_index)
	{
		OnChangeCB = change_cb;
		LangIndex = lang_index;
		TitleIndex = title_index;
		SelIndex = sel_index;
		OldSelIndex = old_index;
		if (SpriteA != null) {
			SpriteA.sprite2D = GetSprite (SelIndex);
		}
		// Per is reset with Set(0), and LabelB stays hidden until the first step shows it.
		Per.Set (0);
		LabelB.gameObject.SetActive (false);
		UpdateClum ();
		ChangeLangage ();
	}
	int TitleIndex = 0;
	int LangIndex = 0;
	public void ChangeLangage()
	{
		TitleLabel.text = cGameMgr.Instance.SearchSysMsgString (2,TitleIndex);
		LabelA.text = cGameMgr.Instance.SearchSysMsgString (2, LangIndex + SelIndex);
	}
}
