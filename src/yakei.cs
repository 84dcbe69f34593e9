/*
 * Animates a night cityscape. YakeiD4 pulses the red channel of each building's "red_high"
 * material on a looping curve with random timing, and scrolls the texture offset of each cloud
 * material; both are stepped by the game manager's MgrUpdate value. YakeiDoom moves the city
 * background, buildings and mountain along Y and scales the sky camera's field of view. Each of
 * these values has its own cInter, which event handlers set and UpdateYakei advances.
 */
using UnityEngine;

public class YakeiD4 : MonoBehaviour {

	public GameObject[] Bill;		// ビルランダム発光（発光テクスチャのみ）
	private cListInter[] BillRed;	// ビルランダム発光（発光テクスチャのみ）
	public Material[] RedMaterial;	// ビルランダム発光（発光テクスチャのみ）
	public Color[] RedColor;		// ビルランダム発光（発光テクスチャのみ）

	public GameObject[] Cloud;		// 雲のスクロース
	public Material[] CloudMaterial;	// 雲のスクロース
	public Vector2[] CloudAdd;		// 雲のスクロース
	public float[] CloudSpeedX;	// 雲のスクロース
	public float[] CloudSpeedY;	// 雲のスクロース

	private void Awake() {
		// ビルランダム発光（発光テクスチャのみ）
		BillRed = new cListInter[ Bill.Length ];
		// The inspector arrays are replaced here, sized to match Bill.
		RedMaterial = new Material[ Bill.Length ];
		RedColor = new Color[ Bill.Length ];
		for ( int i = 0; i < Bill.Length; i++ ) {
			BillRed[ i ] = new cListInter();
			BillRed[ i ].Create(2);
			// Rises from 0 to 1 over 3 to 4, then falls from 1 to 0 over 2 to 3, and loops. The
			// random durations for each building keep the buildings out of step.
			BillRed[ i ].Set(0,cInter.eInter.eSub,0,1,2f+Random.Range(1f,2f));
			BillRed[ i ].Set(1,cInter.eInter.eAdd,1,0,1f+Random.Range(1f,2f));
			BillRed[ i ].SetLoop(true);
			// Renderer.materials returns per-renderer instances, so colour changes affect only
			// this building. If several names match, the last one wins; if none match, the entry
			// stays null and Update skips it.
			Material[] mat = Bill[i].GetComponent<Renderer>().materials;
			for ( int j = 0; j < mat.Length; j++ ) {
				if ( mat[j].name.IndexOf( "red_high" ) >= 0 ) {
					RedMaterial[ i ] = mat[j];
				}
			}
			RedColor[ i ] = new Color();
		}
		// 雲のスクロース
		CloudMaterial = new Material[ Cloud.Length ];
		CloudAdd = new Vector2[ Cloud.Length ];
		CloudSpeedX = new float[ Cloud.Length ];
		CloudSpeedY = new float[ Cloud.Length ];
		for ( int i = 0; i < Cloud.Length; i++ ) {
			Material[] mat = Cloud[i].GetComponent<Renderer>().materials;
			for ( int j = 0; j < mat.Length; j++ ) {
				if ( mat[j].name.IndexOf( "clowd" ) >= 0 ) {
					CloudMaterial[ i ] = mat[j];
				}
			}
			// Each cloud gets its own random starting offset and scroll speeds, so the layers
			// drift differently.
			CloudAdd[ i ] = new Vector2( Random.Range(0.1f,0.3f), Random.Range(0.1f,0.3f) );
			CloudSpeedX[ i ] = Random.Range( 0.01f, 0.03f );
			CloudSpeedY[ i ] = Random.Range( 0.01f, 0.03f );
		}
	}

	void Update () {
		// ビルランダム発光（発光テクスチャのみ）
		for ( int i = 0; i < Bill.Length; i++ ) {
			if ( RedMaterial[ i ] != null ) {
				BillRed[ i ].UpDate( SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate );
				// Only red varies; green and blue stay 0 and alpha stays 1.
				RedColor[ i ] = new Color( BillRed[ i ].Get(), 0, 0, 1 );
				RedMaterial[ i ].SetColor( Define.Shader_Color, RedColor[ i ] );
			}
		}
		// 雲のスクロース
		for ( int i = 0; i < Cloud.Length; i++ ) {
			if ( CloudMaterial[ i ] != null ) {
				// The offset keeps growing: speed 0.02 with MgrUpdate 0.016 adds 0.00032 each
				// frame.
				CloudAdd[ i ].x += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate * CloudSpeedX[ i ];
				CloudAdd[ i ].y += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate * CloudSpeedY[ i ];
				CloudMaterial[ i ].SetTextureOffset( Define.Shader_MainTex, CloudAdd[ i ] );
			}
		}
	}
}

public class YakeiDoom : MonoBehaviour {
	public GameObject CityBG;
	public GameObject Bill_Mdl0;
	public GameObject Bill_Mdl1;
	public GameObject Bill0;
	public GameObject Bill1;
	public GameObject Mount;

