/*
 * Overheat gauge for a gas-turbine train. While the train runs above NormMaxSpeed,
 * OverSprite.fillAmount grows and the fire brightens. At full, TrackBom fires: the first two
 * bursts start a cooling drain, and the third sets bomb, after which only shaking remains.
 * RB26Cnt, raised by UseRB26, scales gauge gain, speed loss, fire colour and scroll. Init must run
 * before UpdateUVFire, which receives a step t from its caller.
 */
using UnityEngine;

public class UVFire : MonoBehaviour {

	public TrainUI mTrainUI;

	public Transform ShakeTree;

	public UI2DSprite StarSprite;
	public UI2DSprite OverSprite;
	public UI2DSprite FireSprite;

	public Material BaseUVFireMat;
	public Material Mat;

	public int RB26Cnt = 0;
	public int BombCnt = 0;

	public bool IsCooling = false;

	public float AddGuagePer = 1;
	public float DelSpeed = 0.001f;

	public UILabel CoolLabel;

	cListInter CoolAlpha = new cListInter();

	public cInter RPow = new cInter();
	public cInter GPow = new cInter();
	public cInter BPow = new cInter();
	public cInter FireAlpha = new cInter();

	Vector3 v = Vector3.zero;

	float over_speed;

	void SetRGBPow(Color rgb ,float t)
	{
		RPow.Set (cInter.eInter.eSub, rgb.r, t);
		GPow.Set (cInter.eInter.eSub, rgb.g, t);
		BPow.Set (cInter.eInter.eSub, rgb.b, t);
	}

	Color col = Color.white;
	public void Init()
	{

		CoolAlpha.Create (2);
		CoolAlpha.Set (0, cInter.eInter.eAdd, 1, 0, 0.5f);
		CoolAlpha.Set (1, cInter.eInter.eSub, 0, 1, 0.5f);
		CoolAlpha.SetLoop (true);
		CoolLabel.gameObject.SetActive (false);

		FireAlpha.Set (0);
		Mat = cGameMgr.Instance.MgrInstantiate<Material> (BaseUVFireMat);
		if (Mat != null) {
			FireSprite.material = Mat;
		}
		bomb = false;
		IsCooling = false;
		RB26Cnt = 0;
		BombCnt = 0;
		// This value is overwritten by UpdateRB26Param just below, which gives 0.25 at RB26Cnt 0.
		AddGuagePer = 0.5f;
		UpdateRB26Param ();
		OverSprite.fillAmount = 0;
		// The -1 markers make the next UpdateMat write all four shader values.
		old_r = -1;
		old_g = -1;
		old_b = -1;
		old_alpha = -1;
		sc1 = 0;
		sc2 = 0;
	}
	public void UseRB26()
	{
		RB26Cnt++;
		UpdateRB26Param ();
	}
	void UpdateRB26Param()
	{
		int count = RB26Cnt;
		switch (count) {
		default:
			// At RB26Cnt 2 this gives AddGuagePer 0.75, DelSpeed 0.201 and colour (1,1,0); from 3
			// up the colour is white.
			AddGuagePer = 0.25f + (RB26Cnt * 0.25f);
			DelSpeed = 0.001f + (RB26Cnt * 0.1f);
			col.r = 1;
			if (RB26Cnt > 1) {
				col.g = 1;
			} else {
				col.g = 0;
			}
			if (RB26Cnt > 2) {
				col.b = 1;
			} else {
				col.b = 0;
			}
			SetRGBPow (col, 1);
			SetFireSC (1);
			break;
		// Level 0 targets black with the base gain 0.25 and loss 0.001.
		case 0:
			AddGuagePer = 0.25f;
			DelSpeed = 0.001f;
			col.r = 0;
			col.g = 0;
			col.b = 0;
			SetRGBPow (col, 1);
			SetFireSC (1);
			break;
		}
		UpdateMat ();
		UpdateMatSC ();
	}
	float sc1 = 0;
	float sc2 = 0;
	void SetFireSC(float per = 1){
		// per scales only the RB26Cnt part. RB26Cnt 1 with per 1.5 gives sc1 -16 and sc2 -20.5,
		// while at RB26Cnt 0 they stay -4 and -5.5.
		sc1 = -4 + (-8 * RB26Cnt) * per;
		sc2 = -5.5f + (-10 * RB26Cnt) * per;
	}

