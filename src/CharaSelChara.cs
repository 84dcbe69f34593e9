/*
 * Shows a character portrait on the selection screen. A base sprite is copied into three
 * renderers, the name plate bobs, and optional variants each switch on extra renderers and
 * animations. Every variant setter calls SetSprite first, which hides all variant parts, so at
 * most one variant shows at a time. Awake builds all curves once. Update advances the name bob and
 * the eye alpha whenever needed, and the other curves only while their renderers are active or the
 * wobble flag is set. All timing uses the manager's MgrUpdate step.
 */
using UnityEngine;

public class CharaSelChara : MonoBehaviour {
	public SpriteRenderer Img;

	public SpriteRenderer BK;
	public SpriteRenderer CutOut;
	public GameObject NameTree; //! キャラ名
	public SpriteRenderer NameRender; //! キャラ名
	public SpriteRenderer Eye; //! バイザーの目だけ単独で点滅させたい
	/// <summary>
	/// Only its colour is kept; alpha is overwritten from the eye curve on each update.
	/// </summary>
	public Color EyeColor;

	public SpriteRenderer Saiga;
	public SpriteRenderer Okakin;
	public SpriteRenderer Ani;
	public SpriteRenderer Imo;

	public SpriteRenderer AniBK;
	public SpriteRenderer ImoBK;
	public SpriteRenderer ImoCut;

	public SpriteRenderer TukaB; //! ガチャ器具支え腕
	public SpriteRenderer TukaC;
	public SpriteRenderer TukaD;
	public SpriteRenderer TukaE;
	public SpriteRenderer TukaF;

	/// <summary>
	/// The arms' Y-scale curve runs through 0, 1.10 and 1.00, so the arms spring out past full
	/// length and settle back. These curves have no SetLoop call, and Update stops applying them
	/// once both report IsEnd.
	/// </summary>
	void TukaCreate() {
		//! 使うのは最大でも2つだから
		TukaScaleMaster.Create(2);
		TukaScaleMaster.Set(0,cInter.eInter.eFlat,1.0f,1.0f,0f);
		TukaScaleMaster.Set(1,cInter.eInter.eAdd ,0.7f,1.0f);
		TukaScaleMaster.SetEnd();
		TukaScale.Create(3);
		TukaScale.Set(0,cInter.eInter.eFlat,0.0f,0.0f,1.0f);
		TukaScale.Set(1,cInter.eInter.eAdd,1.10f,0.25f);
		TukaScale.Set(2,cInter.eInter.eSub,1.00f,0.25f);
		TukaScale.SetEnd();
	}
	void TukaInit() {
		TukaScaleMaster.ReStart();
		TukaScale.ReStart();
	}
	public cListInter TukaScaleMaster = new cListInter();
	public cListInter TukaScale = new cListInter();
	void SetTuka() {
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleAll(Img.transform,TukaScaleMaster);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleY(TukaB.transform,TukaScale);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleY(TukaC.transform,TukaScale);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleY(TukaD.transform,TukaScale);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleY(TukaE.transform,TukaScale);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleY(TukaF.transform,TukaScale);
	}


	public cListInter TakumiScale = new cListInter();
	bool IsTakumiSan;
	void SetTakumisan() {
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleX(Img.transform,TakumiScale);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleX(CutOut.transform,TakumiScale);
	}

	Vector3 name_pos_y = Vector3.zero;
	cListInter NamePosY = new cListInter();
	cInter Alpha = new cInter();
	Vector3 rot = Vector3.zero;
	public cListInter Saiga_Rot = new cListInter();
	public cListInter Okakin_Rot = new cListInter();
	public cListInter ImoPosX = new cListInter();
	public cListInter ImoPosY = new cListInter();

	
	void ShowKogashiwa2P(bool flg) {
		Eye.gameObject.SetActive(flg);
	}


	void ShowMiki2P(bool flg) {
		Saiga.gameObject.SetActive(flg);
		Okakin.gameObject.SetActive(flg);
	}
	

	void ShowOreimo(bool flg) {
		Ani.gameObject.SetActive(flg);
		Imo.gameObject.SetActive(flg);
		
		// The base, backing and cut-out renderers are disabled rather than deactivated, so only
		// the pair of figures shows.
		Img.enabled = !flg;
		BK.enabled = !flg;
		CutOut.enabled = !flg;
	}



