/*
 * Holds the game's shared definitions: settings for updating asset bundles, enums for music, CPU
 * behaviour, events, trains, stories, rail flags and options, and uint bit masks for pads, race
 * state, train state, comic scripts and CPU orders. It also holds save-file names, screen and
 * message-window layout, and static shader property ids that start at -1. Its static helpers map a
 * name back to an enum value by comparing each value's ToString with the string. Other helpers
 * pack four bytes into one 32-bit value, or split it again, lowest byte first.
 */
using UnityEngine;




/// <summary>
/// Mostly constants, statics and nested enums, used as Define.X; the two layer fields below are the
/// only instance members.
/// </summary>
public class Define
{
	//AB更新関係
	public const string VER = "Ver1.28.1";
	public const string DL_URL = "http://downloads.example/d5/";
	public const string DL_VER_FILE = "ver_list.txt";
	public const string DL_DATALIST = "datalist.txt";
	public const string BundleExp = ".den";



	#region 定数

	/// <summary>
	/// SearchMusicType scans values 0 to Max-1 by name, and Max (8) is its not-found result, so new
	/// types go before Max.
	/// </summary>
	public enum MusicType
	{
		SS,
		LS,
		BS,
		CS,
		RS,
		Menu,

		Other,
		AudioCD,
		Max
	}


	public enum eCPU   //評価点用
	{
		eCPU_NORM,  //通常
		eCPU_TOP,   //上っ面
		eCPU_W,     //先行カモフラ
		eCPU_BTM,	//下勝ち
		eCPU_RYOSUKE_BTM,	//連祐ビッタリ下
		eCPU_RYOSUKE_TOP,	//連祐ビッタリ上
		eCPU_PLAYER, //pさま
		eCPU_LENGTH_TOP,//長い上
		eCPU_LENGTH_BTM,//長い下
		eCPU_BREAKE_TOP,	//ブレーキ上
		eCPU_TOP_AND_SPEED, //上速
		eCPU_BTM_AND_SPEED, //下速
		eCPU_LENGTH_TOP_SPEED, //長上速
		eCPU_LENGTH_BTM_SPEED, //長下速
		eCPU_PLAYER_LINE, //pさまライン
		eCPU_MY_LINE,		//自分ライン
		eCPU_BTM_AND_ATK,	//下攻撃
		eCPU_BREAKE_BTM,	//ブレーキ下
	}


	/// <summary>
	/// These are instance fields, not static, so the layer lookups run each time a Define is
	/// constructed; LayerMask.NameToLayer gives -1 for a layer name that does not exist.
	/// </summary>
	public int RAILEVENT_LAYER = LayerMask.NameToLayer("Ignore Raycast");
	public int FADE_LAYER = LayerMask.NameToLayer("TransparentFX");

	public enum eDosan
	{
		TrainJump = 10,
	}



	/// <summary>
	/// The explicit values start three groups, 0 to 5, 10 to 11 and 100 to 102, so FromUnder is 11
	/// and MountPos is 102; adding a member shifts only the later members of its own group.
	/// </summary>
	public enum eBtlEventType
	{
		RainStop,
		RainStart,
		WiperStart,
		WiperStop,
		SoundStop,
		SoundStart,
		ToUnder = 10,
		FromUnder,
		CityPos = 100,
		CityScale,
		MountPos,
	}

	public enum eCamPos
	{
		eTop,
		eUp,
		eFront,
		eDriver,
		eFree
	}

	public enum eEventType
	{
		Player,
		CPU,
		Fast,
		Goal,
		GoalEvent,
		FreeRunFastEvent,
	}

	public enum eKoukoku
	{
		e2x1,
		e1x2,
		e1x1,
	}

	/// <summary>
	/// Hatena is -1, so counting restarts after it: GetTrain is 0 and PlayMsg is 6.
	/// </summary>
	public enum eSysMsgType
	{
		Hatena = -1,
		GetTrain,
		OpenStory,
		MenuMsg,
		LED_Main,
		LED_Sub,
		BookName,
		PlayMsg,
	}

	public enum eTrainBtlPos
	{
		eTP_TOP,
		eTP_Btm,
		eTP_Near,
		eTP_Err,
	}



