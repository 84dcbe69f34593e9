/*
 * Owns the game's audio sources: a pool of BGMPlayer objects addressed by a caller-chosen BGM
 * number, one sound-effect source, one system sound-effect source and a pool of voice sources.
 * PlayBGM and PlayBGMTime reuse the player that already holds a number or claim a free one through
 * SearchPlayer. The volume, pause and stop methods find players by the same number, and numbers at
 * or below -1000 act on several players at once. The Load methods fetch named clips or BGM data
 * through cGameMgr's Loader into the public fields that other code plays from.
 */
using UnityEngine;

public class cSoundMgr : MonoBehaviour {
	public BGMPlayer[] BGM_Player;
	public AudioSource SE_Player = null;
	public AudioSource SysSE_Player = null;
	public AudioSource[] VoPlayer;

	public void ClearBGM(){
		// Calls ClearBGM on each player in the pool.
		for (var i=0; i < BGM_Player.Length; i++) {
			BGM_Player[i].ClearBGM();
		}
	}

	public void SetVoVol(float v){
		for (var i=0; i < VoPlayer.Length; i++) {
			VoPlayer[i].volume = v;
		}
	}

	/// <summary>
	/// Returns true while any voice source is playing.
	/// </summary>
	public bool IsPlayVo(){
		for (var i=0; i < VoPlayer.Length; i++) {
			if(VoPlayer[i].isPlaying){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stops only the sound-effect and voice sources; BGM players and SysSE_Player are left
	/// running.
	/// </summary>
	public void AllStop(){
		SE_Player.Stop ();
		for (var i=0; i < VoPlayer.Length; i++) {
			VoPlayer[i].Stop();
		}
	}

	//----------------------------------------------------------
	// タービン
	//----------------------------------------------------------
	public AssetBundle TitleCall = null;
	public AudioClip TitleCallVo = null;

	public AssetBundle MenuBGMAB = null;
	public BGM MenuBGM;

	public AudioClip EnterSE;
	public AudioClip CanselSE;
	public AudioClip SelectSE;
	public AudioClip AssertSE;
	public AudioClip UI_Save;
	public AudioClip UI_Select;
	public AudioClip UI_TglOn;
	public AudioClip UI_TglOff;
	public AudioClip UI_Open;
	public AudioClip UI_Close;
	public AudioClip UI_Beep;

	public AudioClip BtlSE_Hurange;
	public AudioClip BtlSE_Breake;
	public AudioClip[] BrakeOut;
	public AudioClip Jump;
	public AudioClip LideOn;
	public AudioClip OneLideOn;
	public AudioClip OneTrack;
	public AudioClip BackDrift;
	public AudioClip[] Clash;
	public AudioClip[] RainHit;
	public AudioClip[] LFull;
	public AudioClip[] OneClash;
	public AudioClip[] AmbHit_s;
	public AudioClip[] AmbHit_m;

	public AssetBundle jr2000_ab = null;
	public BGM EngineSound;
	public BGM TarbinSound;
	public BGM TarbineLoop;
	public AudioClip TarbinEndSE;

	public AssetBundle kq_ab = null;
	public AudioClip KQVVVF;

	public AssetBundle jr223_ab = null;
	public AudioClip JR223Hone;

	public AssetBundle mu_ab = null;
	public AudioClip MuHone;

	public AssetBundle pano_ab = null;
	public AudioClip PanoHone;

	public AssetBundle maroon_ab = null;
	public AudioClip Maroon_Star = null;
	public AudioClip Maroon_Down = null;
	public AudioClip Maroon_Use1 = null;
	public AudioClip Maroon_Use2 = null;
	public AudioClip Maroon_Use3 = null;
	public AudioClip Maroon_Use4 = null;

	public AssetBundle uv_ab = null;
	public BGM UV_Moter;

	public AssetBundle k800_ab = null;
	public AudioClip K800Hone;

	public AssetBundle h2300_ab = null;
	public AudioClip H2300Hone;
	public AudioClip H2300SE0;
	public AudioClip H2300SE1;
	public AudioClip H2300SE2;
	public AudioClip H2300SE3;

	public AssetBundle ae86_ab = null;
	public AudioClip AE86_SE0;
	public AudioClip AE86_WinSE;

	public AssetBundle deki_ab = null;
	public AudioClip Deki_GN_Open;
	public AudioClip Deki_GN_Move;
	public AudioClip Deki_GN_Tamiya;
	public AudioClip Deki_GN_Drive;
	public AudioClip Deki_GN_End;

	public void LoadTarbine ()
	{
		// The three BGM objects are loaded by title through the Loader. The end clip comes from a
		// bundle that is unloaded with false right after, which frees the bundle while keeping the
		// loaded clip usable.
		EngineSound = new BGM ("jr2000_engine");
		SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadBGM (EngineSound.Title, EngineSound);

		TarbinSound = new BGM ("jr2000_jet");
		SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadBGM (TarbinSound.Title, TarbinSound);

		TarbineLoop = new BGM ("jr2000_tarbine");
		SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadBGM (TarbineLoop.Title, TarbineLoop);

		jr2000_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("jr2000_se");
		TarbinEndSE = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (jr2000_ab, "tarbine_end");
		jr2000_ab.Unload (false);
	}

	public void RemoveTarbine ()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM (TarbineLoop);
		SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM (TarbinSound);
		SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM (EngineSound);
		SingletonMonoBehaviour<cGameMgr>.Instance.RemoveBGM (UV_Moter);
	}
	
	/// <summary>
	/// Opens the bundle, loads one clip and then calls Unload(false), so the clip outlives the
	/// bundle; the field keeps its reference to the unloaded bundle. The other single-bundle
	/// loaders follow the same steps.
	/// </summary>
	public void LoadKQVVVF ()
	{
		kq_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("kq_se");
		KQVVVF = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (kq_ab, "kq_vvvf");
		kq_ab.Unload (false);
	}
	
	public void Load223Hone ()
	{
		jr223_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("jr223_se");
		JR223Hone = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (jr223_ab, "jr223_hone");
		jr223_ab.Unload (false);
	}

	public void LoadK800Hone ()
	{
		k800_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("k800_se");
		K800Hone = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (k800_ab, "k800_hone");
		k800_ab.Unload (false);
	}

	public void LoadH2300Hone ()
	{
		// All five clips must be loaded before Unload, because an unloaded bundle cannot serve
		// further loads.
		h2300_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("h2300_se");
		H2300Hone = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (h2300_ab, "h2300_hone");
		H2300SE0 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (h2300_ab, "h2300_se0");
		H2300SE1 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (h2300_ab, "h2300_se1");
		H2300SE2 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (h2300_ab, "h2300_se2");
		H2300SE3 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (h2300_ab, "h2300_se3");
		h2300_ab.Unload (false);
	}

	public void LoadMuHone ()
	{
		mu_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("mu_se");
		MuHone = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (mu_ab, "mu_hone");
		mu_ab.Unload (false);
	}

	public void LoadPanoHone ()
	{
		pano_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("pano_se");
		PanoHone = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (pano_ab, "pano_hone");
		pano_ab.Unload (false);
	}

	public void LoadMaroon ()
	{
		maroon_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("maroon_se");
		Maroon_Star = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (maroon_ab, "maroon_star");
		Maroon_Down = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (maroon_ab, "maroon_down");
		Maroon_Use1 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (maroon_ab, "maroon_use_1");
		Maroon_Use2 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (maroon_ab, "maroon_use_2");
		Maroon_Use3 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (maroon_ab, "maroon_use_3");
		Maroon_Use4 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (maroon_ab, "maroon_use_4");
		maroon_ab.Unload (false);
	}

	/// <summary>
	/// Loads BGM data by title only, with no bundle to unload; RemoveTarbine releases it.
	/// </summary>
	public void LoadUV ()
	{
		UV_Moter = new BGM ("uv_moter");
		SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadBGM (UV_Moter.Title, UV_Moter);
	}

	public void LoadAE86 ()
	{
		ae86_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("ae86_se");
		AE86_SE0 = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (ae86_ab, "nanka");
		AE86_WinSE = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (ae86_ab, "86_win");
		ae86_ab.Unload (false);
	}

	public void LoadDeki ()
	{
		deki_ab = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.GetAssetBundle ("deki_se");
		Deki_GN_Open = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (deki_ab, "gn_open");
		Deki_GN_Move = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (deki_ab, "gn_move");
		Deki_GN_Tamiya = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (deki_ab, "gn_tamiya");
		Deki_GN_Drive = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (deki_ab, "gn_drive");
		Deki_GN_End = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadAudioClip (deki_ab, "gn_end");
		deki_ab.Unload (false);
	}

	// プレイヤー検索
	private BGMPlayer SearchPlayer() {
		for (var i=0; i < BGM_Player.Length; i++) {
			if(!BGM_Player[i].IsPause && !BGM_Player[i].IsPlay()){
				return BGM_Player[i];
			}
		}
		Debug.LogError ("SearchPlayer!!");
		for (var i=0; i < BGM_Player.Length; i++) {
			if(BGM_Player[i].toStop){
				return BGM_Player[i];
			}
		}
		Debug.LogError ("SearchPlayer!!2");
		return null;
	}

	// Vo再生
	public AudioSource PlayVoice(UnityEngine.AudioClip vo) {
		for (var i=0; i < VoPlayer.Length; i++) {
			if (!VoPlayer[i].isPlaying) {
				VoPlayer[i].clip = vo;
				VoPlayer[i].Play();
				return VoPlayer[i];
			}
		}
		return null;
	}

	// 同じBGM番号のプレイヤーを取得
	public BGMPlayer ChkPlayer(int bgm_no) {
		for (var i=0; i < BGM_Player.Length; i++) {
			if(BGM_Player[i].BGMNo == bgm_no){
				Debug.LogError ("PlayBGM!! "+bgm_no);
				return BGM_Player[i];
			}
		}
		return null;
	}

	// BGM再生
	public BGMPlayer PlayBGM(int bgm_no,BGM bgm, bool is_loop = true, float vol = 100, float t=-1,bool is_play_abs = false) {
		if (bgm.loop == null) {
			Debug.LogError ("BGM Null!!");
			return null;
		}
		BGMPlayer p = ChkPlayer(bgm_no);
		if (p != null && !is_play_abs) {
			return p;
		}
		if (p != null && is_play_abs && p.IsPlay()) {
			return p;
		}
		p = SearchPlayer();
		if (p != null ){
			p.BGMNo = bgm_no;
			p.Play(bgm.loop,bgm.sound_table,is_loop,vol,t);
			return p;
		}
		return null;
	}

	// 時間指定でBGM再生
	public BGMPlayer PlayBGMTime(int bgm_no,BGM bgm, float start_time, bool is_loop = true, float vol = 100) {
		if (bgm.loop == null) {
			Debug.LogError ("BGM Null!!");
			return null;
		}
		BGMPlayer p = ChkPlayer(bgm_no);
		if (p != null) {
			if(p.IsTimeMin(start_time)){
				p.SetTime(start_time);
			}
			return p;
		}
		p = SearchPlayer();
		if (p != null ){
			p.BGMNo = bgm_no;
			p.Play(bgm.loop,bgm.sound_table,is_loop,vol,start_time);
			return p;
		}
		return null;
	}

	// BGMボリューム変更
	public void ChangeBGMVol(int bgm_no, float to, float t) {
		if(bgm_no <= -1000){
			for (var i=0; i < BGM_Player.Length; i++) {
				if(BGM_Player[i].BGMNo < 0){
					BGM_Player[i].Vol(to,t);
				}
			}
		}else{
			for (var i=0; i < BGM_Player.Length; i++) {
				if(BGM_Player[i].BGMNo == bgm_no){
					BGM_Player[i].Vol(to,t);
					return;
				}
			}
		}
	}

	// BGMポーズ
	public void PauseBGM(int bgm_no, int flg) {
		Debug.Log ("PauseBGM:"+bgm_no+" "+flg);
		if(bgm_no <= -1000){
			for (var i=0; i < BGM_Player.Length; i++) {
				if(BGM_Player[i].BGMNo < 0){
					if(flg > 0){
						BGM_Player[i].Pause();
					} else{
						BGM_Player[i].Resume();
					}
				}
			}
		}else{
			for (var i=0; i < BGM_Player.Length; i++) {
				if(BGM_Player[i].BGMNo == bgm_no){
					if(flg > 0){
						BGM_Player[i].Pause();
					} else{
						BGM_Player[i].Resume();
					}
					return;
				}
			}
		}
	}

	// BGM再生しているか
	public bool IsBGMPlay() {
		for (var i=0; i < BGM_Player.Length; i++) {
			if(BGM_Player[i].IsPlay()){
				return true;
			}
		}
		return false;
	}
	// BGM再生しているか
	public bool IsBGMPlay(int player_no) {
		return BGM_Player[player_no].IsPlay();
	}

	// BGM停止
	public void StopBGM(int bgm_no,float fade_time) {
		if(bgm_no < -1000){
			for (var i=0; i < BGM_Player.Length; i++) {
				BGM_Player[i].Stop(fade_time);
			}
		}else{
			for (var i=0; i < BGM_Player.Length; i++) {
				if(BGM_Player[i].BGMNo == bgm_no){
					BGM_Player[i].Stop(fade_time);
					return;
				}
			}
		}
	}

	// BGM停止
	public void StopAllBGM(float fade_time) {
		// fade_time is passed unchanged to each player's Stop.
		for (var i=0; i < BGM_Player.Length; i++) {
			BGM_Player[i].Stop(fade_time);
		}
	}

	// BGM更新
	public void UpdateBGMVol() {
		// Each player is asked to reapply its own volume.
		for (var i=0; i < BGM_Player.Length; i++) {
			BGM_Player[i].UpdateVol();
		}
	}

	// SEボリューム更新
	public void UpdateSEVol(float vol) {
		// Writes the value straight to SE_Player, and SetSysSEVol does the same for SysSE_Player,
		// with no scaling or clamping.
		SE_Player.volume = vol;
	}
	// SEボリューム更新
	public void SetSysSEVol(float vol) {
		SysSE_Player.volume = vol;
	}
}
