/*
 * Holds a working copy of a FlexMesh's geometry and splits its vertices along z so that one part
 * can be pushed to a new depth. Create copies the parent mesh's vertex, index and UV arrays, can
 * also clone the mesh itself, and records each submesh's indices. SubZ then sorts the referenced
 * vertices into a near group 0 and a far group 1, and ChkTryGrp pairs near vertices with far ones
 * that share x and y. SetZPos edits the copied Vertex array, which reaches the cloned mesh only
 * when UpdateVertex is called. SubZ must run before ChkTryGrp or SetZPos, which return early while
 * fewer than two groups exist.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FlexMeshData
{
    public FlexMesh Parent;
    public Mesh mMesh;
    public Vector3[] Vertex;
    public int[] Triangle;
    public Vector2[] UV0;

    public int SubMeshCnt;
    public int VertexCnt;
    /// <summary>
    /// One entry per submesh, in submesh order, filled by Create.
    /// </summary>
    public List<TriangleData> SubMeshTryData = new List<TriangleData>();
    /// <summary>
    /// Filled by SubZ: index 0 holds vertices below the threshold and index 1 holds the rest.
    /// </summary>
    public List<TriangleGroup> TriGroup = new List<TriangleGroup>();
    /// <summary>
    /// One entry per distinct near vertex, built by ChkTryGrp.
    /// </summary>
    public List<AdjacentTriangleGroup> AdTryGroup = new List<AdjacentTriangleGroup>();


    public FlexMeshData New()
    {
        return new FlexMeshData();
    }

    /// <summary>
    /// Destroys only the cloned mesh held in mMesh; the parent's mesh is left alone.
    /// </summary>
    public void Remove()
    {
        if (mMesh != null)
        {
            Object.DestroyImmediate(mMesh);
            mMesh = null;
        }
        Vertex = null;
        Triangle=null;
        UV0 = null;
    }

    public void Create(FlexMesh parent, bool iscreate_mesh = true)
    {
        Parent = parent;
        
        if( mMesh != null )
            mMesh = null;
        
        // With iscreate_mesh false, mMesh stays null, so UpdateVertex does nothing later and only
        // the array copies are edited.
        if (iscreate_mesh)
            mMesh = Object.Instantiate(Parent.mMesh);
        
        VertexCnt = Parent.mMesh.vertexCount;
        SubMeshCnt = Parent.mMesh.subMeshCount; 
        // Mesh.vertices returns a new array, so edits to Vertex reach no mesh until UpdateVertex
        // assigns them.
        Vertex = Parent.mMesh.vertices;
        Triangle = Parent.mMesh.triangles;
        UV0 = Parent.mMesh.uv;
        
        SubMeshTryData.Clear();
        for (int i = 0; i < SubMeshCnt; i++)
        {
            TriangleData mTry = new TriangleData(i, Parent.mMesh.GetTriangles(i));
            SubMeshTryData.Add(mTry);
        }
    }

    
    
    public void SubZ(float z)
    {
        TriGroup.Clear();
        TriGroup.Add(new TriangleGroup());
        TriGroup.Add(new TriangleGroup());
        TriGroup[0].GroupIndex = 0;
        TriGroup[1].GroupIndex = 1;
        
        int vindex = -1;
        // Walks the flat index list, so a vertex shared by several triangles is added once per
        // use; both groups can hold duplicates.
        for (int i = 0; i < Triangle.Length; i++)
        {
            vindex = Triangle[i];
            // The test is strictly less than: with z = 1.0, a vertex at z 0.5 goes to group 0 and
            // one at exactly 1.0 goes to group 1.
            if( Vertex[vindex].z < z )
                TriGroup[0].TriangleIndex.Add(vindex);
            else
                TriGroup[1].TriangleIndex.Add(vindex);
        }
    }
    
    public void ChkTryGrp()
    {
        AdTryGroup.Clear();
        if( TriGroup.Count < 2 ) return;
        
        int vind;
        Vector3 mpos0, mpos1;
        bool is_race = false;
        for (int i = 0; i < TriGroup[0].TriangleIndex.Count; i++)
        {
            is_race = false;
            // Skips a near vertex that is already recorded, which drops the duplicates SubZ
            // produced.
            for (int j = 0; j < AdTryGroup.Count; j++)
            {
                if(AdTryGroup[j].TriangleIndex == TriGroup[0].TriangleIndex[i])
                {
                    is_race = true;
                    break;
                }
            }
            if( !is_race )
            {
                AdjacentTriangleGroup mAdTryGrp = new AdjacentTriangleGroup();
                mAdTryGrp.TriangleIndex = TriGroup[0].TriangleIndex[i];
                mpos0 = Vertex[mAdTryGrp.TriangleIndex];
                for (int j = 0; j < TriGroup[1].TriangleIndex.Count; j++)
                {
                    vind = TriGroup[1].TriangleIndex[j];
                    mpos1 = Vertex[vind];
                    // Needs exact float equality on x and y: near (2,3,0) pairs with far (2,3,5)
                    // but not with (2.0001,3,5).
                    if( mpos0.x == mpos1.x && mpos0.y == mpos1.y && mpos0.z != mpos1.z)
                    {
                        if(!mAdTryGrp.GrpIndex.Contains(vind))
                            mAdTryGrp.GrpIndex.Add(vind);
                    }
                }
                AdTryGroup.Add(mAdTryGrp);
            }
            
        }
    }
    public void SetZPos(float z)
    {
        if( TriGroup.Count < 2 ) return;
        
        int vind = -1;
        for (int i = 0; i < TriGroup[1].TriangleIndex.Count; i++)
        {
            vind = TriGroup[1].TriangleIndex[i];
            // Only far-group vertices move; a repeated index just sets the same value again.
            Vertex[vind].z = z;
        }
    }
    public void UpdateVertex()
    {
        if (mMesh == null)
            return;
        
        // Assigning Vertex replaces the whole vertex buffer. Normals and bounds are rebuilt
        // because moved vertices change both.
        mMesh.vertices = Vertex;
        mMesh.RecalculateNormals();
        mMesh.RecalculateBounds();
    }
    
    public Vector3 GetAdVertex(int triindex)
    {
        Debug.LogError("NoAdVertex "+triindex);
        return Vector3.zero;
    }



}



[System.Serializable]
public class TriangleData
{
    public int SubmeshIndex;
    public int[] Triangle;

    public TriangleData(int index, int[] trydata)
    {
        SubmeshIndex = index;
        Triangle = trydata;
    }
}
[System.Serializable]
public class TriangleGroup
{
    public int GroupIndex;
    public List<int> TriangleIndex = new List<int>();
}
[System.Serializable]
public class AdjacentTriangleGroup
{
    public int TriangleIndex;
    public List<int> GrpIndex = new List<int>();
}
