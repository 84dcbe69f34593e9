/*
 * Loads game assets from AssetBundle files on disk. Some methods fall back to loose files or
 * prefabs when a bundle or entry is missing. cAssetLoader finds a bundle file under the version
 * directories in VerDir, then under DataPath itself. It caches opened bundles by name in
 * mAssetBundleList and reads BGM clips with their loop timing tables, motor sound sets, text,
 * bytes, textures, sprites and FBX models with material and layer tables. The synchronous loaders
 * share LoadBundle and the IsLoad flag, so they must run one at a time. FBXData and FBXTbl parse
 * the model tables and then bind materials and layers to the model's MeshRenderers. cBit32 is a
 * separate 32-bit flag holder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System;
using UnityEngine;

/// <summary>
/// Holds one BGM track: its clip and, for tracks with a timing table, a SoundTable with start, loop
/// and end times filled by the cAssetLoader BGM loaders.
/// </summary>
[System.Serializable]
public class BGM
{
    public string Title;                //曲名
    public AudioClip loop;              //ループ曲 NULLで空開始
    public SoundTable sound_table;      //同期テーブル ループポイントなどを同期する

    public BGM( string t ) { Title = t; }
    ~BGM() { }

    /// <summary>
    /// A null clip is ignored, so any clip already assigned stays. An accepted clip is renamed to
    /// Title, so the loaded asset carries the track title as its name.
    /// </summary>
    public void SetBGM( AudioClip p ) {
        if ( p != null )
        {
            loop = p;
            loop.name = Title;
        }
    }
    /// <summary>
    /// Exceptions from unloading the audio data are logged with the title and swallowed.
    /// sound_table is cleared whether or not the unload succeeded.
    /// </summary>
    public void Release() {
        try
        {
            if ( loop != null )
            {
                loop.UnloadAudioData();
                loop = null;
            }
        }
        catch { Debug.LogError( "BGM_Release Err!! " + Title ); }
        sound_table = null;
    }
}

/// <summary>
/// Holds a set of motor sound clips with their timing tables. LoadMoterSound fills both arrays with
/// the same length, and index i of one matches index i of the other.
/// </summary>
public class MoterSound
{
    public AudioClip[] moter_clip;
    public SoundTable[] moter_tbl;
    /// <summary>
    /// The clips go to cGameMgr.RemoveAudioClip only while that singleton exists. The table entries
    /// are then cleared one by one and the array reference is dropped.
    /// </summary>
    public void Release()
    {
        if ( SingletonMonoBehaviour<cGameMgr>.Instance != null )
            SingletonMonoBehaviour<cGameMgr>.Instance.RemoveAudioClip( moter_clip );

        for ( int i = 0; i < moter_tbl.Length; ++i )
        {
            if ( moter_tbl[i] != null )
                moter_tbl[i] = null;
        }
        moter_tbl = null;
    }
}


/// <summary>
/// FBXデータ
/// </summary>
[System.SerializableAttribute]
public class FBXData
{
    public GameObject FBXMdl;          // モデルデータ
    public string MDLData;             // モデルテキスト
    public FBXTbl[] FBXTblData;        // FBXテーブルデータ

    /// <summary>
    /// 解放
    /// </summary>
    public void Rerease()
    {
        // GameObject.Destroy is deferred by Unity to the end of the frame. The text and each table
        // entry are cleared at once.
        if ( FBXMdl != null )
            GameObject.Destroy( FBXMdl );
        MDLData = null;

        if ( FBXTblData != null )
        {
            for ( int i = 0; i < FBXTblData.Length; ++i ) FBXTblData[i].Release();
        }
    }
    
    /// <summary>
    /// FBXテーブルを読み込む
    /// </summary>
    /// <param name="tbl_line"></param>
    /// <returns></returns>
    public bool ReadFBXTbl( string[] tbl_line )
    {
        string[] lin = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl( tbl_line[0] );
        MDLData = lin[0];
        int n = int.Parse( lin[1] );

        FBXTblData = new FBXTbl[n];
        int i = 1;

        for ( int a = 0; a < n; ++a )
        {
            FBXTblData[a] = new FBXTbl();
            FBXTblData[a].Read( tbl_line, i );
            i += FBXTblData[a].MatName.Length + 1; //決まり文字とマテリアル数字の分
        }

        return true;
    }

    /// <summary>
    /// マテリアルの設定
    /// </summary>
    /// <param name="p"></param>
    public void SetMeshRender( MeshRenderer p )
    {
        // The renderer is matched to the first table entry whose MeshName equals the renderer's
        // GameObject name exactly. A renderer with no entry only logs an error.
        for ( int i = 0; i < FBXTblData.Length; ++i )
        {
            if ( FBXTblData[i].MeshName.CompareTo( p.name ) == 0 )
            {
                FBXTblData[i].SetMeshRender( p );
                return;
            }
        }
        Debug.LogError( "No Render " + p.name );
    }

    /// <summary>
    /// レイヤー
    /// </summary>
    /// <param name="tbl_line"></param>
    /// <returns></returns>
    public bool ReadLayer( string[] tbl_line )
    {
        // The layer table's header count must equal the number of meshes already read by
        // ReadFBXTbl, otherwise it returns false and changes nothing.
        int n = int.Parse( SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl( tbl_line[0] )[1] );
        if ( n != FBXTblData.Length )
        {
            return false;
        }

        // The index advances by each mesh's material count plus one, so the layer table must keep
        // the same line layout as the FBX table. Only the mesh lines are read here.
        int i = 1;
        for ( int a = 0; a < n; ++a )
        {
            FBXTblData[a].ReadLayer( tbl_line, i );
            i += FBXTblData[a].MatName.Length + 1; //決まり文字とマテリアル数字の分
        }
        return true;
    }
}

/// <summary>
/// FBXテーブル
/// </summary>
[System.SerializableAttribute]
public class FBXTbl
{
    public string MeshName;    // メッシュ名
    public string[] MatName;   // マテリアル名

    /// <summary>
    /// Both are set by SetMeshRender. ReadLayer needs mRender already assigned.
    /// </summary>
    public MeshRenderer mRender;   // レンダー
    public Material[] RenderMat;   // レンダーマテリアル

    public void Release()
    {
        MeshName = null;
        if ( MatName != null )
        {
            for ( int i = 0; i < MatName.Length; ++i ) MatName[i] = null;
            MatName = null;
        }
    }

    /// <summary>
    /// FBXテーブルの読み込み
    /// </summary>
    /// <param name="tbl_line">テーブルの行列</param>
    /// <param name="index">インデックス</param>
    /// <returns></returns>
    public bool Read( string[] tbl_line, int index )
    {
        // index points at this mesh's line: field 0 is the mesh name and field 1 is the material
        // count n. The next n lines each give one material name in field 0. A count of 0 gives an
        // empty MatName.
        string[] lin = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl( tbl_line[index] );
        MeshName = lin[0];
        int n = int.Parse( lin[1] );

        MatName = new string[n];
        for ( int i = 0; i < n; ++i )
        {
            string[] mat = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl( tbl_line[index + 1 + i] );
            MatName[i] = mat[0];
        }
        return true;
    }

    /// <summary>
    /// レイヤー
    /// </summary>
    /// <param name="tbl_line"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool ReadLayer( string[] tbl_line, int index )
    {
        // Field 1 of the mesh's line selects the layer: 0 is Default, 1 is LongScene and 2 is
        // RGBLayer. Any other value leaves the GameObject's layer unchanged.
        int n = int.Parse( SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl( tbl_line[index] )[1] );

        if ( n == 0 ) this.mRender.gameObject.layer = LayerMask.NameToLayer( "Default" );
        else if ( n == 1 ) this.mRender.gameObject.layer = LayerMask.NameToLayer( "LongScene" );
        else if ( n == 2 ) this.mRender.gameObject.layer = LayerMask.NameToLayer( "RGBLayer" );
        
        return true;
    }

    public void SetMeshRender( MeshRenderer p )
    {
        if ( p == null ) return;

        mRender = p;
        // The renderer's current shared materials form the starting array, so slots whose name is
        // not found in SetMaterial keep their existing material.
        RenderMat = mRender.sharedMaterials;

        // The renderer must have exactly as many material slots as the table lists names. On a
        // mismatch the renderer stays referenced but its materials are left alone.
        if ( RenderMat.Length != MatName.Length )
        {
            Debug.LogError( "MatNameErr!!" );
            return;
        }

        SetMaterial();
    }

	/// <summary>
	/// Material names map to slots by position. Slot i of the renderer gets the material found for
	/// MatName[i].
	/// </summary>
	private void SetMaterial()
	{
        if ( mRender == null ) return;

        for ( int i = 0; i < MatName.Length; ++i )
        {
            Material mat = SingletonMonoBehaviour<MaterialMgr>.Instance.SearchCreateMat( MatName[i] );
            if ( mat != null )
            {
                // A copy made through cGameMgr.MgrInstantiate is stored, not the material
                // MaterialMgr returned. A name that yields null keeps the slot's previous
                // material.
                RenderMat[i] = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<Material>( mat );
            }
        }
        // Assigning materials gives the renderer the whole array in one step, including the
        // untouched slots.
        mRender.materials = RenderMat;
	}
}

/// <summary>
/// ロード
/// </summary>
[ExecuteInEditMode]
public class cAssetLoader : ClassBase
{
    /// <summary>
    /// The cache of opened bundles, looked up by AssetBundle.name. LoadBundle is the bundle held by
    /// the current synchronous load, and IsLoad marks that such a load is in progress.
    /// </summary>
    public List<AssetBundle> mAssetBundleList = new List<AssetBundle>();
    public AssetBundle LoadBundle = null;

    public bool IsLoad = false;
	
	// Make ordered Data Path
	
	public List<string> VerDir = new List<string>();
	
	/// <summary>
	/// A new directory goes to the front, so the most recently added one is searched first by
	/// FileChk_Ver. Example: adding "v1" and then "v2" gives ["v2/", "v1/"].
	/// </summary>
	public void AddDataDir( string dir )
	{
        if ( VerDir.Count <= 0 ) VerDir.Add( dir + "/" );
		else VerDir.Insert( 0, dir + "/" );
	}
	
	/// <summary>
	/// Unload(true) also destroys objects already loaded from each bundle. Null entries are removed
	/// as they are met, and the scan restarts from index 0 after each removal.
	/// </summary>
	public void UnLoadAll()
	{
		if ( LoadBundle != null ) LoadBundle.Unload( true );
		LoadBundle = null;

		// The list itself is not cleared here. GetAssetBundle, UnloadAssetBundle and LoadAsync
		// remove entries that compare equal to null when they scan it.
		for ( int i = 0; i < mAssetBundleList.Count; ++i )
		{
			if ( mAssetBundleList[i] == null ){
				mAssetBundleList.RemoveAt( i );
				// Removal shifts the later entries down, so the scan restarts from the first entry.
				i = -1;
			}
			else mAssetBundleList[i].Unload( true );
		}

        if ( SingletonMonoBehaviour<MaterialMgr>.Instance != null ) SingletonMonoBehaviour<MaterialMgr>.Instance.UpdateAB();
	}

    /// <summary>
    /// Forgets a bundle by name without unloading it. LoadBundle is cleared if it has that name,
    /// every cached entry with that name is removed, and MaterialMgr is told the same name.
    /// </summary>
    public void OutofAssetList( string asset_name )
    {
        if ( LoadBundle != null && LoadBundle.name.CompareTo( asset_name ) == 0 ) LoadBundle = null;

        for ( int i = 0; i < mAssetBundleList.Count; ++i )
        {
            if ( mAssetBundleList[i] != null && mAssetBundleList[i].name.CompareTo( asset_name ) == 0 )
            {
                mAssetBundleList.RemoveAt( i );
                i = -1;
            }
        }

        if ( SingletonMonoBehaviour<MaterialMgr>.Instance != null )
            SingletonMonoBehaviour<MaterialMgr>.Instance.OutofAssetList( asset_name );
    }

	/// <summary>
	/// BGMロード init
	/// </summary>
	private void Init()
	{
        // Still seeing IsLoad set here means a previous synchronous load did not reach the end
        // that clears it. It is only logged. The held bundle is then unloaded together with its
        // loaded objects.
        if ( IsLoad ) Debug.LogError( "IsLoad!" );

		if ( LoadBundle != null ) LoadBundle.Unload( true );
		LoadBundle = null;
	}


    /// <summary>
    /// BGMロード
    /// </summary>
    /// <param name="bgm_name"></param>
    /// <param name="bgm"></param>
    public void LoadBGM( string bgm_name, BGM bgm )
	{
		// The bundle is looked up or opened as "bgm/" + bgm_name through GetAssetBundle. A missing
		// bundle clears IsLoad and leaves bgm unchanged.
		Init();
        IsLoad = true;

		LoadBundle = GetAssetBundle( "bgm/" + bgm_name );
        if ( LoadBundle == null )
        {
            Debug.LogError( "LoadBGM " + name + "Null!!" );
            IsLoad = false;
            return;
        }

        string[] ary = LoadBundle.GetAllAssetNames();
        bool same = false;
        for ( int i = 0; i < ary.Length; ++i )
        {
            // GetAllAssetNames returns full lower-case asset paths. A match must start after
            // position 0, so only a "main" or "table" that follows a directory prefix switches to
            // the table format.
            if ( ary[i].LastIndexOf( "main" ) > 0 || ary[i].LastIndexOf( "table" ) > 0 )
            {
                same = true;
                break;
            }
        }

        if ( same )
        {
            TextAsset main = LoadBundle.LoadAsset( "table" ) as TextAsset;

            string[] delimiter = new string[] { "\n", "\t" };
            // The text is split on newlines and tabs, and empty entries are dropped. Example:
            // "Song\t1.5\t3.0\t60.0\n" gives Title "Song", StartTime 1.5, LoopTime 3.0 and EndTime
            // 60.0. float.Parse uses the current culture.
            string[] s = main.text.Split( delimiter, StringSplitOptions.RemoveEmptyEntries );
            bgm.sound_table = new SoundTable();
            bgm.sound_table.Title = s[0];
            bgm.sound_table.StartTime = float.Parse( s[1] );            
            bgm.sound_table.LoopTime = float.Parse( s[2] );
            bgm.sound_table.EndTime = float.Parse( s[3] );

            bgm.SetBGM( LoadBundle.LoadAsset( "main" ) as AudioClip );

            // The table TextAsset is no longer needed once parsed. The true argument lets
            // DestroyImmediate destroy an asset object.
            UnityEngine.Object.DestroyImmediate( main, true );
            main = null;
        }
        else
        {
		    bgm.SetBGM( LoadBundle.LoadAsset( "loop" ) as AudioClip );
        }

		// Unload(false) releases the bundle's data but keeps the loaded clip usable.
		LoadBundle.Unload( false );
        IsLoad = false;
	}

    /// <summary>
    /// Same format detection and parsing as the loader above, on a bundle the caller already holds.
    /// It does not touch LoadBundle or IsLoad and does not unload ab.
    /// </summary>
    public void LoadBGM( AssetBundle ab, BGM bgm )
    {
        if ( ab == null )
        {
            Debug.LogError( "LoadBGM " + name + "Null!!" );
            return;
        }

        string[] ary = ab.GetAllAssetNames();
        bool same = false;
        for ( int i = 0; i < ary.Length; ++i )
        {
            if ( ary[i].LastIndexOf( "main" ) > 0 || ary[i].LastIndexOf( "table" ) > 0 )
            {
                same = true;
                break;
            }
        }

        if ( same )
        {
            TextAsset main = ab.LoadAsset( "table" ) as TextAsset;

            string[] delimiter = new string[] { "\n", "\t" };
            string[] s = main.text.Split( delimiter, StringSplitOptions.RemoveEmptyEntries );
            bgm.sound_table = new SoundTable();
            bgm.sound_table.Title = s[0];
            bgm.sound_table.StartTime = float.Parse( s[1] );
            bgm.sound_table.LoopTime = float.Parse( s[2] );
            bgm.sound_table.EndTime = float.Parse( s[3] );

            bgm.SetBGM( ab.LoadAsset( "main" ) as AudioClip );

            UnityEngine.Object.DestroyImmediate( main, true );
            main = null;
        }
        else
        {
            bgm.SetBGM( ab.LoadAsset( "loop" ) as AudioClip );
        }
    }

    /// <summary>
    /// Builds a BGM from assets already loaded asynchronously, such as the request LoadAsync hands
    /// to its callback. cb is called with a null BGM when there is no request or asset array.
    /// </summary>
    public void LoadBGMAsync( string bgm_name, AssetBundleRequest load_data, Action<string,BGM> cb )
    {
        TextAsset tex_ass = null;
        UnityEngine.Object main = null;
        UnityEngine.Object loop = null;

        if ( load_data == null || load_data.allAssets == null )
        {
            cb( bgm_name, null );
            return;
        }

        for ( int i = 0; i < load_data.allAssets.Length; ++i )
        {
            // Sorting goes by object name, and a match anywhere, including position 0, counts. A
            // name containing both words counts as "main". Every other asset is cast to TextAsset,
            // which gives null for non-text objects. A later match overwrites an earlier one.
            if ( load_data.allAssets[i].name.LastIndexOf( "main" ) >= 0 )
            {
                main = load_data.allAssets[i];
            }
            else if ( load_data.allAssets[i].name.LastIndexOf( "loop" ) >= 0 )
            {
                loop = load_data.allAssets[i];
            }
            else
            {
                tex_ass = load_data.allAssets[i] as TextAsset;
            }
        }

        BGM bgm = new BGM( bgm_name );

        // The table format needs both a "main" clip and a text asset. Otherwise the "loop" clip is
        // used. If that is also missing, SetBGM ignores the null and the track has no clip.
        if ( main != null && tex_ass != null )
        {
            string[] delimiter = new string[] { "\n", "\t" };
            string[] s = tex_ass.text.Split( delimiter, StringSplitOptions.RemoveEmptyEntries );
            bgm.sound_table = new SoundTable();
            bgm.sound_table.Title = s[0];
            bgm.sound_table.StartTime = float.Parse( s[1] );
            bgm.sound_table.LoopTime = float.Parse( s[2] );
            bgm.sound_table.EndTime = float.Parse( s[3] );

            bgm.SetBGM( main as AudioClip );

            UnityEngine.Object.DestroyImmediate( tex_ass, true );
            tex_ass = null;
        }
        else
        {
            bgm.SetBGM( loop as AudioClip );
        }
        cb( bgm_name, bgm );
    }



    /// <summary>
    /// The table and its clips come from the bundle asset_name. Any clip name that is not in the
    /// bundle leaves a null entry in moter_clip.
    /// </summary>
    public void LoadMoterSound( string asset_name, string tbl_name, string clip_name, MoterSound moter )
    {
        Init();
        IsLoad = true;

        LoadBundle = GetAssetBundle( asset_name );
        if ( LoadBundle == null ) { IsLoad = false; return; }

        TextAsset tbl = LoadBundle.LoadAsset( tbl_name ) as TextAsset;
        if ( tbl != null )
        {
            string[] delimiter = new string[] { "\n", "\t", "\n" };
            // Tokens: the clip count n, then four per clip: title, start, loop and end. Splitting
            // on newlines and tabs with empty entries removed makes line breaks and tabs
            // interchangeable. If n is 0 or less, moter keeps its previous arrays.
            string[] s = tbl.text.Split( delimiter, StringSplitOptions.RemoveEmptyEntries );
            int n = int.Parse( s[0] );
            if ( n > 0 )
            {
                moter.moter_clip = new AudioClip[n];
                moter.moter_tbl = new SoundTable[n];

                for ( int i = 0; i < n; ++i )
                {
                    // Clip i is named clip_name plus i as two digits. Example: clip_name "eng"
                    // with n = 2 loads "eng00" and "eng01", with tokens s[1..4] for the first and
                    // s[5..8] for the second.
                    string clip_n = clip_name + i.ToString( "D2" );
                    moter.moter_clip[i] = LoadBundle.LoadAsset( clip_n ) as AudioClip;
                    moter.moter_tbl[i] = new SoundTable();
                    moter.moter_tbl[i].Title = s[1 + ( i * 4 )];
                    moter.moter_tbl[i].StartTime = float.Parse( s[2 + ( i * 4 )] );
                    moter.moter_tbl[i].LoopTime = float.Parse( s[3 + ( i * 4 )] );
                    moter.moter_tbl[i].EndTime = float.Parse( s[4 + ( i * 4 )] );
                }
            }

            UnityEngine.Object.DestroyImmediate( tbl, true );
            tbl = null;
        }
        else Debug.LogError( tbl_name + "Null!!" );
        // The clips stay usable after Unload(false), and the parsed table asset was destroyed
        // above.
        LoadBundle.Unload( false );
        IsLoad = false;
    }

    // オーディオファイルの読み込み
    public AudioClip LoadAudioClip( AssetBundle ab, string file_name )
    {
        // A name not in the bundle is logged, and the call passes to LoadAudioClip_Direct with the
        // bundle's name as the path.
        if ( ab.Contains( file_name ) == false )
        {
            Debug.LogError( ab.name + "/" + file_name + " None!! toDirectLoad " );
            return LoadAudioClip_Direct( ab.name, file_name );
        }

        return ab.LoadAsset( file_name ) as AudioClip;
    }
    
    private AudioClip LoadAudioClip_Direct( string path, string file_name )
    {
        return null;
    }
    
    // バイトデータからAudioClip型のデータを作成
    private float[] ConvertByteToFloat( byte[] array)
    {
        // Each group of 4 bytes becomes one float, and 1 to 3 trailing bytes are ignored. On
        // little-endian hosts each group is reversed in place before conversion, so the input is
        // read as big-endian and the caller's array is changed.
        float[] floatArr = new float[array.Length / 4];

        for ( int i = 0; i < floatArr.Length; i++ )
        {
            if ( BitConverter.IsLittleEndian ) Array.Reverse( array, i * 4, 4 );
            floatArr[i] = BitConverter.ToSingle( array, i * 4 );
        }
        return floatArr;
    }

    /// <summary>
    /// Returns the text of file_name from bundle asset_name.
    /// </summary>
    public string LoadString( string asset_name, string file_name )
    {
        Init();
        IsLoad = true;

        LoadBundle = GetAssetBundle( asset_name );
        if ( LoadBundle == null )
        {
            IsLoad = false;
            // Only a missing bundle falls back to disk, at DataPath + asset_name + "/" + file_name
            // + ".txt".
            return LoadTextString_Direct( SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + asset_name + "/" + file_name + ".txt" );
        }

        TextAsset  file = null;
        UnityEngine.Object t = LoadBundle.LoadAsset( file_name );
        if ( t != null ) file = t as TextAsset;

        LoadBundle.Unload( false );
        IsLoad = false;

        // An entry that is missing or is not a TextAsset gives null, with no disk fallback.
        if ( file == null ) return null;
        return file.text;
    }

    /// <summary>
    /// Returns null when the bundle or the entry is missing. An entry that is not a TextAsset also
    /// gives null, through the cast.
    /// </summary>
    public TextAsset LoadTextAsset( string asset_name, string file_name )
    {
        Init();
        IsLoad = true;

        LoadBundle = GetAssetBundle( asset_name );
        if ( LoadBundle == null )
        {
            IsLoad = false;
            return null;
        }

        UnityEngine.Object file = LoadBundle.LoadAsset( file_name );
        if ( file == null )
        {
            IsLoad = false;
            return null;
        }
        TextAsset tmp = file as TextAsset;

        // Unload(false) keeps the returned TextAsset usable after the bundle is released.
        LoadBundle.Unload( false );
        IsLoad = false;

        return tmp;
    }

    /// <summary>
    /// Does not unload ab. A missing entry or one with no bytes is logged but still returned, so
    /// the result can be null.
    /// </summary>
    public TextAsset LoadTextAsset( AssetBundle ab, string file_name )
    {
        if ( ab == null )
        {
            Debug.LogError( "LoadTextAsset Err!!" );
            return null;
        }
        
        TextAsset t = ab.LoadAsset( file_name ) as TextAsset;
        if ( t == null || t.bytes == null ) Debug.LogError( ab.name + " " + file_name + " Null!!" );
        
        return t;
    }

    /// <summary>
    /// Reads a loose file as text. A missing path logs an error and gives null.
    /// </summary>
    public string LoadTextString_Direct( string path )
    {
        if ( System.IO.File.Exists( path ) == false )
        {
            Debug.LogError( path + " Err!!" );
            return null;
        }
        return System.IO.File.ReadAllText( path );
    }

    /// <summary>
    /// A missing bundle gives null. A missing entry in an existing bundle falls back to the disk
    /// file DataPath + asset_name + "/" + file_name + direct_bin, where direct_bin is the file
    /// extension.
    /// </summary>
    public byte[] LoadByte( string asset_name, string file_name, string direct_bin )
	{
		Init();
        IsLoad = true;

        LoadBundle = GetAssetBundle( asset_name );
		
		TextAsset  file = null;

        if ( LoadBundle == null )
        {
            IsLoad = false;
            return null;
        }

		UnityEngine.Object t = LoadBundle.LoadAsset( file_name );
		if ( t != null ) file = t as TextAsset;
        else { 
		  LoadBundle.Unload( false );
		  IsLoad = false;
		  return LoadByte_Direct( SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + asset_name + "/" + file_name + direct_bin );
        
        }

        LoadBundle.Unload( false );
        IsLoad = false;
        return file.bytes;
	}
    
    public byte[] LoadByte_Direct( string path )
	{
	    if ( System.IO.File.Exists( path ) == false )
        {
            Debug.LogError( path + " Err!!" );
            return null;
        }
        return System.IO.File.ReadAllBytes( path );
	}

    /// <summary>
    /// The image is read from ab as a TextAsset holding encoded image bytes. If that fails, the
    /// overload taking a bundle name retries by ab.name and then tries a .png file on disk.
    /// </summary>
    public Texture2D LoadTex( AssetBundle ab, string file_name, FilterMode fil )
    {
        TextAsset  tex_ass = LoadTextAsset( ab, file_name );
        if ( tex_ass != null )
        {
            return LoadTex( tex_ass, fil );
        }
        Debug.LogError( "NoFile!! " + file_name );
        return LoadTex( ab.name, file_name, fil );
    }
    
    public Texture2D LoadTex( string asset_name, string file_name, FilterMode fil )
    {
        // The 1x1 texture is only a starting object. LoadImage replaces its size and format with
        // those of the decoded image.
        Texture2D tex = new Texture2D( 1, 1, TextureFormat.RGBA32, false );

        TextAsset  tex_ass = LoadTextAsset( asset_name, file_name );
        if ( tex_ass != null && tex_ass.bytes != null )
        {
            // The bundle entry holds encoded image bytes, so the decoded texture no longer needs
            // the TextAsset. It is destroyed right after decoding. The fallback reads DataPath +
            // asset_name + "/" + file_name + ".png" and returns null if that file is missing.
            tex.LoadImage( tex_ass.bytes );
            tex.filterMode = fil;
            UnityEngine.Object.DestroyImmediate( tex_ass, true );
            tex_ass = null;
        }
        else
        {
            byte[] b = LoadByte_Direct( SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + asset_name + "/" + file_name + ".png" );
            if ( b == null )
            {
                return null;
            }
            tex.LoadImage( b );
            tex.filterMode = fil;
            b = null;
        }
        return tex;
    }

    /// <summary>
    /// Decodes an image stored as TextAsset bytes. A null asset or null bytes logs an error and
    /// gives null.
    /// </summary>
    public Texture2D LoadTex( TextAsset  t, FilterMode fil )
    {
        if ( t == null || t.bytes == null )
        {
            Debug.LogError( "Err!!" );
            
            return null;
        }
        Texture2D tex = new Texture2D( 1, 1, TextureFormat.RGBA32, false );
        tex.LoadImage( t.bytes );
        tex.filterMode = fil;
        // The passed TextAsset is destroyed here, so callers must not use it after this call.
        UnityEngine.Object.DestroyImmediate( t, true );
        t = null;
        return tex;
    }

    /// <summary>
    /// Decodes encoded image bytes into a texture with the given filter mode. Null input gives
    /// null.
    /// </summary>
    public Texture2D LoadTex( byte[] b, FilterMode fil )
    {
        if ( b == null )
        {
            return null;
        }
        Texture2D tex = new Texture2D( 1, 1, TextureFormat.RGBA32, false );
        tex.LoadImage( b );
        tex.filterMode = fil;
        b = null;
        return tex;
    }

    /// <summary>
    /// Reads DataPath + path + "/" + file_name + ".png" from disk. The sprite is named from path
    /// and file_name separated by a space.
    /// </summary>
    public Sprite LoadSprite_Direct( string path, string file_name, FilterMode fil, Vector2 pivot )
    {
        byte[] b = LoadByte_Direct( SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + path + "/" + file_name + ".png" );
        if ( b == null )
        {
            return null;
        }
        Sprite s = LoadSprite( b, fil, pivot );
        s.name = path + " " + file_name;
        return s;
    }

    /// <summary>
    /// A name not in the bundle is logged, and the sprite is read from disk by ab.name. An entry
    /// that exists but fails to load gives null.
    /// </summary>
    public Sprite LoadSprite( AssetBundle ab, string file_name, FilterMode fil, Vector2 pivot )
    {
        if ( ab == null )
        {
            Debug.LogError( file_name + " AB Null!!" );
            return null;
        }

        if ( ab.Contains( file_name ) == false )
        {
            Debug.LogError( ab.name + " in " + file_name + " None!! To DirectLoad" );
            return LoadSprite_Direct( ab.name, file_name, fil, pivot );
        }
        TextAsset  tex_ass = null;
        UnityEngine.Object t = ab.LoadAsset( file_name );
        if ( t == null ) return null;

        if ( t != null ) tex_ass = t as TextAsset;

        Sprite s = LoadSprite( tex_ass, fil, pivot );
        if ( tex_ass != null ) { DestroyImmediate( tex_ass ); tex_ass = null; }
        if ( t != null ) { DestroyImmediate( t ); t = null; }

        s.name = ab.name + " " + file_name;
        return s;
    }

    /// <summary>
    /// The sprite covers the whole texture. pivot is normalized to that rectangle, so (0.5, 0.5) is
    /// the center. Clamp stops edge pixels from wrapping.
    /// </summary>
    public Sprite LoadSprite( string asset_name, string file_name, FilterMode fil, Vector2 pivot )
    {
        Texture2D tex = LoadTex( asset_name, file_name, fil );
        if ( tex == null ) return null;
        tex.wrapMode = TextureWrapMode.Clamp;

        Sprite sprite = Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), pivot );
        sprite.name = asset_name + " " + file_name;
        return sprite;
    }

    public Sprite LoadSprite( TextAsset  t, FilterMode fil, Vector2 pivot )
    {
        Texture2D tex = LoadTex( t, fil );
        tex.wrapMode = TextureWrapMode.Clamp;

        return Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), pivot );
    }

    public Sprite LoadSprite( byte[] b, FilterMode fil, Vector2 pivot )
    {
        Texture2D tex = LoadTex( b, fil );
        tex.wrapMode = TextureWrapMode.Clamp;

        return Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), pivot );
    }


    //-----------------------------------------

    // ロード
    public FBXData LoadFBX( string ab_name, string file_name )
    {
        // Opens or reuses the bundle by name through GetAssetBundle. A missing bundle gives null.
        return LoadFBX( GetAssetBundle( ab_name ), file_name );
    }

    // ロード
    public FBXData LoadFBX( AssetBundle ab, string file_name )
    {
        // The bundle must hold the model, file_name + "_fbxtbl" and file_name + "_layer". The
        // order matters: the tables are read first, then renderers are bound, then layers are set,
        // because ReadLayer uses the renderer each table entry was given.
        if ( ab == null ) return null;

        FBXData mFBXDat = new FBXData();
        mFBXDat.FBXMdl = ab.LoadAsset( file_name ) as GameObject;
        TextAsset tbAss = ab.LoadAsset( file_name + "_fbxtbl" ) as TextAsset;
        string[] delimiter = new string[] { "\n", "\r" };
        // Splitting on both \n and \r with empties removed turns LF and CRLF text alike into one
        // entry per line.
        string[] data = tbAss.text.Split( delimiter, StringSplitOptions.RemoveEmptyEntries );
        mFBXDat.ReadFBXTbl( data );
        tbAss = null;
        // The true argument includes inactive children, so renderers under disabled objects are
        // bound as well.
        MeshRenderer[] renders = mFBXDat.FBXMdl.GetComponentsInChildren<MeshRenderer>( true );
        for ( int i = 0; i < renders.Length; ++i ) mFBXDat.SetMeshRender( renders[i] );

        TextAsset tbAss_layer = ab.LoadAsset( file_name + "_layer" ) as TextAsset;
        string[] delimit = new string[] { "\n", "\r" };
        string[] layer = tbAss_layer.text.Split( delimit, StringSplitOptions.RemoveEmptyEntries );
        mFBXDat.ReadLayer( layer );
        tbAss_layer = null;
        
        return mFBXDat;
    }
    
    // ロード
    public IEnumerator LoadAsync( string asset_name, Action<AssetBundleRequest> compfunc )
    {
        // Lower-casing the name matches the lower-case bundle names Unity uses. Lookup goes first
        // through the VerDir directories, then to DataPath + name + ".den".
        asset_name = asset_name.ToLower();

        string path = FileChk_Ver( asset_name + ".den");
        if ( path == null ) path = SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + asset_name + ".den";
        
        AssetBundleCreateRequest req = null;
        if ( FileChk( path ) == true )
        {
            try
            {
                req = AssetBundle.LoadFromFileAsync( path );
            }
            catch ( Exception e ) { Debug.LogError( e.ToString() ); }

            // ローディング開始
            while ( !req.isDone )
            {
                // Yields once per frame until the bundle has opened.
                yield return null;
            }
        }
        
        if ( req == null || req.assetBundle == null )
        {
            // With no bundle file, or one that failed to open, a prefab at "ToAsset/" + name is
            // created under this object. It is renamed without "(Clone)", deactivated and
            // registered with mDataMgr. compfunc still gets null, so callers must handle that.
            GameObject t = null;
            try
            {
                t = SingletonMonoBehaviour<cGameMgr>.Instance.CreateObject( "ToAsset/" + asset_name, transform );
            }
            catch ( Exception e ) { Debug.LogError( asset_name + " " + e.ToString() ); }

            if ( t != null )
            {
                t.name = t.name.Replace( "(Clone)", "" );
                t.SetActive( false );
                SingletonMonoBehaviour<cGameMgr>.Instance.mDataMgr.AddData( t );
            }
            else Debug.LogError( "No Prefab!!" + asset_name );

            compfunc( null );
            yield break;
        }

        // The bundle is cached only during the asset load and keeps the name Unity gave it, not
        // asset_name.
        mAssetBundleList.Add( req.assetBundle );

        AssetBundleRequest load_data = req.assetBundle.LoadAllAssetsAsync();
        while ( !load_data.isDone )
        {
            // Load progress from 0 to 1 goes to the loading bar's sub bar with a weight of 0.1.
            SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.SetSub( load_data.progress, 0.1f ); // 0~10%
            SingletonMonoBehaviour<cGameMgr>.Instance.mLoadingBar.SetSubLabel( asset_name );            
            yield return null;
        }

        compfunc( load_data );

        // compfunc runs before the bundle is unloaded with false. The loaded assets therefore stay
        // valid after this point, and only the bundle's data is released.
        req.assetBundle.Unload( false );

        for ( int i = 0; i < mAssetBundleList.Count; ++i )
        {
            if ( mAssetBundleList[i] == null )
            {
                mAssetBundleList.RemoveAt( i ) ;
                i = -1;
            }
        }
    }

    // AssetBundleを取得
    public AssetBundle GetAssetBundle( string asset_name )
    {
        // Cached bundles are matched by name, and entries that compare equal to null are removed
        // as they are met, restarting the scan. A new bundle is named asset_name so later lookups
        // find it.
        for ( int i = 0; i < mAssetBundleList.Count; ++i )
        {
            if ( mAssetBundleList[i] == null )
            {
                mAssetBundleList.RemoveAt( i ) ;
                i = -1;
            }
            else if ( mAssetBundleList[i] != null && mAssetBundleList[i].name == asset_name )
            {
                return mAssetBundleList[i];
            }
        }

        AssetBundle ab;

        string path = FileChk_Ver( asset_name + ".den");
        if ( path == null ) path = SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + asset_name + ".den";

        if ( FileChk( path ) == true )
        {
            ab = AssetBundle.LoadFromFile( path );
            if ( ab != null )
            {
                ab.name = asset_name;
                mAssetBundleList.Add( ab );
            }
            return ab;
        }
        return null;
    }

    // リストに記録したAssetBundleをnameで開放
    public void UnloadAssetBundle( string asset_name )
    {
        // Unloads the first cached bundle with that name together with its loaded objects, but
        // leaves its entry in the list. Null entries met before it are pruned.
        for ( int i = 0; i < mAssetBundleList.Count; ++i )
        {
            if ( mAssetBundleList[i] == null )
            {
                mAssetBundleList.RemoveAt( i );
                i = -1;
            }
            else if ( mAssetBundleList[i] != null && mAssetBundleList[i].name == asset_name )
            {
                mAssetBundleList[i].Unload( true );
                break;
            }
        }

        if ( SingletonMonoBehaviour<MaterialMgr>.Instance != null ) SingletonMonoBehaviour<MaterialMgr>.Instance.UpdateAB();
    }

    /// <summary>
    /// Returns the first existing path DataPath + VerDir[i] + file_name, in VerDir order, or null.
    /// Example: VerDir ["v2/", "v1/"] tries the v2 copy before the v1 copy.
    /// </summary>
    public string FileChk_Ver(string file_name)
    {
        string path = null;

        for(int i = 0 ; i < VerDir.Count ; ++i)
        {
            path = SingletonMonoBehaviour<cGameMgr>.Instance.DataPath + VerDir[i] + file_name;
            if ( FileChk( path ) ) return path;
        }
        return null;
    }

    // 指定のファイルがあるか？
    public bool FileChk( string path )
    {
        return System.IO.File.Exists( path );
    }

    // 指定のファイルがあるか？
    public bool FileChk( string path, long file_size )
    {
        // True only when the file exists and its length in bytes equals file_size exactly.
        return System.IO.File.Exists( path ) && new System.IO.FileInfo( path ).Length == file_size;
    }
}

/// <summary>
/// 32bitフラグ管理用
/// </summary>
[Serializable]
public class cBit32
{
    /// <summary>
    /// All 32 flags live in this one word, and each flag is a bit mask.
    /// </summary>
    private uint m_Flg;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_Flg = 0;
    }

    /// <summary>
    /// フラグチェック
    /// </summary>
    /// <param name="flg"></param>
    /// <returns></returns>
    public bool ChkFlg( uint flg )
    {
        // True when any bit of the mask is set, not all of them. Example: m_Flg 0b0101 with flg
        // 0b0110 gives true through bit 2.
        return ( m_Flg & flg ) != 0;
    }

    /// <summary>
    /// フラグセット
    /// </summary>
    /// <param name="flg"></param>
    /// <param name="b"></param>
    public void SetFlg( uint flg, bool b = true )
    {
        // true sets every bit in the mask, and false clears every bit in the mask. Other bits stay
        // unchanged.
        if ( b )
            m_Flg |= flg;
        else
            m_Flg &= ~flg;
    }

    /// <summary>
    /// フラグ取得
    /// </summary>
    /// <returns></returns>
    public uint GetFlg()
    {
        return m_Flg;
    }

    /// <summary>
    /// フラグを直接指定
    /// </summary>
    /// <param name="f"></param>
    public void Set( uint f )
    {
        // Replaces all 32 flags at once.
        m_Flg = f;
    }
}
