/*
 * Base for nested UI input handlers. Each node may hold one ChildTree, and every directional,
 * enter, return and button call is forwarded down the chain, so only the deepest node answers,
 * returning true by default. SetChild raises the child's panels above this node's first panel and
 * hands the shared BG sprite down, and DelChild takes it back. ChildPanel must be filled by
 * SearchPanel before SetParentPanel is called on a node, since that loop reads its Length.
 */
using UnityEngine;

//============================================================
// UI入力をTree構造で行う物
//============================================================
public class UIInputTree : MonoBehaviour
{
	public enum eMode
	{
		eMode_Start = 0,
		eMode_End = 1,
		eMode_DeActive = -1,
	};

	public UIPanel		ParentPanel = null;
	public UIPanel[]	ChildPanel = null;
	public UI2DSprite	BG = null;
	/// <summary>
	/// Its ButtonAttribute names SearchPanel as the function, with 初期化 as the label.
	/// </summary>
	[Button("SearchPanel", "初期化")]public int _search_panel = 0;
	/// <summary>
	/// Starts at 0, which equals eMode_Start, so a new node counts as active.
	/// </summary>
	public int			mMode = 0;

	//=========================================================
	public UIInputTree	ChildTree = null;

	//=========================================================
	// Panelを探して設定
	public void SearchPanel()
	{
		// Child panels are ordered after the parent. For example, parent depth 5 gives children
		// depths 15, 16 and 17, and sortingOrder follows the same pattern.
		ChildPanel = transform.GetComponentsInChildren<UIPanel>();
		if( ParentPanel != null )
		{
			for( int i = 0; i < ChildPanel.Length; ++i )
			{
				ChildPanel[i].depth = ParentPanel.depth + 10 + i;	
				ChildPanel[i].sortingOrder = ParentPanel.sortingOrder + 10 + i;
			}
		}
	}

	// 親パネルを設定
	public void SetParentPanel( UIPanel parent )
	{
		ParentPanel = parent;
		if( ParentPanel != null )
		{
			for( int i = 0; i < ChildPanel.Length; ++i )
			{
				ChildPanel[i].depth = ParentPanel.depth + 10 + i;	
				ChildPanel[i].sortingOrder = ParentPanel.sortingOrder + 10 + i;
			}
		}
	}

	// Childを設定
	public void SetChild( UIInputTree child )
	{
		ChildTree = child;
		if( ChildTree == null )
		{
			Debug.LogError( "Child Null!!" );
			return;
		}

		// The child's panels are stacked above this node's first panel, when it has one.
		if( ChildPanel != null )
		{
			if( ChildPanel.Length > 0 )
			{
				ChildTree.SetParentPanel( ChildPanel[0] );
			}
		}

		// BG is reparented under the child's first panel, or the child itself, at z = 10, and
		// ownership passes to the child. Clearing it here keeps a single holder along the chain.
		if( BG != null )
		{
			if( ChildTree.ChildPanel != null && ChildTree.ChildPanel.Length > 0 )
			{
				cGameMgr.Instance.InitTransform( ChildTree.ChildPanel[0].transform, BG.transform );
			}
			else
			{
				cGameMgr.Instance.InitTransform( ChildTree.transform, BG.transform );
			}	
			BG.transform.localPosition = new Vector3(0,0,10);
			ChildTree.BG = BG;
			BG.enabled = false;
			BG.enabled = true;
			BG = null;
		}
	}

	/// <summary>
	/// Reclaims BG from the child, reparents it under this node the same way SetChild did, then
	/// unlinks the child.
	/// </summary>
	public void DelChild()
	{	
		if( ChildTree != null )
		{
			if( ChildTree.BG != null )
			{
				BG = ChildTree.BG;
				ChildTree.BG = null;

				if( ChildPanel != null && ChildPanel.Length > 0 )
				{
					cGameMgr.Instance.InitTransform( ChildPanel[0].transform, BG.transform );					
				}
				else
				{
					cGameMgr.Instance.InitTransform( transform, BG.transform );
				}

				BG.transform.localPosition = new Vector3(0,0,10);
				BG.enabled = false;
				BG.enabled = true;
			}
			ChildTree = null;
		}
	}

	/// <summary>
	/// Overrides that handle input should keep this forwarding so an open child still receives it
	/// first.
	/// </summary>
	public virtual bool		OnLeft(){
		if( ChildTree != null ){
			return ChildTree.OnLeft();
		}
		return true;	
	}
	public virtual bool		OnRight(){
		if( ChildTree != null ){
			return ChildTree.OnRight();		
		}
		return true;	
	}
	public virtual bool		OnUp(){
		if( ChildTree != null ){
			return ChildTree.OnUp();		
		}		
		return true;	
	}
	public virtual bool		OnDown(){
		if( ChildTree != null ){
			return ChildTree.OnDown();		
		}
		return true;	

	}
	public virtual bool		OnEnter(){
		if( ChildTree != null ){
			return ChildTree.OnEnter();		
		}
		return true;	

	}
	public virtual bool		OnReturn(){
		if( ChildTree != null ){
			return ChildTree.OnReturn();		
		}
		return true;	
	}
	public virtual bool		OnBtn( int btn_index ){
		if( ChildTree != null ){
			return ChildTree.OnBtn( btn_index );		
		}
		return true;	
	}

	/// <summary>
	/// Only eMode_Start counts as active. End and DeActive both make IsActiveMode false.
	/// </summary>
	public void StartMode(){ mMode = (int)eMode.eMode_Start; } 
	public void EndMode(){ mMode = (int)eMode.eMode_End; } 
	public void DeActiveMode(){ mMode = (int)eMode.eMode_DeActive; }
	public bool IsActiveMode(){ return (mMode == (int)eMode.eMode_Start); }

	public virtual void Remove()
	{
	}
}
