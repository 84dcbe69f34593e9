using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//ステージ読み込み中にフェードで見せる画像 (バンドル名と画像名)
public class FadeImage
{
	/// <summary>
	/// Holds a bundle name, not a loaded AssetBundle.
	/// </summary>
	public string ab;			//バンドル
	public string res_name;		//画像
}
