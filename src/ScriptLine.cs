using UnityEngine;

/// <summary>
/// 実行中のスクリプト 1 本。ComicMgr がスクリプト番号ごとに作り (名前は番号)、ScriptEngine が
/// PutScliptNo のコマンドから実行する。このオブジェクト自体がページで、コマ (sc.KomaList) はその子。
/// WaitTime などコマンド 1 つ分の状態は ScriptEngine.Inq が消す。
/// </summary>
public class ScriptLine : MonoBehaviour
{
	public ComicScript		sc				= null;		// スクリプトデータ
	public int				PutScliptNo		= 0;		// 実行中のコマンド番号
	public bool				IsStart			= false;	// 一度でも開始したか (終了後も true のまま)
	public bool				IsEnd			= false;	// 終了したか
	public bool				IsSkip			= false;	// スキップ区間中
	public int				BtnGotoNo		= -1;		// ボタンで飛ぶラベル (-1 無し)
	public float			WaitTime		= 0f;		// 待ち時間 (0 は未開始)
	public bool				WaitSkipFlg		= false;
	public bool				PlaySEFlg		= false;
	public AudioPlayer		ChkAudioPlayer	= null;		// 終了待ちのSE
	public ScriptLine		EndWaitScript	= null;		// 終了待ちのスクリプト
	public int				Play_FVT		= -1;		// 再生中の顔
	public float			mTimeLine		= 0f;		// TIME_LINE の開始時間
	public int				ScPoint			= 0;		// ADD_POINT の合計 (再開始でも残る)
	public int				KomaOffsetDepth	= 0;		// コマの描画順の底上げ

	private cInter3D		EyePos			= new cInter3D();	// ページの注視点
	private cInter			Zoom			= new cInter();		// ページの拡大率

	void Awake()
	{
		Zoom.Set(1f);
		UpdatePage();
	}

	/// <summary>
	/// 先頭から開始。実行中や終了済みでも最初からやり直す。ページの位置とコマ、ポイントはそのまま。
	/// </summary>
	public void StartScript()
	{
		PutScliptNo		= 0;
		IsStart			= true;
		IsEnd			= false;
		IsSkip			= false;
		BtnGotoNo		= -1;
		WaitTime		= 0f;
		WaitSkipFlg		= false;
		PlaySEFlg		= false;
		ChkAudioPlayer	= null;
		EndWaitScript	= null;
		Play_FVT		= -1;
	}

	public void End()
	{
		IsEnd	= true;
		IsSkip	= false;
	}

	public void AddPoint(int p)
	{
		ScPoint += p;
	}

	/// <summary>
	/// コマとページの更新 (ScriptEngine.Put がコマンドの後に呼ぶ)
	/// </summary>
	public void UpdateScript(float t)
	{
		if (EyePos.IsStop() == false || Zoom.IsStop() == false)
		{
			EyePos.UpDate(t);
			Zoom.UpDate(t);
			UpdatePage();
		}

		sc.UpdateScript(t);
	}

	/// <summary>
	/// 注視点が画面の中央に来るようにページを動かす
	/// </summary>
	private void UpdatePage()
	{
		transform.localPosition	= -EyePos.Get() * Zoom.Get();
		transform.localScale	= Vector3.one * Zoom.Get();
	}

	public void SetEyePos(Vector3 pos, float t, cInter.eInter type)
	{
		EyePos.Set(type, pos, t);
		UpdatePage();
	}

	public void SetZoom(float zoom, float t, cInter.eInter type)
	{
		Zoom.Set(type, zoom, t);
		UpdatePage();
	}

	/// <summary>
	/// コマ no に画像 img を表示する (アルファ 0 から。描画順は KomaOffsetDepth + no)
	/// </summary>
	public void SetComic(int no, int img)
	{
		Sprite sp = sc.SpriteList[img];

		sc.KomaList[no].Set(sp != null ? sp.texture : null);
		sc.KomaList[no].Tex.depth = KomaOffsetDepth + no;
	}

	/// <summary>
	/// コマ no にシーンの画面を表示する。w, h が 0 より大きければその大きさ (-1 は画面の大きさのまま)
	/// </summary>
	public void SetSceneTx(int no, float w, float h)
	{
		sc.KomaList[no].Set(SingletonMonoBehaviour<cGameMgr>.Instance.GetSceneTex());
		sc.KomaList[no].Tex.depth = KomaOffsetDepth + no;

		if (w > 0f && h > 0f)
		{
			sc.KomaList[no].Tex.width	= (int)w;
			sc.KomaList[no].Tex.height	= (int)h;
		}
	}

	public void SetComicPos(int no, float x, float y, float t, cInter.eInter type)
	{
		sc.KomaList[no].SetPos(x, y, t, type);
	}

	public void SetComicAlpha(int no, float from, float to, float t, cInter.eInter type)
	{
		sc.KomaList[no].SetAlpha(from, to, t, type);
	}

	public void SetComicScale(int no, float x, float y, float t, cInter.eInter type)
	{
		sc.KomaList[no].SetScale(x, y, t, type);
	}

	public void SetComicShake(int no, bool flg)
	{
		sc.KomaList[no].SetShake(flg);
	}

	public void SetComicKakapo(int no, bool flg)
	{
		sc.KomaList[no].SetKalapo(flg);
	}

	public void SetComicParticle(int no, bool flg)
	{
		sc.KomaList[no].SetComicParticle(flg);
	}

	public void SetNoTimeScale(int no, bool flg)
	{
		sc.KomaList[no].SetNoTimeScale(flg);
	}

	public void SetLight(int no, bool flg)
	{
		sc.KomaList[no].SetLight(flg);
	}

	public void SetLightOver(int no, bool flg)
	{
		sc.KomaList[no].SetLightOver(flg);
	}

	/// <summary>
	/// コマのアルファと拡大の補間が止まっていれば true (位置の補間は Koma の外から見えない)
	/// </summary>
	public bool ChkKomaAnime(int no)
	{
		Koma k = sc.KomaList[no];

		return (k.Alpha.IsStop() && k.Scale_x.IsStop() && k.Scale_y.IsStop());
	}

	/// <summary>
	/// 全コマを隠す。揺れとカカポも止める。
	/// </summary>
	public void HideAllComic()
	{
		for (int i = 0; i < sc.KomaList.Count; i++)
		{
			sc.KomaList[i].SetShake(false);
			sc.KomaList[i].SetKalapo(false);
			sc.KomaList[i].gameObject.SetActive(false);
		}
	}
}
