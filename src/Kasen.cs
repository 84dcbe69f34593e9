using UnityEngine;

/*
架線
EndPos（隣の架線柱の取り付け位置）へ向けて張り、長さを合わせる
*/
public class Kasen : MonoBehaviour
{
	public Transform	EndPos;				// 張る先
	public float		BaseLength = 1f;	// スケール1の時の長さ

	/// <summary>
	/// Aims the wire at EndPos and stretches it along Z to reach it. Without EndPos the wire is
	/// left as it is.
	/// </summary>
	public void SetDir()
	{
		if( EndPos == null || BaseLength <= 0f )
		{
			return;
		}
		transform.LookAt( EndPos );
		Vector3 sc = transform.localScale;
		sc.z = Vector3.Distance( transform.position, EndPos.position ) / BaseLength;
		transform.localScale = sc;
	}
}