	/// <summary>
	/// Pivots are normalized: (0.5, 0.5) is the centre and (0.5, 0) the middle of the bottom edge.
	/// </summary>
	public static readonly Vector2 PIVOT_CENTER = new Vector2(0.5f, 0.5f);
	public static readonly Vector2 PIVOT_BTM = new Vector2(0.5f, 0);



	//'_'から始まるものは、使用を避けてください
	public static int Shader_Per = -1;

	/// <summary>
	/// Nothing in this class assigns these ids; DekiMeter passes Shader_Color and
	/// Shader_EmissionColor from here to Material.SetColor, so they need real ids before its
	/// methods run.
	/// </summary>
	public static int Shader_MainTex = -1;
	public static int Shader_MaskTex = -1;
	public static int Shader_Color = -1;
	public static int Shader_AlphaColor = -1;
	public static int Shader_Noise = -1;
	public static int Shader_BlockNoise = -1;
	public static int Shader_Gritch = -1;
	public static int Shader_EffTime = -1;

	public static int Shader_EmissionColor = -1;
	public static int Shader_SpeColor = -1;
	public static int Shader_EmissionMap = -1;
	public static int Shader_RenderTex = -1;
	public static int Shader_TexPos = -1;
	public static int Shader_TintColor = -1;
	public static int Shader_Cutoff = -1;
	public static int Shader_Glossiness = -1;
	public static int Shader_BumpMap = -1;
	public static int Shader_BumpScale = -1;
	public static int Shader_Cull = -1;
	public static int Shader_SrcBlend = -1;
	public static int Shader_DstBlend = -1;
	public static int Shader_ZWrite = -1;
	public static int Shader_DissolveMaskInvert = -1;
	public static int Shader_DissolveMaskBoundsMin = -1;
	public static int Shader_DissolveMaskBoundsMax = -1;
	public static int Shader_DissolveMaskTRS = -1;




	public static int RGBSplitSize = -1;


	//トゥーンシェーダー
	public static int Shader_Toon_B_Cutout = -1;
	public static int Shader_Toon_B_SelfLit = -1;
	public static int Shader_Toon_B_Ref = -1;
	public static int Shader_Toon_Cutout = -1;
	public static int Shader_Toon_Cutout_AlphaBase = -1;
	public static int Shader_Toon_Light_Intensity = -1;
	public static int Shader_Toon_SelfLit_Intensity = -1;
	public static int Shader_Toon__SelfShadowHardness = -1;
	public static int Shader_Toon_Ref_Intensity = -1;
	public static int Shader_Toon_Ref_Roughtness = -1;
	public static int Shader_Toon_Ref_Metalic = -1;




	//LED用
	public static int FireRGB_R = -1;
	public static int FireRGB_G = -1;
	public static int FireRGB_B = -1;

	/// <summary>
	/// Three-argument Color, so each has alpha 1 and channels from 0 to 1.
	/// </summary>
	public static Color LS_Color = new Color(1, 0, 0);
	public static Color BS_Color = new Color(0, 0, 0.8f);
	public static Color CS_Color = new Color(0, 0.4f, 0);
	public static Color RS_Color = new Color(1, 0.6f, 0);
	public static Color SS_Color = new Color(0.8f, 0, 1);
	public static Color SP_Color = new Color(0, 0.25f, 0.625f);

	public static int ShowMax = 11;
	public static int SCROOL_X1 = -1;
	public static int SCROOL_X2 = -1;
	public static int SCROOL_Y1 = -1;
	public static int SCROOL_Y2 = -1;



	public const float MsgWnd_MenuPos_X = 0.0f;
	/// <summary>
	/// -(1080 / 2) + 100 is -440, which is 100 units above the bottom edge of a 1080-high area
	/// whose origin is at its centre.
	/// </summary>
	public const float MsgWnd_MenuPos_Y = -(1080.0f / 2.0f) + 100.0f;
	public const float MsgWnd_BtlPos_X = -350.0f;
	public const float MsgWnd_BtlPos_Y = -(1080.0f / 2.0f) + 100.0f;

	public const float MSGWnd_BtlOffset_X = -590.0f;
	public const float MSGWnd_BtlOffset_Y = 75.0f;

