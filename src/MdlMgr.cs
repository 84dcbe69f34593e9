using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
ステージモデル管理
ステージテーブルが名前を挙げるモデルを読み込んで、非表示の元データとして持つ
*/
public class MdlMgr : MonoBehaviour
{
	public List<GameObject>	MdlList = new List<GameObject>();		// 元データ（DataMgrが持つ）

	/// <summary>
	/// Loads the models named by the stage table: the ModelMgr on the table's object lists them.
	/// Each "mdl/&lt;name&gt;" bundle is loaded once into DataMgr; a name that still has no data
	/// afterwards keeps its slot as null, with an error logged, so indices stay in step.
	/// </summary>
	public IEnumerator CreateMdlList( StageTblMgr tbl )
	{
		DeleteMdlList();
		ModelMgr names = ( tbl != null ) ? tbl.GetComponent<ModelMgr>() : null;
		if( names == null )
		{
			yield break;
		}
		cGameMgr mgr = SingletonMonoBehaviour<cGameMgr>.Instance;
		for( int i = 0; i < names.ModelList.Count; i++ )
		{
			string mdl_name = names.ModelList[i];
			if( !mgr.mDataMgr.IsLoad( mdl_name ) )
			{
				yield return mgr.Loader.LoadAsync( "mdl/" + mdl_name, LoadComp );
			}
			GameObject p = mgr.mDataMgr.GetLoadData( mdl_name );
			if( p == null )
			{
				Debug.LogError( mdl_name + " Mdl Null!!" );
			}
			MdlList.Add( p );
			mgr.mLoadingBar.SetSub( (float)( i + 1 ) / names.ModelList.Count, 0.1f );
		}
	}

	// 読み込んだアセットを非表示の元データとしてDataMgrに登録
	void LoadComp( AssetBundleRequest req )
	{
		if( req == null || req.allAssets == null )
		{
			return;
		}
		for( int i = 0; i < req.allAssets.Length; i++ )
		{
			GameObject go = Instantiate( req.allAssets[i] ) as GameObject;
			if( go == null )
			{
				continue;
			}
			go.name = req.allAssets[i].name;
			SingletonMonoBehaviour<cGameMgr>.Instance.mDataMgr.AddData( go );
		}
	}

	/// <summary>
	/// Forgets the list. The templates stay in DataMgr, which releases them with the game data.
	/// </summary>
	public void DeleteMdlList()
	{
		MdlList.Clear();
	}
}
