/*
 * Runs the key binding window for pad 0. A binding button sets GetKey to a slot number from 1 to 6
 * and opens the input dialog; while GetKey is above 0, Update polls the controller, and SetKey
 * writes the pressed key into that slot of mKeyData[GetPad], refreshes the labels and closes the
 * dialog. Opening and closing go through UIBlockedCall with a 0.1-second delay, split into a
 * caller and an underscore method that does the actual change. Show must be called first, because
 * it supplies the callback that _OnClose invokes. Every frame, the three CrossKey panels show pad
 * 0's digital, left and right axes.
 */
using UnityEngine;
using System;

/// <summary>
/// キーコンフィグメインWND
/// </summary>
public class KeyConfigUI : UIInputTree
{
	//ケース開閉ビュー
	public GameObject InputTree;
	/// <summary>
	/// Stick check dialog that holds Cross1 to Cross3.
	/// </summary>
	public GameObject KeyTree;
	public UILabel WndLabel;
	public UI_OverBtn CloseBtn;
	public UI_OverBtn DefaultBtn;
	public UI_OverBtn SaveBtn;
	
	//変更ボタン、ボタンマーク
	public UI_OverBtn ABtn;
	public UI_OverBtn BBtn;
	public UI_OverBtn CBtn;
	public UI_OverBtn LBtn;
	public UI_OverBtn RBtn;
	public UI_OverBtn SkipBtn;
	public UI_OverBtn KeyBtn;
	
	//変更ケース開閉ビュー
	public UILabel InputLabel;
	public UILabel KeyWndLabel;
	public UI_OverBtn InputCloseBtn;
	public UI_OverBtn KeyCloseBtn;
	
	//キー名表示
	public UILabel ABtnLabel;
	public UILabel BBtnLabel;
	public UILabel CBtnLabel;
	public UILabel LBtnLabel;
	public UILabel RBtnLabel;
	public UILabel SkipBtnLabel;
	//クロスキー
	public CrossKey Cross1;
	public CrossKey Cross2;
	public CrossKey Cross3;
	
	//入力待ち状態（-1は入力無、1～6は入力待ち）
	public int GetKey = -1;
	
	//入力キー
	private KeyCode get_keycode;
	
	//取っているパッド番号
	public int GetPad;
	
	//閉じた後のコール
	private Action CloseCallBack;
	