	public const float FRAME_RATE = 60.0f;
	public const float ScreenX = 1920.0f;
	public const float ScreenY = 1080.0f;
	/// <summary>
	/// Evaluated at compile time, giving 960 and 540.
	/// </summary>
	public const float ScreenX_Half = ScreenX / 2.0f;
	public const float ScreenY_Half = ScreenY / 2.0f;

	public const float SPEARK_TIME = 30.0f;
	public const float SPAERK_PARAM = 8.0f;

	public enum eOrg
	{
		// 既定の2形式 (SaveData.SetDefaultData) は選択リストの枠を共有する: Ojh100 は先頭の H2000、Keikyu600 は Yuri。
		// 同じ値の名前のどれを ToString が返すかは並びで決まる: この並びで本来の形式名が返る (SearchOrg とデータ名が使う)
		Ojh100,
		H2000 = Ojh100,
		X200,
		H4050,
		H7011,
		E233,
		H8200,
		TQ5050,
		TQ5000,
		TQ9001,
		TQ300,
		TQ8500,
		Pano,
		Mu2000,
		T50000,
		T200,
		DRC,
		H2800,
		H9000,
		KQ21XX,
		JR2000,
		Rapit,
		K8000,
		Arban21000R,
		H8008,
		KQ2199,
		H2300,
		JR223,
		K800,
		H7001,
		K80,
		Yuri,
		Keikyu600 = Yuri,
		/// <summary>
		/// Because Keikyu600 = Yuri (30), counting resumes from that value, so AE86 is 31 and
		/// SelectMax is 37, the number of distinct values; the aliases add no slots.
		/// </summary>
		AE86,
		Deki,
		MIZ1000,
		KB1300,
		K9,
		MC86,
		SelectMax
	};

	/// <summary>
	/// SearchStory needs the full member name, prefix included, such as "eE233"; eStoryMax (9) is
	/// both the count and its not-found result.
	/// </summary>
	public enum eStory
	{
		eHX200,
		eE233,
		eTQ5050,
		eTQ5000,
		eTQ300,
		eTQ8500,

		eTQ8500Last,
		eLS,
		eSeNormal,
		eStoryMax,
	}



	/// <summary>
	/// Every member has an explicit value from 0 to 31, so reordering lines keeps the numbers;
	/// eRF_MAX is 32.
	/// </summary>
	public enum eRailFlg
	{
		RAIL_FLG_NO_DRIFT = 0,			//運転の挙動を設定するフラグ(0x03 で判定したらダメ)	斜めジャンプのレールは急激な方向転換を行わない
		pRAIL_FLG_BRIDGE = 1,			//一応設けた橋モード。たまに手を加えよう。　
		RAIL_FLG_LAST00 = 2,
		RAIL_FLG_LAST01 = 3,
		RAIL_FLG_LAST_POS = 4,
		RAIL_FLG_TURN = 5,				//前の輪の動き制御　回転　前1010後1010
		RAIL_FLG_DRIFT_FLY = 6,			//前の輪の動き制御　1010,1010
		RAIL_FLG_HUMIKIRI = 7,			//踏切用　前ただ　後の輪　1010　1010
		RAIL_FLG_1W_DRIFT_L = 8,		//前輪の動き制御　前1010
		RAIL_FLG_1W_DRIFT_R = 9,		//前輪の動き制御　1010 後の輪・・・・・・・・・・回転
		RAIL_FLG_1W_RET_DRIFT = 10,		//システマティックフライ用
		RAIL_FLG_HUKURO_ONLY = 11,		//電車幅でフィルターする事を禁止してお袋範囲で判定する
		rail_flg_12 = 12,				//連結器フラグ(ゲーム中立経過終了用
		rail_flg_13 = 13,				//連結器フラグ(ゲーム中立経過終了用
		RAIL_FLG_OTHER_RAIL = 14,		//cタイムアタックで使用する他レール
		RAIL_FLG_CLASH_CAM = 15,		//クラッシュカメラシェイクを入れる
		RAIL_FLG_L_RG = 16,				//左カーブ
		RAIL_FLG_R_RG = 17,				//右カーブ
		RAIL_FLG_DOSAN_R = 18,
		RAIL_FLG_DOSAN_L = 19,
		RAIL_FLG_NO_DRAW = 20,
		RAIL_FLG_ONEWHEEL_L = 21,
		RAIL_FLG_ONEWHEEL_R = 22,
		RAIL_FLG_ONEWHEEL_FLY = 23,
		RAIL_FLG_L_DRIFT = 24,
		RAIL_FLG_R_DRIFT = 25,
		RAIL_FLG_RET_DRIFT = 26,       //一輪ロックの制御（主にカーブ用
		rail_flg_27 = 27,
		RAIL_FLG_R_RUN = 28,
		RAIL_FLG_L_RUN = 29,
		RAIL_FLG_CHANGEPOS = 30,
		RAIL_FLG_DISABLE = 31,             //何故入っているのか不明な、Ignore Raycastです
		eRF_MAX = 32,


	};


