using UnityEngine;

/// <summary>
/// BookSelect.csに利用しているデータまとめ
/// </summary>
 
/// <summary>
/// マテリアルとINDEXを紐づけるクラス
/// </summary>
public class IndexTex
{
	public int index;	//INDEX
	public Texture2D tex;	//テクスチャ
	
	/// <summary>
	/// The index is the number that book data uses to pick this texture.
	/// </summary>
	public IndexTex(int i, Texture2D t)
	{
		index = i;
		tex = t;
	}
	
	public void Remove(){
		SingletonMonoBehaviour<cGameMgr>.Instance.DestroyTex(tex);
	}
}
