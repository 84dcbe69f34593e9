/*
 * Shows one stick axis's settings as three toggles (enabled, invert X, invert Y) and a marker that
 * follows live stick input. Show reads the three flags for an axis from cGameMgr, and each button
 * press flips its toggle and writes the flag straight back. LockTree is shown while the axis is
 * switched off. ChangeLanguage sets the labels, and Chk moves the Top marker.
 */
using UnityEngine;

/// <summary>
/// クロスキー表示
/// </summary>
public class CrossKey : MonoBehaviour
{
	/// <summary>
	/// 背景テクスチャ
	/// </summary>
	public UI2DSprite	BG;
	
	/// <summary>
	/// クロスキーの中枢部
	/// </summary>
	public UI2DSprite	Top;
	
	/// <summary>
	/// 動作チェック
	/// </summary>
	public UI_TogleBtn	ON_OFF;
	
	/// <summary>
	/// X軸反転
	/// </summary>
	public UI_TogleBtn	X_Invert;
	
	/// <summary>
	/// Y軸反転
	/// </summary>
	public UI_TogleBtn	Y_Invert;
	
	/// <summary>
	/// 動作チェックが入った場合に表示する物体
	/// </summary>
	public GameObject	LockTree;
	
	/// <summary>
	/// 何番目
	/// </summary>
	public int Axis_Index;
	
	/// <summary>
	/// 中枢部の位置
	/// </summary>
	private Vector3 pos = Vector3.zero;
	
	/// <summary>
	/// 起動時
	/// </summary>
	void Awake()
	{
		// The buttons call these handlers when pressed; they are assigned once, when the object
		// wakes.
		ON_OFF.HoverChkPressEvent = OnChkToggle;
		X_Invert.HoverChkPressEvent = OnXToggle;
		Y_Invert.HoverChkPressEvent = OnYToggle;
	}
	
	/// <summary>
	/// 表示開始
	/// </summary>
	public void Show(int axis_index)
	{
		//表示対象を記憶
		Axis_Index = axis_index;
		
		//データを取得、状態セット
		ON_OFF.Set(SingletonMonoBehaviour<cGameMgr>.Instance.GetAxisChk(Axis_Index), 0);
		// A duration of 0 sets the stored state at once, unlike the 0.3-second change on a press.
		X_Invert.Set(SingletonMonoBehaviour<cGameMgr>.Instance.GetAxisX(Axis_Index), 0);
		Y_Invert.Set(SingletonMonoBehaviour<cGameMgr>.Instance.GetAxisY(Axis_Index), 0);
			
		//動作チェックが無い場合は表示を隠す
		LockTree.SetActive(!ON_OFF.ToggleFlg);
	}
	
	/// <summary>
	/// 言語変更
	/// </summary>
	public void ChangeLanguage(int axis_index)
	{
		Axis_Index = axis_index;
			
		// Built from the message prefix, the axis index, a space, and the on or off word. For axis
		// 1 that is prefix + "1 " + the on word.
		ON_OFF.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 47) + Axis_Index.ToString() + " " + SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		ON_OFF.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 47) + Axis_Index.ToString() + " " + SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		ON_OFF.ChangeLanguage();
		
		// The invert labels have no axis number and no space between their parts.
		X_Invert.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 48) + SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		X_Invert.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 48) + SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		X_Invert.ChangeLanguage();

		Y_Invert.OnStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 49) + SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 9);
		Y_Invert.OffStr = SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 49) + SingletonMonoBehaviour<cGameMgr>.Instance.SearchSysMsgString(2, 10);
		Y_Invert.ChangeLanguage();
	}
	
	/// <summary>
	/// 動作チェックを入れるボタンを押したら
	/// </summary>
	private void OnChkToggle(){
		// Flips the toggle with a 0.3-second change, then saves the new state.
		if(ON_OFF.ToggleFlg){
			ON_OFF.Set(false, 0.3f);
		} else {
			ON_OFF.Set(true, 0.3f);
		}
		
		// Saved for the axis given to the last Show or ChangeLanguage call.
		SingletonMonoBehaviour<cGameMgr>.Instance.SetAxisChk(Axis_Index, ON_OFF.ToggleFlg);
		LockTree.SetActive(!ON_OFF.ToggleFlg);
	}
	
	/// <summary>
	/// X軸反転ボタンを押したら
	/// </summary>
	private void OnXToggle(){
		if(X_Invert.ToggleFlg){
			X_Invert.Set(false, 0.3f);
		} else {
			X_Invert.Set(true, 0.3f);
		}
		
		// Only the flag is stored here; LockTree depends on the enabled toggle alone.
		SingletonMonoBehaviour<cGameMgr>.Instance.SetAxisX(Axis_Index, X_Invert.ToggleFlg);
	}
	
	/// <summary>
	/// Y軸反転ボタンを押したら
	/// </summary>
	private void OnYToggle(){
		if(Y_Invert.ToggleFlg){
			Y_Invert.Set(false, 0.3f);
		} else {
			Y_Invert.Set(true, 0.3f);
		}
		
		SingletonMonoBehaviour<cGameMgr>.Instance.SetAxisY(Axis_Index, Y_Invert.ToggleFlg);
	}
	
	/// <summary>
	/// 中枢部を動かす
	/// </summary>
	/// <param name="key_input">書き込む値、-1.0～1.0</param>
	public void Chk(Vector2 key_input){
		// Keeps the current z and replaces x and y. Input (0.5, 1) moves Top to x 5, y -10, so
		// positive y draws downward.
		pos = Top.transform.localPosition;
		pos.x = key_input.x * 10;
		pos.y = key_input.y * -10;
		Top.transform.localPosition = pos;
	}
}
