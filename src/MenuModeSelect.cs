using System.Collections;
using UnityEngine;

//============================================================
// メニューのモード選択 (ストーリー/ライン/ギャラリー/オプション/終了)
//============================================================
public class MenuModeSelect : UIInputTree
{
	/// <summary>
	/// Game modes; the numbers are MenuSceneMgr.SelectMode's mode numbers, which are cast to this
	/// type. Modes 3 (options) and 4 (quit) never become a game mode.
	/// </summary>
	public enum _MenuMode
	{
		eStory = 0,
		eFreeRun = 1,
		eMusium = 2,
	};

	//モードの数
	public int CreateModeCnt = 5;
	//何番目のモード選択中か (LEDの行番号も兼ねる)
	public int ModeSelCur = 0;
	//選択中アイコンの拡大率
	public float SelScale = 1.2f;

	private MenuSceneMgr mMenuMgr = null;
	//選択中アイコンの拡大 0..1
	private cInter SelPer = new cInter();

	/// <summary>
	/// Builds one icon per mode (sprites menu_0..menu_4 of bundle menu_ui) into the menu's grid;
	/// the menu names them in ChangeLanguage and frees the sprites in Remove. Yields whenever more
	/// than 0.016 s of real time has passed, so the loading bar keeps drawing.
	/// </summary>
	public IEnumerator CreateIcon()
	{
		DeActiveMode();
		mMenuMgr = cGameMgr.Instance.mMenuSceneMgr;
		ModeSelCur = 0;
		float time = Time.realtimeSinceStartup;
		AssetBundle menu_ab = cGameMgr.Instance.Loader.GetAssetBundle("menu_ui");
		if (mMenuMgr.ModeSelIconPrefab == null)
		{
			mMenuMgr.ModeSelIconPrefab = cGameMgr.Instance.CreateObject("Prefab/ModeSel2DIcon").GetComponent<ModeSel2DIcon>();
			cGameMgr.Instance.InitTransform(mMenuMgr.ModeSelGrid.transform, mMenuMgr.ModeSelIconPrefab.transform);
		}
		mMenuMgr.ModeSelIconPrefab.gameObject.SetActive(false);
		for (int i = 0; i < CreateModeCnt; i++)
		{
			cGameMgr.Instance.mLoadingBar.SetSub((float)i / (float)CreateModeCnt, 0.1f);
			ModeSel2DIcon add = cGameMgr.Instance.MgrInstantiate<ModeSel2DIcon>(mMenuMgr.ModeSelIconPrefab);
			cGameMgr.Instance.InitTransform(mMenuMgr.ModeSelGrid.transform, add.transform);
			Sprite sp = cGameMgr.Instance.Loader.LoadSprite(menu_ab, "menu_" + i, FilterMode.Bilinear, Define.PIVOT_CENTER);
			mMenuMgr.MenuMode2DSprite.Add(sp);
			add.IconSprite.sprite2D = sp;
			add.IconSprite.MakePixelPerfect();
			add.gameObject.SetActive(true);
			mMenuMgr.mModeSelList.Add(add);
			if (Time.realtimeSinceStartup - time >= 0.016f)
			{
				yield return null;
				time = Time.realtimeSinceStartup;
			}
		}
		mMenuMgr.ModeSelGrid.Reposition();
		SelPer.Set(1.0f);
		UpdateIcon();
	}

	void Update()
	{
		if (SelPer.IsStop() == false)
		{
			SelPer.UpDate(cGameMgr.Instance.MgrUpdate);
			UpdateIcon();
		}
	}

	// The icon under the cursor is enlarged, the others are at normal size.
	void UpdateIcon()
	{
		if (mMenuMgr == null)
		{
			return;
		}
		for (int i = 0; i < mMenuMgr.mModeSelList.Count; i++)
		{
			float s = 1.0f;
			if (i == ModeSelCur)
			{
				s += (SelScale - 1.0f) * SelPer.Get();
			}
			mMenuMgr.mModeSelList[i].transform.localScale = Vector3.one * s;
		}
	}

	//位置にあるMode番号を更新 (both ends wrap)
	private void AddModeSelCur(int add_cur)
	{
		ModeSelCur += add_cur;
		if (ModeSelCur < 0)
		{
			ModeSelCur = CreateModeCnt - 1;
		}
		else if (ModeSelCur >= CreateModeCnt)
		{
			ModeSelCur = 0;
		}
		SelPer.Set(cInter.eInter.eSub, 0.0f, 1.0f, 0.2f);
		UpdateIcon();
		cGameMgr.Instance.PlaySelectSE();
	}

	//左キー
	public override bool OnLeft()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnLeft();
		}
		if (IsActiveMode() == false)
		{
			return false;
		}
		AddModeSelCur(-1);
		return true;
	}

	//右キー
	public override bool OnRight()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnRight();
		}
		if (IsActiveMode() == false)
		{
			return false;
		}
		AddModeSelCur(1);
		return true;
	}

	/// <summary>
	/// Enter: this tree stops taking input and the menu opens the mode; PrevMode hands input back.
	/// </summary>
	public override bool OnEnter()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnEnter();
		}
		if (IsActiveMode() == false)
		{
			return false;
		}
		EndMode();
		mMenuMgr.SelectMode(ModeSelCur);
		return true;
	}

	/// <summary>
	/// Back at the mode select returns to the title.
	/// </summary>
	public override bool OnReturn()
	{
		if (ChildTree != null)
		{
			return ChildTree.OnReturn();
		}
		if (IsActiveMode() == false)
		{
			return false;
		}
		cGameMgr.Instance.PlayCanselSE();
		EndMode();
		cGameMgr.Instance.MenuToOP();
		return true;
	}

	/// <summary>
	/// Back from the opened mode: the child window is let go and this tree takes input again.
	/// </summary>
	public void PrevMode()
	{
		DelChild();
		StartMode();
		UpdateIcon();
	}
}
