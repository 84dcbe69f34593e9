/*
 * Drives the control panel for a mode that ends through cGameMgr.EndMusiumMode. Show picks which
 * buttons appear from the first selected train, loads that train's extra sounds and resets the
 * toggle state. Each button forwards an action to cGameMgr.Instance.mTrainOrg[0], usually after a
 * UI sound and a 0.1 s UIBlockedCall. The camera buttons request a capture and hide the parent
 * panel until the deferred call shows it again. The turbine sequence runs as a coroutine guarded
 * by tarbine_start, and that flag also refuses OnRet until the sequence finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusiumWnd : UIInputTree
{
	MenuSceneMgr	mMenuSceneMgr;

	public UI_OverBtn	CamBtn;
	public UI_OverBtn	RGBACamBtn;
	public UI_OverBtn	RetBtn;
	public UI_OverBtn	PhotoBtn;
	public UI_OverBtn	ForBtn;
	public UI_OverBtn	WiperBtn;
	public UI_OverBtn	RefBtn;
	public UI_OverBtn	EngineBtn;
	public UI_OverBtn	TarbineBtn;

	public UILabel	MoveLabel;
	public UILabel	SpinLabel;
	public UILabel	ZoomLabel;

	public AudioClip	Cam_SE;

	public void Awake()
	{
		CamBtn.HoverChkPressEvent = OnCam;
		RGBACamBtn.HoverChkPressEvent = OnRGBACam;
		RetBtn.HoverChkPressEvent = OnRet;
		PhotoBtn.HoverChkPressEvent = OnPhoto;
		ForBtn.HoverChkPressEvent = OnFor;
		WiperBtn.HoverChkPressEvent = OnWiper;
		RefBtn.HoverChkPressEvent = OnRef;
		EngineBtn.HoverChkPressEvent = OnEngine;
		TarbineBtn.HoverChkPressEvent = OnTarbine;
	}

	public void Create( MenuSceneMgr p )
	{
		mMenuSceneMgr = p;
		gameObject.SetActive( false );
	}

	public void ChangeLanguage()
	{
		RetBtn.BtnLabel.text	= cGameMgr.Instance.SearchSysMsgString( 2,13 );
		MoveLabel.text			= cGameMgr.Instance.SearchSysMsgString( 2,171 );
		SpinLabel.text			= cGameMgr.Instance.SearchSysMsgString( 2,172 );
		ZoomLabel.text			= cGameMgr.Instance.SearchSysMsgString( 2,173 );
	}

	public override void Remove() 
	{
		base.Remove();
	}

	public void Show()
	{
		StartMode();

		// With no selected train, the button visibility keeps its previous state and no sounds are
		// loaded.
		if( cGameMgr.Instance.SelTrain.Length > 0 )
		{
			RefBtn.gameObject.SetActive( cGameMgr.Instance.SelTrain[0] == Define.eOrg.H4050 );
			EngineBtn.gameObject.SetActive( cGameMgr.Instance.SelTrain[0] == Define.eOrg.JR2000 );
			TarbineBtn.gameObject.SetActive( (cGameMgr.Instance.SelTrain[0] == Define.eOrg.JR2000 || cGameMgr.Instance.SelTrain[0] == Define.eOrg.Deki ) );

			// The JR2000 clips load only once, while TarbinStartSE is still null. Unloading the
			// bundle with false keeps the loaded clips usable. Deki sounds are requested again on
			// every Show.
			if( cGameMgr.Instance.SelTrain[0] == Define.eOrg.JR2000 && TarbinStartSE == null )
			{
				jr2000_ab = cGameMgr.Instance.Loader.GetAssetBundle( "jr2000_se" );
				TarbinStartSE = cGameMgr.Instance.Loader.LoadAudioClip( jr2000_ab,"tarbin" );
				TarbinBom = cGameMgr.Instance.Loader.LoadAudioClip( jr2000_ab,"tarbin2" );
				jr2000_ab.Unload( false );
			}else if( cGameMgr.Instance.SelTrain[0] == Define.eOrg.Deki )
			{
				cGameMgr.Instance.SoundMgr.LoadDeki();
			}
		}

		// Reset on every Show. This re-enables the one-shot engine and turbine buttons, and it
		// starts wiper as true, so the first _OnWiper passes true to SetWiper before flipping the
		// flag.
		engine = false;
		tarbine = false;
		tarbine_start = false;
		cng = false;
		wiper = true;
		for_no = 0;

		gameObject.SetActive( true );
	}
	public void Hide()
	{
		DeActiveMode();

		gameObject.SetActive( false );
	}

	void OnCam()
	{
		// Requests a capture and hides the parent panel; _OnCam shows the panel again 0.1 s later.
		// OnRGBACam repeats exactly these steps.
		cGameMgr.Instance.mScreeenCapture.IsCap = true;
		cGameMgr.Instance.PlaySysSE( Cam_SE );

		if( ParentPanel != null )
		{
			ParentPanel.gameObject.SetActive( false );
		}

		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnCam );
	}

	void _OnCam()
	{
		if( ParentPanel != null )
		{
			ParentPanel.gameObject.SetActive( true );
		}
	}

	void OnRGBACam()
	{
		cGameMgr.Instance.mScreeenCapture.IsCap = true;
		cGameMgr.Instance.PlaySysSE( Cam_SE );

		if( ParentPanel != null )
		{
			ParentPanel.gameObject.SetActive( false );
		}

		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnCam );
	}

	void OnPhoto()
	{
		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnPhoto );
	}
	void _OnPhoto()
	{
		cGameMgr.Instance.PlayUIOpen();

		try
		{
			// Asks the OS to open the ScreenShot folder under the app path. Any exception shows
			// menu message 205 instead.
			System.Diagnostics.Process.Start( cGameMgr.Instance.GetAppPath() + "/ScreenShot/" );
		}catch
		{
			cGameMgr.Instance.SetMsg( Define.eSysMsgType.MenuMsg,205 );
		}
	}

	void OnRet()
	{
		// Leaving is refused with a cancel sound while the turbine coroutine is running.
		if( tarbine_start == true )
		{
			cGameMgr.Instance.PlayCanselSE();
			return;
		}

		cGameMgr.Instance.PlayUIClose();
		cGameMgr.Instance.EndMusiumMode();
	}

	public int	for_no;

	void OnFor()
	{
		cGameMgr.Instance.PlayUISelect();
		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnFor );
	}
	void _OnFor()
	{
		// Cycles through 0–3 and then 19–22. For example, 3 → 4 jumps to 19, and 22 → 23 wraps to
		// 0.
		for_no++;
		if( for_no > 22 )
		{
			for_no = 0;
		}else
		{
			if( for_no > 3 && for_no < 19 )
			{
				for_no = 19;
			}
		}

		if( cGameMgr.Instance.mTrainOrg != null && cGameMgr.Instance.mTrainOrg[0] != null )
		{
			cGameMgr.Instance.mTrainOrg[0].ChangeForTex( for_no );
		}
	}

	bool wiper = false;

	void OnWiper()
	{
		// The sound is chosen from the current state; the deferred call flips the state
		// afterwards.
		if( wiper == false )
		{
			cGameMgr.Instance.PlayUITglOn();
		}else
		{
			cGameMgr.Instance.PlayUITglOff();
		}
		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnWiper );
	}

	void _OnWiper()
	{
		if( cGameMgr.Instance.mTrainOrg != null && cGameMgr.Instance.mTrainOrg[0] != null )
		{
			cGameMgr.Instance.mTrainOrg[0].SetWiper( wiper );
		}

		wiper = !wiper;
	}

	bool	cng = false;

	void OnRef()
	{
		if( cng == false )
		{
			cGameMgr.Instance.PlayUITglOn();
		}else
		{
			cGameMgr.Instance.PlayUITglOff();
		}
		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnRef );
	}

	void _OnRef()
	{
		// Alternates To920 and Ret4050, starting with To920 after each Show, because Show resets
		// cng.
		if( cng == false )
		{
			if( cGameMgr.Instance.mTrainOrg != null && cGameMgr.Instance.mTrainOrg[0] != null )
			{
				cGameMgr.Instance.mTrainOrg[0].To920();
			}
		}else
		{
			if( cGameMgr.Instance.mTrainOrg != null && cGameMgr.Instance.mTrainOrg[0] != null )
			{
				cGameMgr.Instance.mTrainOrg[0].Ret4050();
			}
		}

		cng = !cng;
	}

	bool engine = false;

	void OnEngine()
	{
		// Works as a one-shot until the next Show resets engine, so the engine cannot be started
		// twice.
		if( engine == true )
		{
			return;
		}

		engine = true;

		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnEngine );
	}

	void _OnEngine()
	{
		if( cGameMgr.Instance.mTrainOrg != null && cGameMgr.Instance.mTrainOrg[0] != null )
		{
			cGameMgr.Instance.mTrainOrg[0].EngineStart();
		}
	}

	public AudioClip TarbinStartSE;
	public AudioClip TarbinBom;
	public AssetBundle jr2000_ab;

	bool tarbine = false;

	void OnTarbine()
	{
		// A one-shot until the next Show. The coroutine also keeps its own guard through
		// tarbine_start.
		if( tarbine == true )
		{
			return;
		}

		tarbine = true;

		cGameMgr.Instance.UIBlockedCall( 0.1f,_OnTarbine );
	}

	void _OnTarbine()
	{
		StartCoroutine( _Tarbine() );
	}

	public bool tarbine_start = false;

	IEnumerator _Tarbine()
	{
		if( tarbine_start == true )
		{
			yield break;
		}

		tarbine_start = true;

		// Both waits measure from r in real time. For JR2000 the sequence is: start sound at 0 s,
		// smoke at 0.5 s, then TarbinStart(1.2f) and the second sound at 6.5 s.
		float	r = Time.realtimeSinceStartup;

		if( cGameMgr.Instance.SelTrain[0] == Define.eOrg.JR2000 )
		{
			cGameMgr.Instance.PlaySysSE( TarbinStartSE );

			while( Time.realtimeSinceStartup - r < 0.5f )
			{
				yield return null;
			}

			if( cGameMgr.Instance.mTrainOrg != null && cGameMgr.Instance.mTrainOrg[0] != null )
			{
				cGameMgr.Instance.mTrainOrg[0].TarbinSmoke();
			}

			while( Time.realtimeSinceStartup - r < 6.5f )
			{
				yield return null;
			}

			if( cGameMgr.Instance.mTrainOrg != null && cGameMgr.Instance.mTrainOrg[0] != null )
			{
				cGameMgr.Instance.mTrainOrg[0].TarbinStart( 1.2f );
			}

			cGameMgr.Instance.PlaySysSE( TarbinBom );
		}else
		if( ( cGameMgr.Instance.mTrainOrg != null ) && ( cGameMgr.Instance.mTrainOrg[0] != null ) && ( cGameMgr.Instance.mTrainOrg[0].GetTopTrainBody() != null ) )
		{
			// Every other train runs the top body's DekiGNProc only when the organisation and its
			// top body exist, and the flag stays set until that coroutine ends.
			yield return StartCoroutine( cGameMgr.Instance.mTrainOrg[0].GetTopTrainBody().mTrainBodyData.DekiGNProc() );
		}

		tarbine_start = false;
	}
}