	public const string PAD_L_X = "L_XAxis";
	public const string PAD_L_Y = "L_YAxis";
	public const string PAD_R_X = "R_XAxis";
	public const string PAD_R_Y = "R_YAxis";
	public const string PAD_Digi_X = "DPad_XAxis";
	public const string PAD_Digi_Y = "DPad_YAxis";

	public const uint PAD_NON = 0;
	/// <summary>
	/// Worked example: a mask holding both human pads is PAD_1 | PAD_2 = 48, and the CPU pads are
	/// the much higher bits 20 and 21.
	/// </summary>
	public const uint PAD_1 = 1 << 4;//16
	public const uint PAD_2 = 1 << 5;//32
	public const uint PAD_CPU_1 = 1 << 20;
	public const uint PAD_CPU_2 = 1 << 21;


	/// <summary>
	/// Bank limits are symmetric, from -15 to +15.
	/// </summary>
	public const float MAX_BANK = 15.0f;
	public const float MIN_BANK = -15.0f;

	public const float FIT_FIRE_FRAME = 0.5f;//炎表示開始フレーム
	public const float CPU_WAIT_FRAME = 0.1f;
	public const int PAD_MAX = 2;
	public const float ChkFireStop = 0.1f;
	public const float ClashTime = 0.5f;//衝突後点滅時間

	public const int HURIKO_RAILCHK_CNT = 8;
	public const int MAX_TF = 2;
	public const int MAX_TRAIN_SPEED_SCRIPT = 7;
	public const int MAX_BUFF_POS = 2;
	public const float ONETRACK_HIGHT = 0.05f;
	public const float ONETRACK_X = 4.72f;
	public const float ONETRACK_X_NALLOW = 3.55f;



	//レースマネージャーのフラグ
	public const uint MGR_FLG_NONE = 0;
	/// <summary>
	/// Race manager bits 0 to 4 and 15 are combined with | in one uint.
	/// </summary>
	public const uint MGR_FLG_RAIN = 1 << 0;
	public const uint MGR_FLG_RACE_START = 1 << 1;
		//前方車次第で減速入る
	public const uint MGR_FLG_CPU_DRIFT_CHK = 1 << 2;
		//止まらない（時間切れゴールしたＣＰＵ）
	public const uint MGR_FLG_NONE_GOAL = 1 << 3;
		//ゲーム終了済み
	public const uint MGR_FLG_RACE_END = 1 << 4;//16
		//登場　非表示になる
	public const uint MGR_FLG_TRAIN_IN = 1 << 15;