	public void ResetUV()
	{
	}
	void UpdateMat()
	{
		if (Mat == null) {
			return;
		}
		// Each channel is written only when it differs from the last written value, and the sprite
		// is re-applied with an off/on toggle only if something changed.
		is_update = false;
		if (old_r != RPow.Get ()) {
			Mat.SetFloat (Define.FireRGB_R, RPow.Get ());
			old_r = RPow.Get ();
			is_update = true;
		}
		if (old_g != GPow.Get ()) {
			Mat.SetFloat (Define.FireRGB_G, GPow.Get ());
			old_g = GPow.Get ();
			is_update = true;
		}
		if (old_b != BPow.Get ()) {
			Mat.SetFloat (Define.FireRGB_B, BPow.Get ());
			old_b = BPow.Get ();

			is_update = true;
		}
		if (old_alpha != FireAlpha.Get ()) {
			Mat.SetFloat (Define.Shader_AlphaColor, FireAlpha.Get());
			old_alpha = FireAlpha.Get();
			is_update = true;
		}


		if (is_update) {
			FireSprite.gameObject.SetActive (false);
			FireSprite.material = Mat;
			FireSprite.gameObject.SetActive (true);
		}

	}
	void UpdateMatSC()
	{
		if (Mat == null) {
			return;
		}
		Mat.SetFloat (Define.SCROOL_Y1, sc1);
		Mat.SetFloat (Define.SCROOL_Y2, sc2);
		FireSprite.gameObject.SetActive (false);
		FireSprite.material = Mat;
		FireSprite.gameObject.SetActive (true);
	}
	float old_r =-1;
	float old_g =-1;
	float old_b =-1;
	float old_alpha =-1;
	void FireUp()
	{
		FireAlpha.MathChangeEnd (cInter.eInter.eSub, 1, 0.5f,false);
		SetFireSC (1.5f);
		UpdateMat ();
		UpdateMatSC ();
	}
	void FireDown()
	{
		FireAlpha.MathChangeEnd (cInter.eInter.eSub, 0.5f, 0.5f,false);
		SetFireSC (1);
		UpdateMat ();
		UpdateMatSC ();
	}
	bool is_update = false;
	public void UpdateUVFire(float t)
	{
		// Without a train nothing runs, including the speed loss below.
		if (mTrainUI == null || mTrainUI.mTrain == null) {
			return;
		}
		is_update = false;

		is_update |= cGameMgr.Instance.UpdateInter(RPow,t);
		is_update |= cGameMgr.Instance.UpdateInter(GPow,t);
		is_update |= cGameMgr.Instance.UpdateInter(BPow,t);
		is_update |= cGameMgr.Instance.UpdateInter(FireAlpha,t);
		if (is_update) {
			UpdateMat ();
		}

		// After the third burst only the shake remains; the return skips the gauge and the speed
		// loss.
		if (bomb) {
			v.x = Random.Range (-3f, 3f);
			v.y = Random.Range (-3f, 3f);
			ShakeTree.localPosition = v;
			return;
		}
		if (IsCooling) {
			CoolAlpha.UpDate (t);
			CoolLabel.alpha = CoolAlpha.Get ();
			if (OverSprite.fillAmount > 0) {
				// Cooling drains 0.1 of the gauge per unit of t. When the gauge is empty, DelSpeed
				// drops back from TrackBom's 0.15-per-RB26Cnt rate to 0.1 per RB26Cnt.
				OverSprite.fillAmount -= t * 0.1f;
				if (OverSprite.fillAmount <= 0) {
					OverSprite.fillAmount = 0;
					IsCooling = false;
					CoolLabel.gameObject.SetActive (false);
					DelSpeed = 0.001f + (RB26Cnt * 0.1f);
				}
			} else {
				IsCooling = false;
				CoolLabel.gameObject.SetActive (false);
				DelSpeed = 0.001f + (RB26Cnt * 0.1f);
			}


		} else {

			// Only gas-turbine trains whose m_CPUProc flag 1 is clear fill the gauge; other trains
			// leave it unchanged.
			if (mTrainUI.mTrain.mBtlTrain.IsGasTarbin ()) {
				if (!mTrainUI.mTrain.mBtlTrain.m_CPUProc.ChkFlg(1)) {
					if (mTrainUI.mTrain.NormMaxSpeed > 0) {
						// over_speed is the excess ratio over NormMaxSpeed: 120 against 100 gives
						// 0.2, so with AddGuagePer 0.5 and t 1 the gauge gains 0.1.
						over_speed = mTrainUI.mTrain.mBtlTrain.m_TrainOrg_Add / mTrainUI.mTrain.NormMaxSpeed - 1;
						if (over_speed > 0) {
							FireUp ();
							OverSprite.fillAmount += over_speed * t * AddGuagePer;
							if (OverSprite.fillAmount >= 1) {
								TrackBom ();
							}
						} else {
							FireDown ();
						}
					} else {
						// The NormMaxSpeed check keeps the division off zero; in this branch the
						// gauge only drains, at 0.1 per unit of t.
						FireDown ();
						if(OverSprite.fillAmount > 0) {
							OverSprite.fillAmount -= t * 0.1f;
							if (OverSprite.fillAmount <= 0) {
								OverSprite.fillAmount = 0;
							}
						}
					}
				} else {
					FireDown ();
				}
			}
		}
		// Speed loss applies on every non-bomb call, at DelSpeed per unit of t.
		mTrainUI.mTrain.AddSpeedDown (DelSpeed * t);
		mTrainUI.mTrain.mBtlTrain.SumAdd (-mTrainUI.mTrain.SpeedDownParam *cGameMgr.Instance.MgrUpdate_FPS, 0);

		// Above 0.95, ShakeTree is jittered by up to 3 units each way; otherwise it is recentred.
		if (OverSprite.fillAmount > 0.95f) {
			v.x = Random.Range (-3f, 3f);
			v.y = Random.Range (-3f, 3f);
		} else {
			v.x = 0;
			v.y = 0;
		}

		ShakeTree.localPosition = v;
	}

