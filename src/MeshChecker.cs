/*
 * Inspector tool that runs FlexMeshData's steps on mFlexMesh one button at a time; each Button
 * attribute names the private method it calls. _Chk builds the data with a mesh copy, _SubZ splits
 * at SubZ, _ChkTryGrp pairs near and far vertices, _SetZPos moves the far group to z 5 and uploads
 * it, and _Render shows the copy with the source materials. The later steps do nothing until _SubZ
 * has produced two groups.
 */
using UnityEngine;

public class MeshChecker : MonoBehaviour
{
	public FlexMesh mFlexMesh;
	
	[Button("Init", "初期化")]
    public int _init;
	/// <summary>
	/// Runs the steps in the order they depend on, without _SetZPos.
	/// </summary>
	public void Init()
    {
		_Chk();
		_SubZ();
		_ChkTryGrp();
		_Render();
    }

	[Button("_Chk", "チェック")]
    public int _chk;
	public float SubZ = 1.0f;
	[Button("_SubZ", "Z軸分割")]
    public int _subz;

	[Button("_ChkTryGrp", "隣接グループチェック")]
    public int _chk_try_grp;
	[Button("_SetZPos", "Z軸奥グループ移動")]
    public int _setzpos;
	[Button("_Render", "描画")]
    public int _render;
	
	private GUIStyle style = new GUIStyle();
	public bool IsDrawLine;
	private Vector3 offset = Vector3.zero; 

	public FlexMeshData mFlexMeshData;
    public int VertexIndex;
    
    public int AdTryGroupIndex;

    public MeshFilter mFil;
    public MeshRenderer mRen;

    private void _Render()
    {
		if( mFlexMeshData == null )
		    return;

        // Shows the cloned mesh, so _SetZPos never alters the source mesh asset.
        mFil.mesh = mFlexMeshData.mMesh;
		mRen.materials = mFlexMesh.MatList.ToArray();
		IsDrawLine = false;
    }
    
	private void _Chk()
	{
		if( mFlexMesh == null ) 
		    return;
		if( mFlexMeshData == null )
		    mFlexMeshData = new FlexMeshData();
		// true copies the mesh, so _Render and UpdateVertex in _SetZPos have a mesh to work on.
		mFlexMeshData.Create(mFlexMesh,  true);
		IsDrawLine = true;
	}
	private void _SubZ()
	{
		if( mFlexMesh == null || mFlexMeshData == null ) 
		    return;
		mFlexMeshData.SubZ(SubZ);
	}
	private void _SetZPos()
	{
		if( mFlexMesh == null || mFlexMeshData == null || mFlexMeshData.TriGroup.Count < 2 ) 
		    return;
		mFlexMeshData.SetZPos(5.0f);
		mFlexMeshData.UpdateVertex();
	}
	private void _ChkTryGrp()
	{
		if( mFlexMesh == null || mFlexMeshData == null || mFlexMeshData.TriGroup.Count < 2 ) 
		    return;
		mFlexMeshData.ChkTryGrp();
	}

}