	/// <summary>
	/// The scale change is pushed to the camera right away, whatever the duration.
	/// </summary>
	public void SetScale( cInter.eInter inter, float to, float t ) {
		Scale.Set( inter, to, t );
		this.UpdateScale();
	}
	private void UpdateScale() {
		if ( SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr != null ) {
			// Field of view is 45 times Scale, so Scale 1.2 gives 54.
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.SkyCam.fieldOfView = 45f*Scale.Get();
		}
	}
	public void SetCityY(cInter.eInter inter, float to, float t) {
		BG_PosY.Set( inter, to, t );
		// With zero duration the new value is written straight away instead of waiting for
		// UpdateYakei.
		if ( t == 0 ) {
			py.y = BG_PosY.Get();
			// py keeps X and Z at zero, so each moved object's local position becomes (0, y, 0).
			CityBG.transform.localPosition = py;
		}
	}
	public void SetBillMdl0(cInter.eInter inter, float to, float t) {
		Bill_Mdl0_PosY.Set( inter, to, t );
		if ( t == 0 ) {
			py.y = Bill_Mdl0_PosY.Get();
			Bill_Mdl0.transform.localPosition = py;
		}
	}
	public void SetBillMdl1(cInter.eInter inter, float to, float t) {
		Bill_Mdl1_PosY.Set( inter, to, t );
		if ( t == 0 ) {
			py.y = Bill_Mdl1_PosY.Get();
			Bill_Mdl1.transform.localPosition = py;
		}
	}
	public void SetBill0(cInter.eInter inter, float to, float t) {
		Bill0_PosY.Set( inter, to, t );
		if ( t == 0 ) {
			py.y = Bill0_PosY.Get();
			Bill0.transform.localPosition = py;
		}
	}
	public void SetBill1(cInter.eInter inter, float to, float t) {
		Bill1_PosY.Set( inter, to, t );
		if ( t == 0 ) {
			py.y = Bill1_PosY.Get();
			Bill1.transform.localPosition = py;
		}
	}
	public void SetMount(cInter.eInter inter, float to, float t) {
		MountPos.Set( inter, to, t );
		if ( t == 0 ) {
			py.y = MountPos.Get();
			Mount.transform.localPosition = py;
		}
	}

	//************************************************************************************
	public void SetCityPos( event_data p ) {
		// Needs at least six params: [0] city, [1] Bill_Mdl1, [2] Bill_Mdl0, [3] Bill0, [4] Bill1,
		// and [5] a shared duration. The mountain is not moved here.
		if ( p == null || p.param == null || p.param.Length < 6 ) {
			Debug.LogError( "SetCityPos Err!!" );
			return;
		}
		this.SetCityY( cInter.eInter.eAddSub, p.param[0], p.param[5] );
		this.SetBillMdl0( cInter.eInter.eAddSub, p.param[2], p.param[5] );
		this.SetBillMdl1( cInter.eInter.eAddSub, p.param[1], p.param[5] );
		this.SetBill0( cInter.eInter.eAddSub, p.param[3], p.param[5] );
		this.SetBill1( cInter.eInter.eAddSub, p.param[4], p.param[5] );
	}
	public void SetCityScale( event_data p ) {
		// param[0] is the target scale and param[1] the duration.
		this.SetScale( cInter.eInter.eAddSub, p.param[0], p.param[1] );
	}
	public void SetMountPos( event_data p ) {
		// param[0] is the target Y and param[1] the duration.
		SetMount( cInter.eInter.eAddSub, p.param[0], p.param[1] );
	}
	//************************************************************************************
	public void UpdateYakei( float t ) {
		// 都市の高さ
		if ( BG_PosY.IsStop() == false ) {
			// Each interpolator advances by t only while it is not stopped, and its result is
			// written to its object.
			BG_PosY.UpDate( t );
			py.y = BG_PosY.Get();
			CityBG.transform.localPosition = py;
		}
		// ビルの場所
		if ( Bill_Mdl0_PosY.IsStop() == false ) {
			Bill_Mdl0_PosY.UpDate( t );
			py.y = Bill_Mdl0_PosY.Get();
			Bill_Mdl0.transform.localPosition = py;
		}
		if ( Bill_Mdl1_PosY.IsStop() == false ) {
			Bill_Mdl1_PosY.UpDate( t );
			py.y = Bill_Mdl1_PosY.Get();
			Bill_Mdl1.transform.localPosition = py;
		}
		if ( Bill0_PosY.IsStop() == false ) {
			Bill0_PosY.UpDate( t );
			py.y = Bill0_PosY.Get();
			Bill0.transform.localPosition = py;
		}
		if ( Bill1_PosY.IsStop() == false ) {
			Bill1_PosY.UpDate( t );
			py.y = Bill1_PosY.Get();
			Bill1.transform.localPosition = py;
		}
		// 峠の場所
		if ( MountPos.IsStop() == false ) {
			MountPos.UpDate( t );
			py.y = MountPos.Get();
			Mount.transform.localPosition = py;
		}
		// スカイボックスの大きさ
		if ( Scale.IsStop() == false ) {
			// The sky camera is touched only while Scale is moving.
			Scale.UpDate( t );
			UpdateScale();
		}
	}
	/// <summary>
	/// One interpolated Y value per moved object; they are public, so other code can read or drive
	/// them.
	/// </summary>
	public cInter BG_PosY = new cInter();
	public cInter Bill_Mdl0_PosY = new cInter();
	public cInter Bill_Mdl1_PosY = new cInter();
	public cInter Bill0_PosY = new cInter();
	public cInter Bill1_PosY = new cInter();
	public cInter MountPos = new cInter();
	/// <summary>
	/// Shared scratch position; only Y is ever assigned.
	/// </summary>
	Vector3 py = Vector3.zero;
	public cInter Scale = new cInter();
}
