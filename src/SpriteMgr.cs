/*
 * Loads a bundle of images stored as TextAssets into textures, builds one material per texture
 * from a base material, and hands out random picks. Load runs the manager's async loader with
 * LoadComp as its callback. LoadComp decodes the textures, after which CreateMat can build
 * materials, and Remove passes both lists to the manager for disposal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteMgr : ClassBase
{
    public List<Texture2D> SpriteList = new List<Texture2D>();
    public List<Material> MatList = new List<Material>();
    public string AssetPath;
    public bool IsLoad;

    public void Remove()
    {
        cGameMgr.Instance.DestroyTex(SpriteList);
        cGameMgr.Instance.RemoveMat(MatList);
    }

    public IEnumerator Load(string asset_path)
    {
        // Already loaded, so a second Load call does nothing.
        if (SpriteList.Count > 0)
        {
            yield break;
        }
        AssetPath = asset_path;
        // IsLoad stays true until LoadComp finishes, and a null request leaves it set.
        IsLoad = true;
        yield return StartCoroutine( cGameMgr.Instance.Loader.LoadAsync( asset_path, LoadComp ) );
    }

    public void LoadComp(AssetBundleRequest load_data)
    {
        if( load_data == null )
        {
            Debug.LogError("SpriteMgr LoadComp Err!!");
            return;
        }
        List<System.Object> list = new List<System.Object>();
        list.AddRange( load_data.allAssets );
        TextAsset p_tex = null;
        for ( int i = 0; i < list.Count; ++i)
        {
            p_tex = list[i] as TextAsset;
            if (p_tex != null)
            {
                Texture2D tex = new Texture2D(1, 1);
                // LoadImage replaces the 1x1 placeholder size with the decoded image's own size.
                tex.LoadImage(p_tex.bytes);
                tex.filterMode = FilterMode.Bilinear;
                SpriteList.Add(tex);
            }
            else
            {
                Debug.LogError("LoadErr!!" + list[i]);
            }
        }
        DestroyImmediate( p_tex, true);
        p_tex = null;
        list.Clear();

        IsLoad = false;
    }

    public void CreateMat(Material base_mat)
    {
        // Appends one material per texture, so it must follow LoadComp, and each repeated call
        // adds another full set.
        for( int i = 0; i < SpriteList.Count; ++i )
        {
            Material mat = cGameMgr.Instance.MgrInstantiate<Material>(base_mat);
            mat.SetTexture( Define.Shader_MainTex , SpriteList[i] );
            MatList.Add( mat );
        }
    }

    public Texture2D GetRandTex()
    {
        // The int overload of Random.Range excludes the upper bound, giving an index from 0 to
        // Count-1; the list must not be empty.
        int index = Random.Range(0, SpriteList.Count);
        return SpriteList[index];
    }

    public Material GetRandMat()
    {
        int index = Random.Range(0, MatList.Count );
        return MatList[index];
    }

}