	//TRAIN_PARAM用のフラグ
	public const uint TRAIN_PARAM_NONE = 0;
		//ブースト状態
	public const uint TRAIN_PARAM_BOOST = 1 << 0;
		//ブレーキ状態
	public const uint TRAIN_PARAM_BREAKE = 1 << 1;
		//カモフラ用指定ピッタリブレーキ
	public const uint TRAIN_PARAM_SP_BREAKE = 1 << 2;
		//クラッシュ状態へ
	public const uint TRAIN_PARAM_CLASH = 1 << 4;
		//頂点からのロック状態解除
	public const uint TRAIN_PARAM_TOP_OUTRUN = 1 << 5;
		//他車からのロック状態解除
	public const uint TRAIN_PARAM_OTHER_OUTRUN = 1 << 6;
		//画面外へ
	public const uint TRAIN_PARAM_OUT = 1 << 8;
		//橋から頂点に入った際の処理
	public const uint TRAIN_PARAM_BRIDGE_TOP = 1 << 10;
		//炎が上がる、スリップストリーム中
	public const uint TRAIN_PARAM_SC_FIRE = 1 << 13;
		//各状態停止
	public const uint TRAIN_PARAM_SLEEP = 1 << 14;
		//カメラ視点開始のスピードスクリプト
	public const uint TRAIN_PARAM_SC_KUTEN = 1 << 15;
		//スクリプト用停止フラグ（ストップのゴーよ止まれが出る
	public const uint TRAIN_PARAM_SC_STOP = 1 << 16;
		//スクリプト用ゴーフラグ　経由地
	public const uint TRAIN_PARAM_SC_GO = 1 << 17;
		//車内へのカメラがはコリ表示されているか
	public const uint TRAIN_PARAM_L_HAKO = 1 << 18;
		//車内へのカメラがはコリ表示されているか
	public const uint TRAIN_PARAM_R_HAKO = 1 << 19;
		//二体が左側にドリフトして近づいていく状態
	public const uint TRAIN_PARAM_DRIFT2 = 1 << 20;
		//一体だけが左側にドリフトして抜けていった
	public const uint TRAIN_PARAM_ONE_DRIFT_FALSE = 1 << 21;
		//カーブ後の背面
	public const uint TRAIN_PARAM_BACK = 1 << 22;
		//画面の完全フィットモードへ
	public const uint TRAIN_PARAM_ALL_FIT = 1 << 23;
		//エンジン状態（低速トルク
	public const uint TRAIN_PARAM_ENGINE = 1 << 24;
		//揺れ低減の加速状態（0尾根　1頂点　2下がり
	public const uint TRAIN_PARAM_TARBIN = 1 << 25;
		//前へ抜けて表へクラッシュ
	public const uint TRAIN_PARAM_TRUE_OUT = 1 << 26;
		//ミス逆走
	public const uint TRAIN_PARAM_RETURN = 1 << 27;
		//尻尾ドズリ
	public const uint TRAIN_PARAM_BRINDATK = 1 << 28;
		//ソフトに突っ込む
	public const uint TRAIN_PARAM_SOFT_ATK = 1 << 29;
		//急ブレーキ停止
	public const uint TRAIN_PARAM_FRONT_STOP = 1 << 30;


	//レイルで判定するフラグのテーブル
	public const uint RAIL_FLG_NONE = 0;


	//コミックスクリプト再生状態
	public const uint COMIC_SCRIPT_FLG_NONE = 0;
		//字幕処理開始
	public const uint COMIC_SCRIPT_FLG_START = 1 << 0;
		//字幕処理終了
	public const uint COMIC_SCRIPT_FLG_END = 1 << 1;
		//カメラ制御を開始
	public const uint COMIC_SCRIPT_FLG_CAM_CTRL = 1 << 3;//8
													//字幕スキップ禁止
	public const uint COMIC_SCRIPT_FLG_SKIP_OK = 1 << 4;//16
													//スクリプトの走行スピードを変更させる
	public const uint COMIC_TRAIN_SPEED_SCRIPT_1 = 1 << 5;//32
	/// <summary>
	/// In the comic mask only bit 2 is left unassigned among bits 0 to 20.
	/// </summary>
	public const uint COMIC_TRAIN_FIRE = 1 << 6;//64
													//スクリプトの走行スピードを変更させる
	public const uint COMIC_TRAIN_SPEED_SCRIPT_2 = 1 << 7;//128
	public const uint COMIC_TRAIN_FIRE_2 = 1 << 8;//256
													//スクリプトの走行スピードを変更させる
	public const uint COMIC_TRAIN_SPEED_SCRIPT_3 = 1 << 9;
	//解放しない
	public const uint COMIC_SCRIPT_FLG_NO_RELEASE = 1 << 10;
	public const uint COMIC_SCRIPT_FLG_TITLE_MODE = 1 << 11;
	//選択画面へ遷移する箇所
	public const uint COMIC_SCRIPT_FLG_SET_RELEASE = 1 << 12;
	public const uint COMIC_SCRIPT_FLG_D2_SC_CAM = 1 << 13;
	public const uint COMIC_SCRIPT_FLG_SKIP_ALL = 1 << 14;
	//スクリプトの走行スピードを変更させる
	public const uint COMIC_TRAIN_SPEED_SCRIPT_4 = 1 << 15;
	//シンクロ遅延箇所 この地点までクイックスキップで早送り可能
	public const uint COMIC_QUICK_SAVE_FLG = 1 << 16;
													//スクリプトの走行スピードを変更させる
	public const uint COMIC_TRAIN_SPEED_SCRIPT_5 = 1 << 17;
													//スクリプトの走行スピードを変更させる
	public const uint COMIC_TRAIN_SPEED_SCRIPT_6 = 1 << 18;
													//スクリプトの走行スピードを変更させる
	public const uint COMIC_TRAIN_SPEED_SCRIPT_7 = 1 << 19;