	void ShowTuka2P(bool flg) {
		if (flg) {
			TukaInit();
		}
		else {
			// Hiding the arms resets the base image scale that the arm animation changes through
			// SetScaleAll.
			Img.transform.localScale = Vector3.one;
		}

		TukaB.gameObject.SetActive(flg);
		TukaC.gameObject.SetActive(flg);
		TukaD.gameObject.SetActive(flg);
		TukaE.gameObject.SetActive(flg);
		TukaF.gameObject.SetActive(flg);
	}


	void UpdateKogaEye() {
		EyeColor.a = Alpha.Get();
		Eye.color = EyeColor;
	}

	// Use this for initialization
	void Awake () {
		NamePosY.Create(2);
		// The name plate moves between y -1.2 and -1.0, taking two seconds each way, on a loop.
		NamePosY.Set(0,cInter.eInter.eAddSub,-1.2f,-1.0f,2);
		NamePosY.Set(1,cInter.eInter.eAddSub,-1.0f,-1.2f,2);
		NamePosY.SetLoop(true);

		// The two extra sprites rock between fixed z angles with periods of 1 s and 1.5 s per
		// swing, so they drift out of step.
		Saiga_Rot.Create(2);
		Saiga_Rot.Set(0,cInter.eInter.eAddSub,3.0f,-4.0f,1);
		Saiga_Rot.Set(1,cInter.eInter.eAddSub,-4.0f,3.0f,1);
		Saiga_Rot.SetLoop(true);

		Okakin_Rot.Create(2);
		Okakin_Rot.Set(0,cInter.eInter.eAddSub,-3.0f,5.0f,1.5f);
		Okakin_Rot.Set(1,cInter.eInter.eAddSub,5.0f,-3.0f,1.5f);
		Okakin_Rot.SetLoop(true);

		// The smaller figure wanders within x 0.69–1.61 and y 1.09–1.6, taking five seconds per
		// leg on each axis.
		ImoPosX.Create(2);
		ImoPosX.Set(0,cInter.eInter.eAddSub,0.69f,1.61f,5);
		ImoPosX.Set(1,cInter.eInter.eAddSub,1.61f,0.69f,5);
		ImoPosX.SetLoop(true);

		ImoPosY.Create(2);
		ImoPosY.Set(0,cInter.eInter.eAddSub,1.09f,1.6f,5);
		ImoPosY.Set(1,cInter.eInter.eAddSub,1.6f,1.09f,5);
		ImoPosY.SetLoop(true);

		TukaCreate();

		// The wobble rises over 0.125 s, then swings between 1 and -1 every 0.25 s, mirroring the
		// portrait in X. This curve has no SetLoop call.
		TakumiScale.Create(11);
		TakumiScale.Set(0,cInter.eInter.eAdd,0f,1f,0.125f);
		TakumiScale.Set(1,cInter.eInter.eSubAdd,1.0f,-1.0f,0.25f);
		TakumiScale.Set(2,cInter.eInter.eSubAdd,-1.0f,1.0f,0.25f);
		TakumiScale.Set(3,cInter.eInter.eSubAdd,1.0f,-1.0f,0.25f);
		TakumiScale.Set(4,cInter.eInter.eSubAdd,-1.0f,1.0f,0.25f);
		TakumiScale.Set(5,cInter.eInter.eSubAdd,1.0f,-1.0f,0.25f);
		TakumiScale.Set(6,cInter.eInter.eSubAdd,-1.0f,1.0f,0.25f);
		TakumiScale.Set(7,cInter.eInter.eSubAdd,1.0f,-1.0f,0.25f);
		TakumiScale.Set(8,cInter.eInter.eSubAdd,-1.0f,1.0f,0.25f);
		TakumiScale.Set(9,cInter.eInter.eSubAdd,1.0f,-1.0f,0.25f);
		TakumiScale.Set(10,cInter.eInter.eSubAdd,-1.0f,1.0f,0.25f);

		ShowKogashiwa2P(false);
		ShowMiki2P(false);
		ShowOreimo(false);
		ShowTuka2P(false);
	}

