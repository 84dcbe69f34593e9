/*
 * Drives the full-screen fade cover: FadeAlpha runs between 0 (clear) and 1 (covered), and
 * FadeUpdate writes it into the sprite alpha while it moves. The cover shows a black or white
 * sprite, or a picture tinted white so it keeps its colors. Init starts fully covered in black
 * with the loading display hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//画面全体のフェードと読み込み中の表示
public class FadeEntity : MonoBehaviour
{
	public cInter FadeAlpha = new cInter();	//0で明け 1で覆う
	public Camera mCamera;
	public UI2DSprite FadeSprite;
	public GameObject LoadingTree;
	public Sprite BKSprite;
	public Sprite WhiteSprite;
	Color mColor = Color.black;

	//最初は黒で覆っておく
	public void Init()
	{
		FadeAlpha.Set(1f);
		SetBKSprite();
		HideLoading();
	}

	public void FadeUpdate(float t)
	{
		if (FadeAlpha.IsStop() == false)
		{
			FadeAlpha.UpDate(t);
			UpdateFadeAlpha();
		}
	}

	public void UpdateFadeAlpha()
	{
		mColor.a = FadeAlpha.Get();
		FadeSprite.color = mColor;
		// At alpha 0 the sprite is switched off, so a clear cover draws nothing.
		FadeSprite.gameObject.SetActive(mColor.a > 0f);
	}

	public bool IsFade() { return FadeAlpha.IsStop() == false; }
	public bool IsFadeStop() { return FadeAlpha.IsStop(); }

	//フェードか読み込み表示がある間はカメラが要る
	public bool IsCam() { return FadeAlpha.Get() > 0f || LoadingTree.activeSelf; }

	public void ShowLoading() { LoadingTree.SetActive(true); }
	public void HideLoading() { LoadingTree.SetActive(false); }

	public void SetBKSprite() { SetSprite(BKSprite, Color.black); }
	public void SetWhiteSprite() { SetSprite(WhiteSprite, Color.white); }

	//読み込み済みのバンドルにある画像で覆う
	public void ChangeSprite(string sprite_name)
	{
		Sprite sp = SingletonMonoBehaviour<MaterialMgr>.Instance.LoadSprite(sprite_name);
		if (sp != null) SetSprite(sp, Color.white);
	}

	public IEnumerator _ChangeSprite(string ab_name, string sprite_name)
	{
		cAssetLoader loader = SingletonMonoBehaviour<cGameMgr>.Instance.Loader;
		AssetBundle ab = loader.GetAssetBundle(ab_name);
		Sprite sp = (ab != null) ? loader.LoadSprite(ab, sprite_name, FilterMode.Bilinear, Define.PIVOT_CENTER)
			: loader.LoadSprite_Direct(ab_name, sprite_name, FilterMode.Bilinear, Define.PIVOT_CENTER);
		if (sp != null) SetSprite(sp, Color.white);
		yield return null;
	}

	void SetSprite(Sprite sp, Color col)
	{
		FadeSprite.sprite2D = sp;
		mColor = col;
		// The current alpha is applied to the new color right away, so the new sprite appears at
		// the fade's present strength.
		UpdateFadeAlpha();
	}
}