		//BGまでの距離を調整する
	public const uint COMIC_SCRIPT_FLG_OFFSET = 1 << 20;



		//レイルで判定するフラグ
		public const int MAX_RAILFLG = 1;



	//CPU用パラメーターMAX
	public const int MAX_BTL_POINT_CNT = 3;

	//CPU指示のBIT紹介
	public const uint CPU_FLG_NONE = 0;
	public const uint CPU_FLG_NO_OUTRUN = 1 << 0;
	public const uint CPU_FLG_LEFT_LINE = 1 << 1;
	public const uint CPU_FLG_RIGHT_LINE = 1 << 2;
	public const uint CPU_FLG_BREAKE = 1 << 3;

	/// <summary>
	/// An int count placed between the CPU_FLG masks; those masks continue below at bits 4 to 6, so
	/// all seven fit in one uint without overlap.
	/// </summary>
	public const int MAX_CPU_PARAM_2ND = 5;

	//独自
	public const uint CPU_FLG_SCRIPT_SPEED = 1 << 4;
	public const uint CPU_FLG_PLAYER_LINE = 1 << 5;
	public const uint CPU_FLG_MY_LINE = 1 << 6;


	//ドリフト炎倍速時間
	public const float DRIFT2_FIRE_FRAME = 0.5f;



	//使用する時は、必ず頭に「/」を付けて
	public const string InGamePath = "/InGameData/";
	/// <summary>
	/// Each begins with "/" so it can follow a directory string that has no trailing separator;
	/// InGamePath, ScreenShotPath and RecordPath also end with "/" so a file name can follow
	/// directly.
	/// </summary>
	public const string SavePath = "/SystemSS.dat";
	public const string SaveOptionPath = "/Option.dat";
	public const string MusicSavePath = "/MusicList.dat";
	public const string OpenCDSavePath = "/OpenCDList.dat";
	public const string KeySavePath = "/Keyconfig.dat";
	public const string ScreenShotPath = "/ScreenShot/";
	public const string RecordPath = "/Record/";

	/// <summary>
	/// Unlike the paths above, these two have no leading "/".
	/// </summary>
	public const string DiskInfoPath = "disk_info_ss.bin";
	public const string MusicDBPath = "music_db.den";



	//オプションフラグ
	public const uint OPTION_LIGHTEFFECT = 0x01;
	/// <summary>
	/// Single bits from 0x01 to 0x400, so several options combine in one uint.
	/// </summary>
	public const uint OPTION_RAIN = 0x02;
	public const uint OPTION_REF = 0x04;
	public const uint OPTION_LS_MUSIC = 0x08;
	public const uint OPTION_BS_MUSIC = 0x10;
	public const uint OPTION_CS_MUSIC = 0x20;
	public const uint OPTION_RS_MUSIC = 0x40;
	public const uint OPTION_OP_TRAIN = 0x80;
	public const uint OPTION_KQSOUND = 0x100;
	public const uint OPTION_TOKYO = 0x200;
	public const uint OPTION_GNSOUND = 0x400;

