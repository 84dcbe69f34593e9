using System.Collections.Generic;
using UnityEngine;

/*
アンビエント管理
ステージに置いた建物、踏切、看板等(AmbObj)の一覧。RailMgrがステージを作る時に登録する
*/
public class AmbMgr : MonoBehaviour
{
	public List<AmbObj>	AmbList = new List<AmbObj>();

	/// <summary>
	/// Registers a placed ambient object: it learns its manager and collects its billboards.
	/// </summary>
	public void AddAmb( AmbObj obj )
	{
		if( obj == null )
		{
			Debug.LogError( "AddAmb Null!!" );
			return;
		}
		obj.SetAmbMgr( this );
		obj.GetKoukoku();
		AmbList.Add( obj );
	}

	/// <summary>
	/// Destroys every registered object that still exists and empties the list.
	/// </summary>
	public void DeleteAmbList()
	{
		for( int i = 0; i < AmbList.Count; i++ )
		{
			if( AmbList[i] != null )
			{
				DestroyImmediate( AmbList[i].gameObject );
			}
		}
		AmbList.Clear();
	}

	/// <summary>
	/// Called by AmbObj.UpdateChild after it has taken its parent's numbers: every object hung on
	/// obj takes obj's numbers in turn, so a change runs down the whole tree.
	/// </summary>
	public void UpdateChild( AmbObj obj )
	{
		for( int i = 0; i < AmbList.Count; i++ )
		{
			if( AmbList[i] != null && AmbList[i] != obj && AmbList[i].ParentAmb == obj )
			{
				AmbList[i].UpdateChild();
			}
		}
	}
}
