/*
 * Builds and drives a rotating ring of story books for the menu. CreateIcon is a coroutine that
 * loads two template models and a set of indexed textures, clones one book for each story index
 * that has a table row, sets each at an even yaw step under Rot, and yields when a frame's time
 * budget is spent. Left and right input shift ModeSelCur and start an interpolated turn of Rot,
 * which Update advances each frame; Enter checks the save data and hands the chosen story to
 * mMenuMgr. BookIconList and MsgOverSprite are filled in the same loop and indexed together by
 * ModeSelCur, and Remove frees what CreateIcon loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//本棚メインクラス
public class BookSelect : UIInputTree
{
	//各モードアイコンGameOject
	public List<BookIcon> BookIconList = new List<BookIcon>();
	
	//各モードの説明文と重ねるスプライトのリスト
	public List<Sprite> MsgOverSprite = new List<Sprite>(); 
	
	//現在位置
	private float angle;
	/// <summary>
	/// Interpolates the Y rotation of Rot; OnLeft and OnRight set its start and target, and Update
	/// reads it back each frame.
	/// </summary>
	private cInter ModeRotY = new cInter();
	
	//アイコンの数
	public int CreateModeCnt;
	
	//モード選択確定
	public Define.eStory SelectStory = Define.eStory.eStoryMax;
	
	/// <summary>
	/// Receives the chosen story and the back action, and supplies SelectedMode and IstoBtl, which
	/// change how selection behaves.
	/// </summary>
	public MenuSceneMgr mMenuMgr;
	/// <summary>
	/// Filled by LoadTexComp and passed to every book's ChangeImage; Remove destroys it.
	/// </summary>
	public List<IndexTex> TexList = new List<IndexTex>(); 
	
	//モデル類格納親
	public GameObject Rot;
	
	//回転制御用
	private float to;
	
	//何番目のモード選択中か
	public int ModeSelCur;
	
	//入力待ちタイマー
	private float Wait;
	
	/// <summary>
	/// Builds up to cnt books, one per story index from 0 to cnt - 1, and reports progress to the
	/// loading bar as it goes.
	/// </summary>
	public IEnumerator CreateIcon(int cnt){
		// Input stays off while the books are being built; ShowBook turns it back on.
		DeActiveMode();
			
		// Start of the current frame's time budget; it is reset after each yield.
		float time = Time.realtimeSinceStartup;
		CreateModeCnt = cnt;
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.SetSub(0.05f, 0.1f);
		// Template with one book model; it is only cloned, then destroyed at the end of the
		// coroutine.
		BookIcon one_icon = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/Book1").GetComponent<BookIcon>();
		SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.SetSub(0.1f, 0.1f);
		BookIcon two_icon = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject("Prefab/Book2").GetComponent<BookIcon>();
		// The bundle must be added before LoadTexComp and the sprite loads below; Remove takes it
		// away again.
		SingletonMonoBehaviour<MaterialMgr>.Instance.AddAssetBundle("book");
		
		// 0.016 seconds is about one frame at 60 fps, so the loading spreads over frames instead
		// of stalling a single one.
		if(Time.realtimeSinceStartup - time >= 0.016f){
			yield return null;
			time = Time.realtimeSinceStartup;
		}
		LoadTexComp();

		//モデルの配置
		angle = 360f /CreateModeCnt; 
		for (int i=0;i<CreateModeCnt;i++){
			// Progress runs from 0 up to (cnt - 1) / cnt of the bar's sub range.
			SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.SetSub((float)i/(float)CreateModeCnt, 0.1f);
			StoryTbl st_data = SingletonMonoBehaviour<cGameMgr>.Instance.SearchStoryTbl((Define.eStory)i);
			// A missing story skips the book without adding it; the count and spacing are reset
			// to the books actually built once the loop ends.
			if(st_data == null){
				Debug.LogError("NoStory");
				continue;
			}
			
			BookIcon model = null;
			// Stories with two or more BookNo entries use the two-book template and its first two
			// numbers; all others use the first entry only, so BookNo needs at least one entry.
			if(st_data.BookNo.Count >= 2){
				model = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<BookIcon>(two_icon);
				
				//テクスチャ対応
				model.ChangeImage(st_data.BookNo[0], st_data.BookNo[1], TexList);
			} else {
				model = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<BookIcon>(one_icon);
				
				//テクスチャ対応
				model.ChangeImage(st_data.BookNo[0], TexList);
			}
			
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(Rot.transform, model.transform);
			
			model.transform.localRotation = Quaternion.Euler(0, angle * i, 0);
			model.Init((Define.eStory)i);
			BookIconList.Add(model);
			// Indices 0 to 4 each get their own overlay sprite, and every later index shares
			// story_5. For example, index 7 loads story_5.
			if(i < 5){
				MsgOverSprite.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite("story_"+i.ToString(), FilterMode.Bilinear));
			} else {
				MsgOverSprite.Add(SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite("story_"+5.ToString(), FilterMode.Bilinear));
			}
			
			if(Time.realtimeSinceStartup - time >= 0.016f){
				yield return null;
				time = Time.realtimeSinceStartup;
			}
		}
		
		// If cnt was 6 and one story row was missing, 5 books remain and are respaced at 72
		// degrees each.
		CreateModeCnt = BookIconList.Count;
		angle = 360f / CreateModeCnt;
		for (int j = 0; j < CreateModeCnt; j++){
			BookIconList[j].transform.localRotation = Quaternion.Euler(0, angle * j, 0);
		}
		
		// The templates are only needed for cloning, so they are removed once every clone exists.
		GameObject.DestroyImmediate(one_icon.gameObject);
		GameObject.DestroyImmediate(two_icon.gameObject);
		yield break;
	}
	
	/// <summary>
	/// Pairs the numbers 31 to 43 with their book_d textures, so ChangeImage can look a texture up
	/// by number.
	/// </summary>
	private void LoadTexComp(){
		TexList.Add(new IndexTex(31, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d31", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(32, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d32", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(33, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d33", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(34, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d34", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(35, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d35", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(36, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d36", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(37, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d37", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(38, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d38", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(39, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d39", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(40, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d40", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(41, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d41", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(42, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d42", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
		TexList.Add(new IndexTex(43, SingletonMonoBehaviour<MaterialMgr>.Instance.LoadTex("book_d43", FilterMode.Bilinear, TextureWrapMode.Clamp, false)));
	}
	
	//初期化
	private void Awake()
	{		
		// The turn starts at zero yaw with the first book selected.
		ModeRotY.Set(0);
		ModeSelCur = 0;
	}
		
	/// <summary>
	/// Frees the sprites, textures and asset bundle that CreateIcon loaded.
	/// </summary>
	public override void Remove(){
		base.Remove();
		SingletonMonoBehaviour<cGameMgr>.Instance.DestroySprite(MsgOverSprite);
		SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(TexList);
		SingletonMonoBehaviour<MaterialMgr>.Instance.RemoveAssetBundle("book");
	}
		
	//回転させる
	void Update()
	{		
		//キー入力後一定時間はキー入力を受けとらない
		if(Wait > 0.0f){
			// ShowBook sets Wait; the frame ends here until Wait counts down to zero, so the turn
			// below does not advance meanwhile.
			Wait -= SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate;
			return;
		}
			
		//回転中
		if(!ModeRotY.IsStop()){
			ModeRotY.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			Rot.transform.localRotation = Quaternion.Euler(0, ModeRotY.Get(), 0);
		}
	}
	
	//位置にあるMode番号を更新
	private void AddModeSelCur(int add_cur)
	{
		// Wraps at both ends: with 5 books, 4 + 1 gives 0 and 0 - 1 gives 4.
		ModeSelCur += add_cur;
		if(ModeSelCur < 0){
			ModeSelCur = CreateModeCnt-1;
		} else if(ModeSelCur >= CreateModeCnt){
			ModeSelCur = 0;
		}
		
		// The description and overlay always follow the new index.
		SetMsg();
	}
	
	//ブック選択表示
	public void ShowBook(){
		// Turns input on before the books appear.
		StartMode();
		for(int i=0; i < BookIconList.Count; i++){
			BookIconList[i].Show();
		}
		Wait = 0.1f;
		
		SetMsg();
	}
	
	//ブック選択終了
	public void HideBook(){
		DeActiveMode();
		for(int i=0; i < BookIconList.Count; i++){
			BookIconList[i].Hide();
		}
	}
	
	//ブック決定
	private void SelectBook(){
		// A locked story shows the message window and shrinks the book back instead of selecting
		// it.
		if(SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsOpenStory(BookIconList[ModeSelCur].StoryIndex) == true){
			// No selection is made while the menu is already heading to battle.
			if(mMenuMgr.IstoBtl == true){
				return;
			}
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayEnterSE();
			SelectStory = BookIconList[ModeSelCur].StoryIndex;
			// Input is turned off here; PrevMode turns it back on when the next screen returns.
			EndMode();
			
			//未クリアの場合は訓練モードへ飛ばさない
			if(mMenuMgr.SelectedMode == 0 && SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsClearStory(BookIconList[ModeSelCur].StoryIndex) == false){
				BookIconList[ModeSelCur].EnterScale();
				mMenuMgr.NoTrainSelect(SelectStory);
			} else {
				// Moves the chosen book to z 54.5 over 0.5 seconds; PrevMode moves it back.
				BookIconList[ModeSelCur].GoPosZ(54.5f, 0.5f);
				mMenuMgr.mLED.ChangeText(mMenuMgr.mMenuMode.ModeSelCur, SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(3, 10));
				mMenuMgr.toTrainSelect(SelectStory);
				
			}
		} else {
			SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.Show();
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayAssertSE();
			BookIconList[ModeSelCur].CanselScale();
		}
	}
	
	/// <summary>
	/// モードセレクトの画像/文章下にある説明文の言語変更
	/// </summary>
	private void SetMsg(){
		// With SelectedMode 0 the message row equals the story index; otherwise it is offset by
		// 30, so story 2 uses row 32.
		if(mMenuMgr.SelectedMode == 0){
			SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.SetMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(5, (int)BookIconList[ModeSelCur].StoryIndex));
		} else {
			SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.SetMsg(SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(5, (int)BookIconList[ModeSelCur].StoryIndex + 30));
		}
		
		SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.SetEnd();

		// The overlay sprite is only set when the message window has an overlay; it uses the same
		// index as the book list.
		if(SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.mOver != null){
			SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.mOver.OverSprite.sprite2D = MsgOverSprite[ModeSelCur];
			SingletonMonoBehaviour<cGameMgr>.Instance.mMsgWnd.mOver.OverSprite.MakePixelPerfect();
		}
	}
	
	//左キー
	public override bool OnLeft()
	{
		// An open child screen takes the input first; false returned while this screen is inactive
		// leaves the key unhandled.
		if(ChildTree != null){
			return ChildTree.OnLeft();
		}
		if(IsActiveMode() == false){
			return false;
		}


		// A left press moves to the next index and turns Rot by minus one angle step.
		AddModeSelCur(1);
		to -= angle;
			
		float before = ModeRotY.Get();
		// Shifts both ends by 360 so the target stays above -360 and the turn keeps its span. For
		// example, with a 72-degree step a target of -396 becomes -36.
		if(to < -360){
			to += 360;
			before += 360;
		}

		// A new 0.5-second turn starts from wherever the last one had reached.
		ModeRotY.Set(cInter.eInter.eSub, before, to, 0.5f);
		Rot.transform.localRotation = Quaternion.Euler(0, ModeRotY.Get(), 0);
			
		SingletonMonoBehaviour<cGameMgr>.Instance.PlaySelectSE();
		return true;
	}
		
	//右キー
	public override bool OnRight()
	{
		if(ChildTree != null){
			return ChildTree.OnRight();
		}
		if(IsActiveMode() == false){
			return false;
		}


		// The mirror of OnLeft: the previous index, a plus-one step, and a wrap above 360.
		AddModeSelCur(-1);
		to += angle;
			
		float before = ModeRotY.Get();
		if(to > 360){
			to -= 360;
			before -= 360;
		}

		ModeRotY.Set(cInter.eInter.eSub, before, to, 0.5f);
		Rot.transform.localRotation = Quaternion.Euler(0, ModeRotY.Get(), 0);
			
		SingletonMonoBehaviour<cGameMgr>.Instance.PlaySelectSE();
		return true;
	}
		
	//Enter
	public override bool OnEnter()
	{
		if(ChildTree != null){
			return ChildTree.OnEnter();
		}
		if(IsActiveMode() == false){
			return false;
		}
		
		// SelectBook handles both locked and unlocked stories, so the key counts as handled either
		// way.
		SelectBook();
		return true;
	}
		
	//Cancel
	public override bool OnReturn()
	{
		if(ChildTree != null){
			return ChildTree.OnReturn();
		}
		if(IsActiveMode() == false){
			return false;
		}
		
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayCanselSE();
		
		// Hides the books and turns input off before the menu goes back.
		HideBook();
		mMenuMgr.PrevMode(0);
		return true;
	}
	
	/// <summary>
	/// Called when a child screen closes: the book moves back, input returns here, and the
	/// description is refreshed.
	/// </summary>
	public void PrevMode(){
		BookIconList[ModeSelCur].BackPosZ(0.5f);
		ChildTree = null;
		StartMode();
		SetMsg();
	}
}
