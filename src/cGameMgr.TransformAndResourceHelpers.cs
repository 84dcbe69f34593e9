/*
 * Holds the manager's global settings, volume levels and loaded data tables, and supplies shared
 * helpers for transforms, stage setup and resource release. Most transform helpers use the shared
 * scratch vector v: they read a Transform's local position, rotation or scale, overwrite one or
 * more components (often from a cInter or cListInter), and write the result back. InitStageData
 * builds StageBGMName for the story chosen by SetStory, taking the player's saved music choices
 * when valid and the story's defaults otherwise. The Destroy, Remove and release helpers free
 * textures, materials, audio, BGM and asset bundles, and the dissolve helpers push box-collider
 * bounds into shader properties. MusicTbl parses track strings and checks against save data
 * whether a song is unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class cGameMgr : SingletonMonoBehaviour<cGameMgr>
{
	//アプリケーションバージョン
	public int DataVer = 101;
	/// <summary>
	/// The load callbacks start as empty delegates, so they can be invoked before anything
	/// subscribes without a null check.
	/// </summary>
	public System.Action<string,BGM> LoadBGMComp = delegate ( string a, BGM b ) { };
	public System.Action<string,MoterSound> LoadMoterComp = delegate ( string a, MoterSound b ) { };
	public System.Action<bool> LoadStageComp = delegate ( bool a ) { };
	public cInter MasterBGMVol = new cInter();
	public cInter MasterSEVol = new cInter();
	public float MasterRainVol = 1.0f;//雨のみ別
	public float MasterTalkVol = 1.0f;//会話のみ別
	public float MasterClashVol = 1.0f;//連結部のみ
	public float MasterTarbinVol = 1.0f;//通風口のみ
	public float MasterKQVol = 1.0f;//KQポイント音のみ
	public float MasterUVVol = 1.0f;//UV音のみ
	cInter BGMVol = new cInter();
	cInter SEVol = new cInter();
	public cInter RainVol = new cInter();
	cInter3D RainTreeRot = new cInter3D();
	Vector3 outcam_v = Vector3.zero;
	public int ScreenMax = 1;//ScreenQUAD数
	cBit32 MgrFlg = new cBit32();
	public bool IsFog = true;
	public float FogDensity = 0.005f;
	public float LongFogDensity = 0.001f;
	public bool TrainUpdate = true;
	cInter FogInter = new cInter();
	cInter LongFogInter = new cInter();
	cInter BlindFogDensityInter = new cInter();
	public KeyData[] mKeyData = new KeyData[ 2 ];
	public bool ShowComic = true;

	public SaveData mSaveData = new SaveData();
	public List<uint> SaveMusicList = new List<uint>();
	public List<uint> OpenCDList = new List<uint>();
	public int SmokeIndex = 2;//通風口

	public int TrackInfoVer = -1;
	public List<CD_Track_Info> mCD_Track_InfoList = new List<CD_Track_Info>();
	public List<DD_Data> mDD_DataList = new List<DD_Data>();
	public List<TrainTbl> mTrainTbl = new List<TrainTbl>();
	public List<StoryTbl> mStoryTbl = new List<StoryTbl>();
	public List<SysMsgTbl> mSysMsgTbl = new List<SysMsgTbl>();
	public List<int> mBaseLoadComic = new List<int>();
	public List<MusicTbl> mMusicList = new List<MusicTbl>();
	public int HumanCnt = 1;
	public int WinTrain = -1;
	public int[] BtlPoint = new int[ 3 ];
	public FileTbl mDLTbl = new FileTbl();
	public List<string> StageBGMName = new List<string>();
	public List<TrainAura> CreatedTrainAura = new List<TrainAura>();
	cInter m_Fire_UV = new cInter();
	public int ResetRailNo = -1;
	public List<BGM> mStageBGM = new List<BGM>();
	public int PlayedStageBGMNo = -1;
	public bool Option_FrameLoop = true;
	public float MgrUpdate = 0.016f;
	public float MgrUpdate_FPS = 1.0f;
	public float FramePer = 1.0f;
	public float PerTime = -1.0f;
	cInter MgrUpdatePer = new cInter();
	public float sound_vol = 1.0f;
	float humikiri_vol = 1.0f;
	cInter Humikiri_Vol = new cInter();

	public void AddLoadProgress()
	{
		if( mRailMgr == null ) return;
		// Plain assignment replaces any earlier LoadProgress handler. Nothing happens when
		// mRailMgr is not set.
		mRailMgr.LoadProgress = ProgressProc;
	}
	public RenderTexture GetSceneTex()
	{
		return mMainCamera.m_LastTex;
	}
	void ProgressProc( string s, int now, int all )
	{
		mLoadingBar.SetLabel( s );
		// The bar receives now/all as a fraction, e.g. 3 of 12 gives 0.25. With all equal to 0 the
		// float division yields infinity or NaN rather than throwing.
		mLoadingBar.Set( (float)now / (float)all, 0.1f );
	}

	/// <summary>
	/// DSpeed and ToKm invert each other: 120 becomes 120 / 60 * 1.11 = 2.22, and ToKm(2.22) gives
	/// back 120.
	/// </summary>
	public float DSpeed( float speed ){ return speed / 60f * 1.11f;}
	public float ToKm ( float speed ){ return speed * 60f / 1.11f; }
	public void InitTransform( Transform parent, Transform child )
	{
		// Setting parent keeps the child's world pose, so the three resets that follow are what
		// place the child at the parent's origin with unit scale and no rotation.
		child.parent = parent;
		child.localScale = Vector3.one;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
	}

	public void SetPosX( Transform t, cInter pos )
	{
		// localPosition returns a struct copy, so the components are edited on v and the whole
		// vector is assigned back.
		v = t.localPosition;
		v.x = pos.Get();
		t.localPosition = v;
	}
	public void SetPos( Transform t, cInter pos, float x, float y )
	{
		v = t.localPosition;
		// One cInter value scales both axes: Get() = 2, x = 1, y = -0.5 gives (2, -1), and z is
		// left as it was.
		v.x = x * pos.Get();
		v.y = y * pos.Get();
		t.localPosition = v;
	}
	public void SetPosY( Transform t, cInter pos )
	{
		v = t.localPosition;
		v.y = pos.Get();
		t.localPosition = v;
	}
	public void SetPosY( Transform t, cListInter pos_y )
	{
		v = t.localPosition;
		v.y = pos_y.Get();
		t.localPosition = v;
	}
	public void SetLocalPos( Transform t, Vector3 pos )
	{
		t.localPosition = pos;
	}
	public void SetLocalPos( Transform t, float x, float y, float z )
	{
		v = t.localPosition;
		v.x = x;
		v.y = y;
		v.z = z;
		t.localPosition = v;
	}
	public void SetLocalPosX( Transform t, float x )
	{
		v = t.localPosition;
		v.x = x;
		t.localPosition = v;
	}
	public void SetLocalPosY( Transform t, float y )
	{
		v = t.localPosition;
		v.y = y;
		t.localPosition = v;
	}
	public void SetLocalPosZ( Transform t, float z )
	{
		v = t.localPosition;
		v.z = z;
		t.localPosition = v;
	}
	public void AddLocalPosZ( Transform t, float z )
	{
		v = t.localPosition;
		v.z += z;
		t.localPosition = v;
	}

	public void SetLocalRot( Transform t, float x, float y, float z )
	{
		// The current rotation is read but all three Euler angles are overwritten, so the result
		// depends only on x, y and z.
		v = t.localRotation.eulerAngles;
		v.x = x;
		v.y = y;
		v.z = z;
		t.localRotation = Quaternion.Euler( v );
	}
	public void SetLocalRotY( Transform t, cInter rot )
	{
		// The untouched axes come from Unity's Euler decomposition of the current rotation, in the
		// 0 to 360 range. They describe the same orientation but may differ from the angles
		// originally set.
		v = t.localRotation.eulerAngles;
		v.y = rot.Get();
		t.localRotation = Quaternion.Euler( v );
	}
	public void SetLocalRotY( Transform t, float y )
	{
		v = t.localRotation.eulerAngles;
		v.y = y;
		t.localRotation = Quaternion.Euler( v );
	}
	public void SetLocalRotX( Transform t, cInter rot, float offset = 0f, bool is_zero = false )
	{
		v = t.localRotation.eulerAngles;
		// With is_zero set, y and z are cleared, so the result is a pure X rotation of rot plus
		// offset.
		if( is_zero ){
			v.y = 0f;
			v.z = 0f;
		}
		v.x = rot.Get() + offset;
		t.localRotation = Quaternion.Euler( v );
	}
	public void SetRotZ( Transform t, cListInter rot, float offset )
	{
		v = t.localRotation.eulerAngles;
		v.z = rot.Get() + offset;
		t.localRotation = Quaternion.Euler( v );
	}
	public void SetRotZ( Transform t, cListInter rot, float offset, int dir )
	{
		v = t.localRotation.eulerAngles;
		// dir flips the whole sum: rot 10, offset 5, dir -1 gives -15 degrees.
		v.z = (rot.Get() + offset) * dir;
		t.localRotation = Quaternion.Euler( v );
	}
	public void SetScale( Transform t, cInter scale )
	{
		v = t.localScale;
		v.x = scale.Get();
		// Only x and y follow the value, and z keeps its current scale.
		v.y = v.x;
		t.localScale = v;
	}
	public void SetScaleX( Transform t, cInter scale )
	{
		v = t.localScale;
		v.x = scale.Get();
		t.localScale = v;
	}
	public void SetScaleX( Transform t, float x )
	{
		v = t.localScale;
		v.x = x;
		t.localScale = v;
	}
	public void SetScaleX( Transform t, cListInter scale )
	{
		v = t.localScale;
		v.x = scale.Get();
		t.localScale = v;
	}
	public void SetScaleY( Transform t, cInter scale )
	{
		v = t.localScale;
		v.y = scale.Get();
		t.localScale = v;
	}
	public void SetScaleY( Transform t, cListInter scale )
	{
		v = t.localScale;
		v.y = scale.Get();
		t.localScale = v;
	}
	public void SetScaleZ( Transform t, cInter scale )
	{
		v = t.localScale;
		v.z = scale.Get();
		t.localScale = v;
	}
	public void SetScaleAll( Transform t, cListInter scale )
	{
		v = t.localScale;
		v.x = scale.Get();
		v.y = scale.Get();
		v.z = scale.Get();
		t.localScale = v;
	}

	//角度調整
	public Vector3 NormAngle( Vector3 r )
	{
		// Each axis is shifted by at most one turn, so only inputs within -540 to 540 land in -180
		// to 180. For example 270 becomes -90, -200 becomes 160, 600 becomes 240, and exactly ±180
		// is left unchanged.
		if( r.x < -180f )
		{
			r.x += 360f;
		}
		else if( 180f < r.x )
		{
			r.x -= 360f;
		}

		if( r.y < -180f )
		{
			r.y += 360f;
		}
		else if( 180f < r.y )
		{
			r.y -= 360f;
		}

		if( r.z < -180f )
		{
			r.z += 360f;
		}
		else if( 180f < r.z )
		{
			r.z -= 360f;
		}
		return r;
	}

	public void SetStory( MenuModeSelect._MenuMode mode, Define.eStory story )
	{
		GameMode = mode;
		SelectStory = story;
		// The BGM name list is emptied here so that InitStageData builds it fresh for the new
		// story.
		StageBGMName.Clear();
		if( mLiveSplit != null ) mLiveSplit.BtlIndex = (int)SelectStory;
	}

	public void InitStageData()
	{
		// The out-of-sight flag and the train selections are reset before each stage load. The
		// flag is set again below only if the first track qualifies.
		IsOutofSight = false;
		if( SelTrain != null ){
			SelTrain = null;
		}
		if( SelTrainColor != null ){
			SelTrainColor = null;
		}
		StoryTbl story = SearchStoryTbl( SelectStory );
		if( story != null )
		{
			LoadStage_AssetName = story.StageDataName;
			// Story track i reads SaveMusicList slot bgm_index + i. For example, with bgm_index 4,
			// track 1 uses slot 5.
			int bgm_index = GetStoryBGMIndex( SelectStory );
			int count = story.MusicList.Count;
			for( int i = 0; i < count; i++ )
			{
				int music_index = bgm_index + i;
				// If the slot lies outside either list, an error is logged and the story's default
				// track name is used.
				if( music_index >= SaveMusicList.Count || music_index >= mMusicList.Count )
				{
					Debug.LogError( "music_index Err!!" );
					StageBGMName.Add( story.MusicList[i] );
				}
				else if( SaveMusicList[music_index] >= 10000 )
				{
					// A saved value of 10000 or more means no override, so the default name is
					// used without logging.
					StageBGMName.Add( story.MusicList[i] );
				}
				else
				{
					// Otherwise the saved value indexes mMusicList. For example, SaveMusicList[5]
					// = 7 selects mMusicList[7].FileName.
					int bgm_no = (int)SaveMusicList[music_index];
					if( bgm_no < 0 || bgm_no >= mMusicList.Count )
					{
						Debug.LogError( "bgm_no Err!!" );
						StageBGMName.Add( story.MusicList[i] );
					}
					else
					{
						MusicTbl music = SingletonMonoBehaviour<cGameMgr>.Instance.mMusicList[bgm_no];
						StageBGMName.Add( music.FileName );
						// Only the first track can set IsOutofSight, and only when its file name
						// is exactly "out_of_sight".
						if( i == 0 && music.FileName.CompareTo( "out_of_sight" ) == 0 )
						{
							IsOutofSight = true;
						}
					}
				}
			}
		}
		// LoadStage_Name is set even when no story table matches, while LoadStage_AssetName
		// changes only on a match.
		LoadStage_Name = "stagedata";
	}

  public Material[] ChangeMatTex( Renderer p, Texture2D tex, int mat_index )
  {
    if( p == null || tex == null ){
    Debug.LogError("ChangeMatTex Err!!" + mat_index);
      return null;
    }
    // Renderer.materials hands back an array of this renderer's own material instances, so edits
    // apply only after the array is assigned back. The new texture takes the wrap mode of the
    // current main texture, which therefore must exist at mat_index.
    Material[] mats = p.materials;
    tex.wrapMode = mats[mat_index].mainTexture.wrapMode;
    // The same texture goes into both the main and emission slots so the lit and glowing layers
    // stay matched.
    mats[mat_index].SetTexture( Define.Shader_MainTex, tex );
    mats[mat_index].SetTexture( Define.Shader_EmissionMap, tex );
    p.materials = mats;
    return mats;
  }
  public Material[] ChangeMatUV( Renderer p, Vector2 uv, int mat_index )
  {
    if( p == null ) return null;
    Material[] mats = p.materials;
    // Main and emission maps get the same UV offset so they scroll together.
    mats[mat_index].SetTextureOffset( Define.Shader_MainTex, uv );
    mats[mat_index].SetTextureOffset( Define.Shader_EmissionMap, uv );
    p.materials = mats;
    return mats;
  }

  public bool UpdateInter( cInter p, float t )
  {
    if( p == null ){ return false; }
    // The cInter is advanced only while running. True means it was updated; false means null or
    // already stopped.
    if( p.IsStop() == false ){
      p.UpDate( t );
      return true;
    }
    return false;
  }

  public void DestroySprite( List<Sprite> p )
  {
    for( int i = 0; i < p.Count; i++ ){
      DestroySprite( p[i] );
    }
    p.Clear();
  }
  public void DestroySprite( Sprite p )
  {
    if( p == null ){ return; }
    // allowDestroyingAssets is true, so sprites that are loaded assets can also be destroyed.
    UnityEngine.Object.DestroyImmediate( p, true );
    p = null;
  }
  public void DestroyTex( List<Texture2D> p )
  {
    for( int i = 0; i < p.Count; i++ ){
      DestroyTex( p[i] );
    }
    p.Clear();
  }
  public void DestroyTex( Texture2D p )
  {
    if( p == null ){ return; }
    UnityEngine.Object.DestroyImmediate( p, true );
    p = null;
  }
  public void DestroyTex( RenderTexture p )
  {
    if( p == null ){ return; }
    // GPU memory is released before the object is destroyed, and the data manager re-checks its
    // render textures after every call.
    p.Release();
    UnityEngine.Object.DestroyImmediate( p );
    p = null;
    mDataMgr.ChkRenderTex();
  }
  public void DestroyTex( Texture p )
  {
    if( p == null ){ return; }
    UnityEngine.Object.DestroyImmediate( p, true );
    p = null;
  }
  public void DestroyTex( List<IndexTex> p )
  {
    if( p == null ) return;
    for( int i = 0; i < p.Count; i++ ){
      DestroyTex( p[i] );
    }
		p.Clear();
  }
  public void DestroyTex( IndexTex p )
  {
    if( p == null ) return;
    // IndexTex frees itself through Remove rather than DestroyImmediate.
    p.Remove();
		p = null;
  }

	public void RemoveMat( Material p )
	{
		if( p == null ){ return; }
		UnityEngine.Object.DestroyImmediate( p );
		p = null;
	}
	public void RemoveMat( Material[] p )
	{
		if( p == null ) return;

		for( int i = 0; i < p.Length; i++ ){
			RemoveMat( p[i] );
		}
		p = null;
	}
	public void RemoveMat( List<Material> p )
	{
		if( p == null ) return;
		for( int i = 0; i < p.Count; i++ ){
			RemoveMat( p[i] );
		}
		p.Clear();
	}

	public void RemoveBGM( List<BGM> p )
	{
		if( p == null ) return;
		for( int i = 0; i < p.Count; i++ ){
			RemoveBGM( p[i] );
		}
		p.Clear();
	}
	public void RemoveBGM( BGM p )
	{
		if( p == null ) return;
		p.Release();
		p = null;
	}

	public void RemoveAudioClip( AudioClip[] p )
	{
		if( p == null ) return;
		for( int i = 0; i < p.Length; i++ ){
			RemoveAudioClip( p[i] );
		}
		p.Initialize();
	}
	public void RemoveAudioClip( List<AudioClip> p )
	{
		if( p == null ) return;
		for( int i = 0; i < p.Count; i++ ){
			RemoveAudioClip( p[i] );
		}
		p.Clear();
	}
	public void RemoveAudioClip( AudioClip p )
	{
		if( p == null ) return;
		// Only the sample data is unloaded; the clip object itself remains.
		p.UnloadAudioData();
		p = null;
	}

	public void RemoveAB( List<AB_AllName> p, bool flg = true )
	{
		if( p == null ) return;
		for( int i = 0; i < p.Count; i++ ){
			RemoveAB( p[i], flg );
		}
		p.Clear();
	}
	public void RemoveAB( AB_AllName p, bool flg )
	{
		if( p == null ) return;
		// flg is passed to Unload. For an AssetBundle, true also destroys objects loaded from it,
		// while false keeps them.
		p.Unload( flg );
		p = null;
	}
	public void RemoveAB( AssetBundle p, bool flg )
	{
		if( p == null ) return;
		p.Unload( flg );
		p = null;
	}



	void CreateDissolveBox()
	{
		// The prefab is created once, parented under the manager and kept inactive, so later calls
		// reuse it.
		if( DissolveBoxPrefab == null ){
			DissolveBoxPrefab = CreateObject("Prefab/DissolveBox", this.transform ).GetComponent<DissolveBox>();
			DissolveBoxPrefab.gameObject.SetActive(false);
		}
	}


	public void UpdateBounds( BoxCollider _box )
	{
		// The bounds are centred at the origin and sized to the collider's world bounds. TRS is
		// the inverse of the box's position and rotation without scale, which maps world points
		// into the box's frame for comparison with min and max.
		BoundData.center = Vector3.zero;
		BoundData.size = _box.bounds.size;
		BoundMin = BoundData.min;
		BoundMax = BoundData.max;
		TRS = Matrix4x4.TRS( _box.transform.position, _box.transform.rotation, Vector3.one ).inverse;
	}
	public void SetBoundsShader( Material mat, bool flg, BoxCollider _box )
	{
		if( flg )
		{
			mat.SetFloat( "_UseDissolve", 2f	);
			mat.SetTexture( "_DissolveMap1", BoundTex );
			mat.SetVector( "_DissolveMap1_ST", new Vector4(1,1,0,0) );
			mat.SetTextureOffset( "_DissolveMap1", Vector2.zero );
			mat.SetVector( "_DissolveMap1_Scroll", Vector3.zero );
			mat.SetTexture( "_DissolveEdgeTexture", EdgeTexture );
			// Both branches set the mask invert to -1; turning dissolve off also clears
			// _UseDissolve so the effect is no longer applied.
			mat.SetFloat( Define.Shader_DissolveMaskInvert, -1 );
			mat.SetFloat( "_DissolveEdgeColorIntensity", 1f );
			mat.SetVector( "_DissolveEdgeColor", Vector3.one );
			mat.SetFloat( "_DissolveEdgeWidth", 0.25f );
			mat.SetFloat( "_DissolveNoiseStrength", 0 );
			// UpdateBounds must run before SetMatBounds so that the material receives the current
			// box's min, max and TRS.
			UpdateBounds(_box);
			SetMatBounds( mat );
		}else{
			// Turning dissolve off only clears the flag and mask invert; the other dissolve
			// settings stay on the material.
			mat.SetFloat( "_UseDissolve", 0f );
			mat.SetFloat( Define.Shader_DissolveMaskInvert, -1 );
		}
	}
	public void SetMatBounds( Material mat )
	{
		// Pushes the cached bounds only, so several materials can share the box from the last
		// UpdateBounds call.
		mat.SetFloat( Define.Shader_DissolveMaskInvert, -1 );
		mat.SetVector( Define.Shader_DissolveMaskBoundsMin, BoundMin );
		mat.SetVector( Define.Shader_DissolveMaskBoundsMax, BoundMax );
		mat.SetMatrix( Define.Shader_DissolveMaskTRS, TRS );
	}


	public void SetStation( int st )
	{
		// Every station checker is deactivated before only the chosen one is started. An index at
		// or beyond the count leaves all of them inactive.
		for( int i = 0; i < mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList.Count; i++ ){
			mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList[i].gameObject.SetActive( false );
		}
		if( st < mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList.Count ){
			mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList[st].ChkStart();
		}
	}
	public void ShowStation( int st )
	{
		for( int i = 0; i < mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList.Count; i++ ){
			mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList[i].gameObject.SetActive( false );
		}
		if( st < mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList.Count ){
			// Same as SetStation, but it also plays the station-name cut-in when the checker
			// carries station data.
			StationData p = mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList[st].p;
			if( p != null ){
				StName.CutIn( p );
			}
			mComicMgr.mScriptEngine.mStationCheckerMgr.mStationList[st].ChkStart();
		}
	}
}
[Serializable]
public class TrainTbl
{
	/// <summary>
	/// Maps an organisation to the asset, table and file names of its motor sound.
	/// </summary>
	public Define.eOrg Org;
	public string moter_asset;
	public string moter_tbl;
	public string moter_filename;
}


[Serializable]
public class StoryTbl
{
    public Define.eStory Story;
    public string StageDataName;
    public int IsRain;
    public List<Define.eOrg> TrainList = new List<Define.eOrg>();
    public List<string> MusicList = new List<string>();
	public List<int> BookNo = new List<int>();
}

[Serializable]
public class SysMsgTbl
{
    public int Type;
    public int Index;
    public string IconName;
    public string[] Msg;
}

[Serializable]
public class MusicTbl
{
	public string _MusicType;
	public Define.eStory Story;
	public Define.MusicType MusicType;
	public int TrackNo;//音楽CD

	public List<int> AudioTrackList = new List<int>();
	public void SetAudioTrack( string str )
	{
		// A single entry is parsed from the whole string into TrackNo, e.g. "5" gives 5. Two or
		// more entries, e.g. "3/7", set TrackNo to -1 and append 3 and 7. The list is never
		// cleared, so repeated calls accumulate, and "5/" splits to one entry but then fails to
		// parse as a whole.
		string[] track_list = str.Split( new[] { @"/" }, StringSplitOptions.RemoveEmptyEntries );
		if( track_list.Length < 2 )
		{
			TrackNo = int.Parse( str );
		}else{
			TrackNo = -1;
			for( int i = 0; i < track_list.Length; i++ )
			{
				AudioTrackList.Add( int.Parse(track_list[i]));
			}
		}
	}

	public string FileName;//ファイル名
	public string Title;//曲名
	public string Info;//演奏時不明◆作曲者
	public string Album;//配信時不明
	public string URL;//WEB

	public void Init()
	{
		//Type検索
		Story = Define.SearchStory( _MusicType );
		// eStoryMax means _MusicType named no story, so it is looked up as a music type. A story
		// match always gives SS.
		if( Story == Define.eStory.eStoryMax )
		{
			MusicType = Define.SearchMusicType( _MusicType );

		}else{
			MusicType = Define.MusicType.SS;
		}
	}
	public bool IsOpenMusic()
	{
		// LS, BS, CS and RS come from save flags, and AudioCD checks owned tracks. Any other type
		// is always open.
		switch( MusicType )
		{
	    case Define.MusicType.LS:
			return SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsLSMusic();
	    case Define.MusicType.BS:
			return SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsBSMusic();
	    case Define.MusicType.CS:
			return SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsCSMusic();
	    case Define.MusicType.RS:
			return SingletonMonoBehaviour<cGameMgr>.Instance.mSaveData.IsRSMusic();
		case Define.MusicType.AudioCD:
			for( int i = 0; i < AudioTrackList.Count; i ++ )
			{
			    if( SingletonMonoBehaviour<cGameMgr>.Instance.IsAudioCD( (uint)AudioTrackList[i] ) ) return true;
			}
			// After a multi-track parse TrackNo is -1, so a song whose listed tracks are all
			// missing stays locked.
			if( TrackNo < 0 )
			{
			    return false;
			}else{
			    return SingletonMonoBehaviour<cGameMgr>.Instance.IsAudioCD( (uint)TrackNo );
			}
		default:
			return true;
		}
	}
}