	/// <summary>
	/// Option bits of SaveData.OptionFlg; the sound ones are the OPTION_ masks above.
	/// </summary>
	public enum eOption : uint
	{
		/// <summary>
		/// Only the last three members take their values from the OPTION_ constants; from
		/// OpTrainRand on, values differ from the similar OPTION_ names, e.g. LS_Music is 0x10
		/// while OPTION_LS_MUSIC is 0x08, so test a bit with the set it was stored with.
		/// </summary>
		LightEffect = 0x1,
		Rain = 0x2,
		Ref = 0x4,
		OpTrainRand = 0x8,
		LS_Music = 0x10,
		BS_Music = 0x20,
		CS_Music = 0x40,
		RS_Music = 0x80,
		KQSound = OPTION_KQSOUND,
		CS_Tokyo = OPTION_TOKYO,
		GN_Sound = OPTION_GNSOUND,
	}

	//セーブする形式の数
	public const int SaveOrgMax = (int)eOrg.SelectMax;



	//列車名をstr→enumに
	public static eOrg SearchOrg(string str)
	{
		// Linear scan that returns the first value whose name compares equal; on no match it logs
		// an error and returns SelectMax (37), so callers must check for it, e.g. "Foo" gives 37.
		// A null str also ends here, since CompareTo(null) on a non-null string is nonzero.
		for (int i = 0; i < (int)eOrg.SelectMax; ++i)
		{
			eOrg type = (eOrg)i;

			if (type.ToString().CompareTo(str) == 0)
				return type;
		}

		Debug.LogError(str + " None");

		return eOrg.SelectMax;
	}


	/// <summary>
	/// Same scan as SearchOrg but with no log: "AudioCD" gives 7, and anything unknown gives Max.
	/// </summary>
	public static MusicType SearchMusicType(string str)
	{
		for (int i = 0; i < (int)MusicType.Max; ++i)
		{
			MusicType type = (MusicType)i;

			if (type.ToString().CompareTo(str) == 0)
				return type;
		}

		return MusicType.Max;
	}

	public static eStory SearchStory(string str)
	{
		// Same name scan again; no match gives eStoryMax without a log.
		for (int i = 0; i < (int)eStory.eStoryMax; ++i)
		{
			eStory type = (eStory)i;

			if (type.ToString().CompareTo(str) == 0)
				return type;
		}

		return eStory.eStoryMax;
	}


	public static uint Flg(byte flg1, byte flg2, byte flg3, byte flg4)
	{
		// flg1 is the lowest byte; e.g. Flg(1, 2, 3, 4) is 0x04030201 = 67305985, and since each
		// byte lands in its own 8 bits no sum can carry.
		return
		(uint)flg1 +
		(((uint)flg2) << 8) +
		(((uint)flg3) << 16) +
		(((uint)flg4) << 24);
	}

	/// <summary>
	/// Inverse of the packing overload: 0x04030201 gives flg1 = 1, flg2 = 2, flg3 = 3, flg4 = 4.
	/// </summary>
	public static void Flg(uint flg, ref byte flg1, ref byte flg2, ref byte flg3, ref byte flg4)
	{
		flg4 = (byte)((flg >> 24) & 0xFF);
		flg3 = (byte)((flg >> 16) & 0xFF);
		flg2 = (byte)((flg >> 8) & 0xFF);
		flg1 = (byte)((flg) & 0xFF);
	}

	public static byte[] Int2Byte(int flg)
	{
		// Lowest byte first; masking after the signed shift keeps each byte in range, so -1 gives
		// {255, 255, 255, 255}.
		return new byte[] { (byte)(flg & 0xFF), (byte)(flg >> 8 & 0xFF), (byte)(flg >> 16 & 0xFF), (byte)(flg >> 24 & 0xFF) };
	}

	public static int Byte2Int(byte[] p)
	{
		// A null or short array logs and returns 0, which looks the same as a stored zero; bytes
		// after the fourth are ignored.
		if (p == null || p.Length < 4)
		{
			Debug.LogError("Byte2Int Err!!");
			return 0;
		}

		// p[3] << 24 can set the sign bit, so {255, 255, 255, 255} returns -1, making this the
		// exact inverse of Int2Byte.
		return p[0] + (p[1] << 8) + (p[2] << 16) + (p[3] << 24);
	}
	#endregion
}