	/// <summary>
	/// 言語変更
	/// </summary>
	public void ChangeLanguage(){
		CloseBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 13);
		DefaultBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 18);
		SaveBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 12);
		
		WndLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 35);
		ABtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 36);
		BBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 37);
		CBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 38);
		LBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 39);
		RBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 40);
		SkipBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 41);
		KeyBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 45);
		InputLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 42);
		KeyWndLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 46);
		
		InputCloseBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 13);
		KeyCloseBtn.BtnLabel.text = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 13);
		
		Cross1.ChangeLanguage(0);
		Cross2.ChangeLanguage(1);
		Cross3.ChangeLanguage(2);
	}
	
	/// <summary>
	/// 開始時
	/// </summary>
	void Awake(){
		CloseBtn.HoverChkPressEvent = OnClose;
		DefaultBtn.HoverChkPressEvent = OnDefault;
		SaveBtn.HoverChkPressEvent = OnSave;
		
		ABtn.HoverChkPressEvent = OnSpeedBtn;
		BBtn.HoverChkPressEvent = OnBrakeBtn;
		CBtn.HoverChkPressEvent = OnEBrakeBtn;
		LBtn.HoverChkPressEvent = OnLDriftBtn;
		RBtn.HoverChkPressEvent = OnRDriftBtn;
		SkipBtn.HoverChkPressEvent = OnSkipBtn;
		
		KeyBtn.HoverChkPressEvent = OnKeyBtn;
		
		InputCloseBtn.HoverChkPressEvent = CloseInputWnd;
		KeyCloseBtn.HoverChkPressEvent = CloseKeyDlg;
	}
	
	/// <summary>
	/// キーの表示を更新
	/// </summary>
	private void UpdateText()
	{
		// An out-of-range pad index logs an error and leaves the labels unchanged.
		if(GetPad < 0 || GetPad >= SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData.Length){
			Debug.LogError("UpdateText Err!!");
			return;
		}
		KeyData ref_dat = SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[GetPad];

		LBtnLabel.text = ref_dat.LDrift.ToString();
		RBtnLabel.text = ref_dat.RDrift.ToString();
		ABtnLabel.text = ref_dat.SpeedUp.ToString();
		BBtnLabel.text = ref_dat.Breake.ToString();
		CBtnLabel.text = ref_dat.EBreake.ToString();
		SkipBtnLabel.text = ref_dat.StartKey.ToString();
	}
	
	//入力
	void Update()
	{
		//入力待ち中なら
		if(GetKey > 0){
			// Only slot numbers above 0 poll; -1 and 0 both mean idle.
			GetKeyMode();
		}

		//クロスキーを更新
		Cross1.Chk(SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Digital);
		// The panels always show pad 0, whatever GetPad holds.
		Cross2.Chk(SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Left);
		Cross3.Chk(SingletonMonoBehaviour<cGameMgr>.Instance.mControll.mPadAxis[0].Right);
	}
	
	/// <summary>
	/// 入力チェック
	/// </summary>
	private void GetKeyMode(){
		//入力チェック

		get_keycode = SingletonMonoBehaviour<cGameMgr>.Instance.mControll.ChkInput();
		
		// Mouse buttons are skipped, so a click on the dialog cannot become a binding; the wait
		// goes on.
		if(get_keycode >= KeyCode.Mouse0 && get_keycode <= KeyCode.Mouse6){
			//マウスは反応を受けつけない
			return;
		}
		
		// KeyCode 0 is None, meaning nothing was pressed this frame.
		if(get_keycode != 0){
			SetKey();
		}
	}
	
	/// <summary>
	/// 参照内容にあわせてボタン設定をセットする
	/// </summary>
	private void SetKey(){
		// Setting GetKey to 0 stops the polling in Update.
		if(GetPad < 0 || GetPad >= SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData.Length){
			Debug.LogError("UpdateText Err!!");
			GetKey = 0;
			return;
		}
		
		// Escape cancels and leaves the current binding unchanged.
		if(get_keycode == KeyCode.Escape){
			EndKeyWait();
			return;
		}
		
		KeyData ref_dat = SingletonMonoBehaviour<cGameMgr>.Instance.mKeyData[GetPad];
		// Slot 1 is left drift, 2 right drift, 3 speed up, 4 brake, 5 the E brake, and 6 the start
		// key, matching the numbers the On...Btn handlers assign.
		switch(GetKey){
			case 1:
				ref_dat.LDrift = get_keycode;
			break;
			case 2:
				ref_dat.RDrift = get_keycode;
			break;
			case 3:
				ref_dat.SpeedUp = get_keycode;
			break;
			case 4:
				ref_dat.Breake = get_keycode;
			break;
			case 5:
				ref_dat.EBreake = get_keycode;
			break;
			case 6:
				ref_dat.StartKey = get_keycode;
			break;
		}

		UpdateText();

		// EndKeyWait also closes the input dialog, ending the capture.
		EndKeyWait();
	}
	
	/// <summary>
	/// キー入力待ちを終える
	/// </summary>
	private void EndKeyWait(){
		// CloseInputWnd then sets GetKey to -1.
		GetKey = 0;
		CloseInputWnd();
	}
	
	//入力キー変更ダイアログを開く
	private void OpenInput(){
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		// The dialog appears after a 0.1-second delay.
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OpenInput);
	}
	
	/// <summary>
	/// 実際のUIを開く
	/// </summary>
	private void _OpenInput(){
		InputTree.SetActive(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
	}
	
	/// <summary>
	/// 入力キー変更ダイアログを閉じる
	/// </summary>
	private void CloseInputWnd()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _CloseInputWnd);
		// Polling stops at once, even though the dialog hides only after the delay.
		GetKey = -1;
	}
		
	/// <summary>
	/// 入力キー変更ダイアログを閉じる
	/// </summary>
	private void _CloseInputWnd()
	{
		InputTree.SetActive(false);
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIClose();
	}
	
	//クロスキーチェック
	private void OpenKeyDlg(){
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OpenKeyDlg);
	}
	
	/// <summary>
	/// クロスキーダイアログを開く
	/// </summary>
	private void _OpenKeyDlg(){
		KeyTree.SetActive(true);
		// Each panel reads its own axis flags, 0 to 2, when the dialog opens.
		Cross1.Show(0);
		Cross2.Show(1);
		Cross3.Show(2);
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
	}
	
	/// <summary>
	/// クロスキーチェックを閉じる
	/// </summary>
	private void CloseKeyDlg()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _CloseKeyDlg);
		GetKey = -1;
	}
		
	/// <summary>
	/// クロスキーダイアログを閉じる
	/// </summary>
	private void _CloseKeyDlg()
	{
		KeyTree.SetActive(false);
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIClose();
	}
	
	/// <summary>
	/// 表示開始
	/// </summary>
	public void Show(Action close_cb)
	{
		// Every opening starts on pad 0 with no capture pending.
		GetPad = 0;
		GetKey = -1;

		UpdateText();
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIOpen();
		// Kept until _OnClose invokes it.
		CloseCallBack = close_cb;
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 終了方向へ
	/// </summary>
	void OnClose()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		SingletonMonoBehaviour<cGameMgr>.Instance.UIBlockedCall(0.1f, _OnClose);
		
	}
	
	void _OnClose(){
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIClose();
		gameObject.SetActive(false);
		
		// Runs after the window is hidden, so the caller gets control back with it closed.
		CloseCallBack();
	}
	
	/// <summary>
	/// Escapeが押された
	/// </summary>
	public override bool OnReturn()
	{
		// While the input dialog is open, Escape is only consumed here; the polling in SetKey
		// reads it as a cancel.
		if(InputTree.activeInHierarchy == true){
			return true;
		}
		
		if(ChildTree != null){
			return ChildTree.OnReturn();
		}
		OnClose();
		return true;
	}
		
	/// <summary>
	/// Lドリフト入力変更ボタンを押した
	/// </summary>
	private void OnLDriftBtn()
	{
		// A second binding press is ignored while a capture is pending.
		if(GetKey > 0){
			return;
		}
		GetKey = 1;
		OpenInput();
	}
		
	/// <summary>
	/// Rドリフト入力変更ボタンを押した
	/// </summary>
	private void OnRDriftBtn()
	{
		if(GetKey > 0){
			return;
		}
		GetKey = 2;
		OpenInput();
	}
		
	/// <summary>
	/// 加速入力変更ボタンを押した
	/// </summary>
	private void OnSpeedBtn()
	{
		if(GetKey > 0){
			return;
		}
		GetKey = 3;
		OpenInput();
	}
		
	/// <summary>
	/// 減速入力変更ボタンを押した
	/// </summary>
	private void OnBrakeBtn()
	{
		if(GetKey > 0){
			return;
		}
		GetKey = 4;
		OpenInput();
	}
	
	/// <summary>
	/// EBreake入力変更ボタンを押した
	/// </summary>
	private void OnEBrakeBtn()
	{
		if(GetKey > 0){
			return;
		}
		GetKey = 5;
		OpenInput();
	}
	
	/// <summary>
	/// スキップ入力変更ボタンを押した
	/// </summary>
	private void OnSkipBtn()
	{
		if(GetKey > 0){
			return;
		}
		GetKey = 6;
		OpenInput();
	}
	
	/// <summary>
	/// データを初期化ボタンを押したら
	/// </summary>
	private void OnDefault(){
		SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISelect();
		// The labels are redrawn so they show the restored defaults.
		SingletonMonoBehaviour<cGameMgr>.Instance.InitKeyData();
		UpdateText();
	}
	
	/// <summary>
	/// データを保存ボタンを押したら
	/// </summary>
	private void OnSave(){
		// On success it plays the save sound and shows menu message 206; otherwise it plays a beep
		// and shows message 202.
		if(SingletonMonoBehaviour<cGameMgr>.Instance.SaveKeyconfig() == true){
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayUISave();
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 206);
		} else {
			SingletonMonoBehaviour<cGameMgr>.Instance.PlayUIBeep();
			SingletonMonoBehaviour<cGameMgr>.Instance.SetMsg(Define.eSysMsgType.MenuMsg, 202);
		}
	}
	
	/// <summary>
	/// キーアサインボタンを押したら
	/// </summary>
	private void OnKeyBtn(){
		// The stick dialog cannot open while a key capture is pending.
		if(GetKey > 0){
			return;
		}
		OpenKeyDlg();
	}
}