	public void SetSprite(Sprite sp,Sprite name_sp) {
		Img.sprite = sp;
		BK.sprite = sp;
		CutOut.sprite = sp;
		
		NameRender.drawMode = SpriteDrawMode.Simple;
		NameRender.sprite = name_sp;
		NameRender.transform.localScale = Vector3.one;
		NameRender.drawMode = SpriteDrawMode.Sliced;

		ShowKogashiwa2P(false);
		ShowMiki2P(false);
		ShowOreimo(false);
		ShowTuka2P(false);
	}


	public void SetKoga(Sprite sp,Sprite eye,Sprite name_sp) {
		SetSprite(sp,name_sp);
		Eye.sprite = eye;

		ShowKogashiwa2P(true);

		// The eye alpha goes from 0 to 1 over one second, and Update advances it until it stops.
		Alpha.Set(cInter.eInter.eSub,0f,1f,1f);
		UpdateKogaEye();
	}
	
	public void SetMiki(Sprite sp,Sprite saiga,Sprite okakin,Sprite name_sp) {
		SetSprite(sp,name_sp);
		Saiga.sprite = saiga;
		Okakin.sprite = okakin;

		ShowMiki2P(true);
	}


	public void SetOreimo(Sprite sp,Sprite ani,Sprite imo,Sprite name_sp) {
		SetSprite(sp,name_sp);
		Ani.sprite = ani;
		Imo.sprite = imo;

		AniBK.sprite = ani;
		ImoBK.sprite = imo;
		ImoCut.sprite = imo;

		ShowOreimo(true);
	}
	
	public void SetTuka(Sprite tuka_1p,Sprite tuka_b,Sprite tuka_c,Sprite tuka_d,Sprite tuka_e,Sprite tuka_f,Sprite name_sp) {
		SetSprite(tuka_1p,name_sp);

		TukaB.sprite = tuka_b;
		TukaC.sprite = tuka_c;
		TukaD.sprite = tuka_d;
		TukaE.sprite = tuka_e;
		TukaF.sprite = tuka_f;

		ShowTuka2P(true);
	}

	public void Takumisan(bool flg) {
		IsTakumiSan = flg;
		
		if (IsTakumiSan) {
			TakumiScale.ReStart();
			SetTakumisan();
		} else {
			// Turning the wobble off sets both renderers' X scale back to 1.
			SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleX(Img.transform,1.0f);
			SingletonMonoBehaviour<cGameMgr>.Instance.SetScaleX(CutOut.transform,1.0f);
		}
	}


	public void Hide() {
		// SetSprite with nulls clears all sprites and hides every variant's extra parts.
		SetSprite(null,null);
		ShowKogashiwa2P(false);
	}
	
	void Update () {
		NamePosY.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
		name_pos_y.y = NamePosY.Get();
		NameTree.transform.localPosition = name_pos_y;

		// The eye curve advances whenever it is unfinished, even when the eye is hidden.
		if ( !Alpha.IsStop() ) {
			Alpha.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			UpdateKogaEye();
		}
		
		// The variant curves advance only while their first extra renderer is active, so hidden
		// variants keep their phase.
		if ( Saiga.gameObject.activeInHierarchy ) {
			Saiga_Rot.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			Okakin_Rot.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			rot.z = Saiga_Rot.Get();
			Saiga.transform.localRotation = Quaternion.Euler(rot);
			rot.z = Okakin_Rot.Get();
			Okakin.transform.localRotation = Quaternion.Euler(rot);
		}
		
		if ( TukaB.gameObject.activeInHierarchy ) {
			// The arm curves are applied only until both have ended, which leaves the final scales
			// in place.
			if ( !TukaScaleMaster.IsEnd() || !TukaScale.IsEnd() ) {
				TukaScaleMaster.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
				TukaScale.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
				SetTuka();
			}
		}

		if ( Imo.gameObject.activeInHierarchy ) {
			ImoPosX.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			ImoPosY.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			// rot is reused as a position buffer here, and it keeps the sprite's current z.
			rot = Imo.transform.localPosition;
			rot.x = ImoPosX.Get();
			rot.y = ImoPosY.Get();
			Imo.transform.localPosition = rot;
		}

		if ( IsTakumiSan ) {
			TakumiScale.UpDate(SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate);
			SetTakumisan();
		}
	}


}