	void TrackBom()
	{
		// Calls after the final burst do nothing. BombCnt counts bursts and picks the script line.
		if (bomb) {
			return;
		}
		BombCnt++;
		// The raised loss rate, 0.001 plus 0.15 per RB26Cnt, lasts until cooling ends and resets
		// it.
		DelSpeed = 0.001f + (RB26Cnt * 0.15f);
		cGameMgr.Instance.TrainUI.mTrainSound.UV_Stop ();
		ScriptLine line = null;
		// The first and second bursts blacken the colour, fade the fire alpha toward 0 and start
		// cooling with the blinking label. Story mode chooses different script lines.
		if (BombCnt == 1) {
			if (cGameMgr.Instance.IsStoryMode ()) {
				line = cGameMgr.Instance.mComicMgr.SearchScriptLine (21007);
			} else {
				line = cGameMgr.Instance.mComicMgr.SearchScriptLine (21002);
			}

			IsCooling = true;

			col.r = 0;
			col.g = 0;
			col.b = 0;
			SetRGBPow (col, 1);


			CoolLabel.gameObject.SetActive (true);
			CoolAlpha.ReStart ();

			FireAlpha.MathChangeEnd (cInter.eInter.eSub, 0, 0.5f,false);
		} else if (BombCnt == 2) {
			if (cGameMgr.Instance.IsStoryMode ()) {
				line = cGameMgr.Instance.mComicMgr.SearchScriptLine (21009);
			} else {
				line = cGameMgr.Instance.mComicMgr.SearchScriptLine (21004);
			}
			col.r = 0;
			col.g = 0;
			col.b = 0;
			SetRGBPow (col, 1);
			IsCooling = true;
			CoolLabel.gameObject.SetActive (true);
			CoolAlpha.ReStart ();
			FireAlpha.MathChangeEnd (cInter.eInter.eSub, 0, 0.5f,false);
		} else {
			if (cGameMgr.Instance.IsStoryMode ()) {
				line = cGameMgr.Instance.mComicMgr.SearchScriptLine (21011);
			} else {
				line = cGameMgr.Instance.mComicMgr.SearchScriptLine (21001);
			}

			// The third burst sets bomb, which stops all gauge and speed processing in
			// UpdateUVFire.
			bomb = true;
			CoolLabel.gameObject.SetActive (false);
		}
		if (line != null) {
			if (line.IsStart == false) {
				line.StartScript ();
			}
		}
		UpdateMat ();
		UpdateMatSC ();
	}

	bool bomb = false;

}
