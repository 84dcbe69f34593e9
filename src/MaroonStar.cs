/*
 * Drives a boost gauge. UseMaroon raises a level, capped at 4, and refills a timer;
 * UpdateMaroonStar counts the timer down and drops one level each time it runs out, refilling it
 * until level 0. Each level sets cInter targets for fire-shader color, grade and scroll speed and
 * for the star and overlay sprite colors. Every frame those values are advanced, and changed ones
 * are pushed to a per-instance material that FireSprite uses. Three child stars show the train's
 * MaroonStarParam in steps of 10. Init must run first to create that material, and Remove destroys
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaroonStar : MonoBehaviour {

	public TrainUI mTrainUI;

	public List<MaroonStarChild> ChildStar;

	public List<Color> StarColor = new List<Color>();

	public cInter RPow = new cInter();
	public cInter GPow = new cInter();
	public cInter BPow = new cInter();
	public cInter Grade = new cInter();
	public cInter Scroll1 = new cInter();
	public cInter Scroll2 = new cInter();

	public UI2DSprite StarSprite;

	public UI2DSprite OverSprite;
	public UI2DSprite Over2Sprite;

	public UI2DSprite FireSprite;

	private float sc1 = 0f;
	private float sc2 = 0f;

	/// <summary>
	/// Seconds one boost level lasts before it drops; also the full value for the overlay fill.
	/// </summary>
	public float MaroonTimeMax = 15f;
	public float MaroonTime = 0;

	/// <summary>
	/// Boost level, clamped by SetMaroonLv to at most 4; it selects the shader and sprite targets.
	/// </summary>
	public int MaroonLv = 0;


	public cInter StarR = new cInter();
	public cInter StarG = new cInter();
	public cInter StarB = new cInter();

	public cInter OverR = new cInter();
	public cInter OverG = new cInter();
	public cInter OverB = new cInter();

	public UILabel LvLabel;
	public ParticleSystem UseParticle;

	public Material BaseMaroonFireMat;
	public Material Mat;

	public int ToLv;

	[Button("_SetLv","レベル設定")]
	public int _setlv;

	/// <summary>
	/// Applies ToLv with t = 1, where UseMaroon passes 0.5.
	/// </summary>
	private void _SetLv()
	{
		SetMaroonLv(ToLv, 1f);
	}

	private Vector3 pos;

	/// <summary>
	/// Refills the timer only when it is empty or the level is already 4, so a use at a lower level
	/// mid-boost keeps the remaining time and just adds a level. The particle goes over the child
	/// star being filled; e.g. a param of 23 gives index 2, which is 48 units right of the first
	/// star.
	/// </summary>
	public void UseMaroon()
	{
		if (MaroonTime <= 0f || MaroonLv >= 4)
		{
			MaroonTime = MaroonTimeMax;
		}

		SetMaroonLv(MaroonLv + 1, 0.5f);
		UpdateMaroonOver();
		UpdateChildStar();

		int index = (int)(old_maroon_param / 10f);

		pos = ChildStar[0].transform.localPosition;
		pos.x += index * 24;

		UseParticle.transform.localPosition = pos;
		UseParticle.Play();
	}

	/// <summary>
	/// Sets the level and label, then per level picks the shader color (red toward white), a grade
	/// from -2 to 2 and the scroll speeds, and snaps the sprite colors with t = 0. Level n uses
	/// StarColor[n-1] and StarColor[n] (level 0 reuses 0 and 1), so level 4 needs five entries.
	/// </summary>
	private void SetMaroonLv(int lv,float t)
	{
		MaroonLv = lv;

		if (MaroonLv > 4)
		{
			MaroonLv = 4;
		}

		if(MaroonLv >= 4)
		{
			LvLabel.text = "BoostMax";
		}
		else
		{
			LvLabel.text = "Boost" + MaroonLv.ToString();
		}

		switch (lv)
		{
		case 0:
			{
				col.r = 1f;
				col.g = 0f;
				col.b = 0f;

				SetRGBPow(col, t);

				Grade.Set(cInter.eInter.eSub, -2f, t);

				SetSpriteColor(StarColor[0], 0f);
				SetOverColor(StarColor[1], 0f);

				Scroll1.Set(cInter.eInter.eAddSub, -0.1f, t * 2f);
				Scroll2.Set(cInter.eInter.eAddSub, -0.2f, t * 2f);

			}
			break;
		case 1:
			{
				col.r = 1f;
				col.g = 0.5f;
				col.b = 0f;

				SetRGBPow(col, t);

				Grade.Set(cInter.eInter.eSub, -1f, t);

				SetSpriteColor(StarColor[0], 0f);
				SetOverColor(StarColor[1], 0f);

				Scroll1.Set(cInter.eInter.eAddSub, -0.1f, t * 2f);
				Scroll2.Set(cInter.eInter.eAddSub, -0.3f, t * 2f);
			}
			break;
		case 2:
			{
				col.r = 1f;
				col.g = 1f;
				col.b = 0f;

				SetRGBPow(col, t);

				Grade.Set(cInter.eInter.eSub, 0f, t);


				SetSpriteColor(StarColor[1], 0f);
				SetOverColor(StarColor[2], 0f);

				Scroll1.Set(cInter.eInter.eAddSub, -0.2f, t * 2f);
				Scroll2.Set(cInter.eInter.eAddSub, -0.4f, t * 2f);
			}
			break;
		case 3:
			{
				col.r = 1f;
				col.g = 1f;
				col.b = 0.5f;

				SetRGBPow(col, t);

				Grade.Set(cInter.eInter.eSub, 1f, t);

				SetSpriteColor(StarColor[2], 0f);
				SetOverColor(StarColor[3], 0f);

				Scroll1.Set(cInter.eInter.eAddSub, -0.3f, t * 2f);
				Scroll2.Set(cInter.eInter.eAddSub, -0.5f, t * 2f);
			}
			break;
		case 4:
			{
				col.r = 1f;
				col.g = 1f;
				col.b = 1f;

				SetRGBPow(col, t);

				Grade.Set(cInter.eInter.eSub, 2f, t);

				SetSpriteColor(StarColor[3], 0f);
				SetOverColor(StarColor[4], 0f);
				
				Scroll1.Set(cInter.eInter.eAddSub, -0.4f, t * 2f);
				Scroll2.Set(cInter.eInter.eAddSub, -0.6f, t * 2f);
			}
			break;
		}

		UpdateMat();
	}

	private void SetSpriteColor(Color sprite_col,float t)
	{
		StarR.Set(cInter.eInter.eSub, sprite_col.r, t);
		StarG.Set(cInter.eInter.eSub, sprite_col.g, t);
		StarB.Set(cInter.eInter.eSub, sprite_col.b, t);

		UpdateSpriteColor();
	}

	private void UpdateSpriteColor()
	{
		col.r = StarR.Get();
		col.g = StarG.Get();
		col.b = StarB.Get();

		StarSprite.color = col;
	}

	private void SetOverColor(Color over_col, float t)
	{
		OverR.Set(cInter.eInter.eSub, over_col.r, t);
		OverG.Set(cInter.eInter.eSub, over_col.g, t);
		OverB.Set(cInter.eInter.eSub, over_col.b, t);

		UpdateOverColor();
	}

	private void UpdateOverColor()
	{
		col.r = OverR.Get();
		col.g = OverG.Get();
		col.b = OverB.Get();

		OverSprite.color = col;

		Over2Sprite.color = col;
	}

	/// <summary>
	/// Only sets targets; the shader sees them when UpdateMat runs.
	/// </summary>
	private void SetRGBPow(Color rgb, float t)
	{
		RPow.Set(cInter.eInter.eSub, rgb.r, t);
		GPow.Set(cInter.eInter.eSub, rgb.g, t);
		BPow.Set(cInter.eInter.eSub, rgb.b, t);
	}

	/// <summary>
	/// Both overlays fill in proportion to the remaining time; e.g. 6 of 15 seconds fills 0.4.
	/// </summary>
	private void UpdateMaroonOver()
	{
		OverSprite.fillAmount = MaroonTime / MaroonTimeMax;
		Over2Sprite.fillAmount = MaroonTime/MaroonTimeMax;
	}

	/// <summary>
	/// Shared scratch color for every sprite write and level setup; only r, g and b are ever
	/// written, so its alpha stays 1 from Color.white.
	/// </summary>
	private Color col = Color.white;

	/// <summary>
	/// Resets the timer, caches and gauge, creates the material once, and enters level 0 at once.
	/// The old_* caches get values outside every level target (-1, -100), so the first UpdateMat
	/// writes every shader float.
	/// </summary>
	public void Init()
	{
		MaroonTime = 0f;

		UpdateMaroonOver();

		old_r = -1f;
		old_g = -1f;
		old_b = -1f;
		old_grade = -100f;
		sc1 = 0f;
		sc2 = 0f;
		old_sc1 = -100f;
		old_sc2 = -100f;

		old_maroon_param = 0f;
		UpdateChildStar();

		if(Mat == null)
		{
			Mat = cGameMgr.Instance.MgrInstantiate<Material>(BaseMaroonFireMat);
		}

		SetMaroonLv(0, 0f);
	}

	/// <summary>
	/// Each of the three stars covers 10 points. Full stars use StarMaxColor, and the one filling
	/// uses StarUpColor with a fraction; e.g. 14 gives star 0 full and star 1 at 0.4, and 30 or
	/// more fills all three.
	/// </summary>
	private void UpdateChildStar()
	{
		//0〜9
		if (old_maroon_param < 10f)
		{
			ChildStar[0].Over.color = StarUpColor;
			ChildStar[0].Over.fillAmount = old_maroon_param/10f;
			ChildStar[1].Over.fillAmount = 0f;
			ChildStar[2].Over.fillAmount = 0f;
		}
		//10〜19
		else if (old_maroon_param < 20f)
		{
			ChildStar[0].Over.color = StarMaxColor;
			ChildStar[1].Over.color = StarUpColor;
			ChildStar[0].Over.fillAmount = 1f;
			ChildStar[1].Over.fillAmount = (old_maroon_param - 10f)/10f;
			ChildStar[2].Over.fillAmount = 0f;
		}
		//20〜29
		else if (old_maroon_param < 30f)
		{
			ChildStar[0].Over.color = StarMaxColor;
			ChildStar[1].Over.color = StarMaxColor;
			ChildStar[2].Over.color = StarUpColor;

			ChildStar[0].Over.fillAmount = 1f;
			ChildStar[1].Over.fillAmount = 1f;
			ChildStar[2].Over.fillAmount = (old_maroon_param-20f)/10f;
		}
		//30
		else
		{
			ChildStar[0].Over.color = StarMaxColor;
			ChildStar[1].Over.color = StarMaxColor;
			ChildStar[2].Over.color = StarMaxColor;

			ChildStar[0].Over.fillAmount = 1f;
			ChildStar[1].Over.fillAmount = 1f;
			ChildStar[2].Over.fillAmount = 1f;
		}
	}

	public Color StarUpColor;
	public Color StarMaxColor;
	private float old_maroon_param = 0f;

	public void UpdateMaroonStar(float t)
	{
		if(MaroonTime > 0f)
		{
			// On expiry MaroonTimeMax is added rather than assigned, so this frame's overshoot
			// carries into the lower level; at level 0 the timer stops at 0.
			MaroonTime -= t;
			if (MaroonTime <= 0f)
			{
				//　値が下がる音
				cGameMgr.Instance.PlaySysSE( cGameMgr.Instance.SoundMgr.Maroon_Down );

				SetMaroonLv(MaroonLv-1, 0.5f);

				if (MaroonLv > 0)
				{
					MaroonTime += MaroonTimeMax;
				}
				else
				{
					MaroonTime = 0f;
				}

				mTrainUI.mTrain.UpdateMaroonTurbo();
			}
			UpdateMaroonOver();
		}

		// Child stars redraw only when the train's param changes.
		if (old_maroon_param != mTrainUI.mTrain.mBtlTrain.MaroonStarParam)
		{
			old_maroon_param = mTrainUI.mTrain.mBtlTrain.MaroonStarParam;
			UpdateChildStar();
		}


		// Each UpdateInter result is ORed into one dirty flag; |= on bools does not short-circuit,
		// so all six values still advance.
		is_update = false;

		is_update |= cGameMgr.Instance.UpdateInter(RPow, t);
		is_update |= cGameMgr.Instance.UpdateInter(GPow, t);
		is_update |= cGameMgr.Instance.UpdateInter(BPow, t);
		is_update |= cGameMgr.Instance.UpdateInter(Grade, t);

		is_update |= cGameMgr.Instance.UpdateInter(Scroll1, t);
		is_update |= cGameMgr.Instance.UpdateInter(Scroll2, t);

		// Scroll values act as rates, integrated into the sc1 and sc2 offsets each frame.
		sc1 += Scroll1.Get() * t;
		sc2 += Scroll2.Get() * t;

		// Offsets change every frame, so the scroll floats are pushed either way; the full path
		// also compares color and grade.
		if(is_update)
		{
			UpdateMat();
		}
		else
		{
			UpdateMatSC();
		}

		is_update = false;

		is_update |= cGameMgr.Instance.UpdateInter(StarR, t);
		is_update |= cGameMgr.Instance.UpdateInter(StarG, t);
		is_update |= cGameMgr.Instance.UpdateInter(StarB, t);

		if (is_update)
		{
			UpdateSpriteColor();
		}

		is_update = false;

		is_update |= cGameMgr.Instance.UpdateInter(OverR, t);
		is_update |= cGameMgr.Instance.UpdateInter(OverG, t);
		is_update |= cGameMgr.Instance.UpdateInter(OverB, t);

		if (is_update)
		{
			UpdateOverColor();
		}
	}

	private float old_r;
	private float old_g;
	private float old_b;
	private float old_grade;

	private float old_sc1;
	private float old_sc2;

	private bool is_update = false;

	/// <summary>
	/// Writes only the shader floats whose cInter value differs from the cache, then the scroll
	/// offsets.
	/// </summary>
	private void UpdateMat()
	{
		is_update = false;
		if (old_r != RPow.Get())
		{
			is_update = true;
			Mat.SetFloat(Define.FireRGB_R,RPow.Get());
			old_r = RPow.Get();
		}
		if (old_g != GPow.Get())
		{
			is_update = true;
			Mat.SetFloat(Define.FireRGB_G,GPow.Get());
			old_g = GPow.Get();
		}

		if (old_b != BPow.Get())
		{
			is_update = true;
			Mat.SetFloat(Define.FireRGB_B,BPow.Get());
			old_b = BPow.Get();
		}

		if (old_grade != Grade.Get())
		{
			is_update = true;
			Mat.SetFloat(Define.Shader_Per, Grade.Get());
			old_grade = Grade.Get();
		}

		if (old_sc1 != Scroll1.Get())
		{
			is_update = true;
			old_sc1 = Scroll1.Get();
		}
		if (old_sc2 != Scroll2.Get())
		{
			is_update = true;
			old_sc2 = Scroll2.Get();
		}

		UpdateMatSC();
	}

	/// <summary>
	/// Runs every frame, directly or through UpdateMat, and reassigns Mat to FireSprite between
	/// deactivating and reactivating its object.
	/// </summary>
	private void UpdateMatSC()
	{
		Mat.SetFloat(Define.SCROOL_X1,sc1);
		Mat.SetFloat(Define.SCROOL_X2,sc2);

		FireSprite.gameObject.SetActive(false);
		FireSprite.material = Mat;
		FireSprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// Destroys the material copy made in Init, if there is one.
	/// </summary>
	public void Remove()
	{
		if (Mat != null)
		{
			Destroy(Mat);
		}
	}
}
