/*
 * Applies a box-limited dissolve effect to every material of the listed meshes. Start assigns the
 * dissolve and edge textures once. Update pushes the box's bounds, its inverse placement matrix
 * and the edge settings to each material every frame, so moving the box or changing these fields
 * takes effect live. An empty or missing mesh list deactivates the object instead.
 */
using UnityEngine;

public class RectDissolve : MonoBehaviour
{
    public MeshRenderer[] mMeshList;//ディゾルブメッシュ

    public BoxCollider box;//範囲指定オブジェクト(通常)
    public Bounds bounds;
    public bool invert;

    //ディゾルブテクスチャ
    public Texture texture1;
    public Vector2 texture1Offset;
    public Vector3 texture1Scroll;

    //エッジ(境界)テクスチャ
    public Texture EdgeTexture;

    //行列作成用配列
    public Material[] mat_list;

    Vector3 boundMin;
    Vector3 boundMax;

    //エッジの強さ
    public float ColorIntensity = 1.0f;
    //エッジの太さ
    public float EdgeWidth = 0.1f;
    //エッジのカクカク度合い
    public float Noise = 0.1f;
    //エッジの色
    public Color EdgeColor = Color.white;

    //タイリング
    public Vector2 texture1Tiling = Vector2.one;

    void Start()
    {
        if(mMeshList == null || mMeshList.Length == 0)
        {
            gameObject.SetActive(false);
            return;
        }


        bounds = box.bounds;

        for (int i = 0; i < mMeshList.Length; i++)
        {
            // Unity's materials property returns per-renderer material instances, so these
            // settings affect only these renderers; the mat_list field is reused as scratch for
            // each mesh.
            mat_list = mMeshList[i].materials;

            for (int j = 0; j < mat_list.Length; j++)
            {
                //ディゾルブON
                mat_list[j].SetFloat("_UseDissolve", 1);
                mat_list[j].SetTexture("_DissolveMap1", texture1);

                // Tiling and offset are packed as xy scale and zw offset, the usual _ST layout.
                mat_list[j].SetVector("_DissolveMap1_ST", new Vector4(texture1Tiling.x, texture1Tiling.y, texture1Offset.x, texture1Offset.y));

                mat_list[j].SetTextureOffset("_DissolveMap1", texture1Offset);
                mat_list[j].SetVector("_DissolveMap1_Scroll", texture1Scroll);//xyzwで管理
                mat_list[j].SetTexture("_DissolveEdgeTexture", EdgeTexture);
            }
        }

    }
    void Update()
    {
        // The bounds stored in Start are multiplied by the box's current local scale each frame.
        boundMin = Vector3.Scale(bounds.min, box.transform.localScale);
        boundMax = Vector3.Scale(bounds.max, box.transform.localScale);

        // Unit scale keeps only position and rotation in the matrix, so pixels are moved into the
        // box's frame while size comes from the scaled bounds above.
        Matrix4x4 matrix = Matrix4x4.TRS(box.transform.position, box.transform.rotation, Vector3.one).inverse;
        for (int i = 0; i < mMeshList.Length; i++)
        {
            mat_list = mMeshList[i].materials;

            for (int j = 0; j < mat_list.Length; j++)
            {
                //箱型範囲指定して、その中のみディゾルブを描画
                mat_list[j].SetFloat("_DissolveMaskInvert", invert ? 1 : -1);//ピクセル毎に判定
                mat_list[j].SetVector("_DissolveMaskBoundsMin", boundMin); //ノーマライズしてないBoxColliderやSphereColliderなどの場合暗に最終的な大きさが親の拡縮値の値で決まる
                mat_list[j].SetVector("_DissolveMaskBoundsMax", boundMax); //ノーマライズしてないBoxColliderやSphereColliderなどの場合暗に最終的な大きさが親の拡縮値の値で決まる
                mat_list[j].SetMatrix("_DissolveMaskTRS", matrix);

                //エッジ値
                mat_list[j].SetFloat("_DissolveEdgeColorIntensity", ColorIntensity);
                mat_list[j].SetVector("_DissolveEdgeColor", EdgeColor);
                mat_list[j].SetFloat("_DissolveEdgeWidth", EdgeWidth);
                mat_list[j].SetFloat("_DissolveNoiseStrength", Noise);


                //タイリング
                mat_list[j].SetVector("_DissolveMap1_ST", new Vector4(texture1Tiling.x, texture1Tiling.y, texture1Offset.x, texture1Offset.y));

                mat_list[j].SetTextureOffset("_DissolveMap1", texture1Offset);
                mat_list[j].SetVector("_DissolveMap1_Scroll", texture1Scroll);//xyzwで管理
                mat_list[j].SetTexture("_DissolveEdgeTexture", EdgeTexture);
            }
        }
    }
}
