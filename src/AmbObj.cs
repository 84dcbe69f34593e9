/*
 * Ambient scene objects such as buildings, crossings and signboards are handled here: each one
 * hangs either from a rail or from another ambient object. Setup gathers its ad components, and
 * bounds-checked getters hand out its station signs, LED boards, platform numbers and texture-UV
 * changers. Rain particles are paused or resumed by setting their simulation speed. Orientation is
 * refreshed through the inherited joint methods. UpdateChild settles the parent links and then
 * passes the object to the manager given by SetAmbMgr, so SetAmbMgr must run first.
 */
using UnityEngine;

/*
アンビエント
建物、踏切、看板、LED看板等リアルタイムでない動きをする物
*/
public class AmbObj : JointMdl
{
	public Rail			ParentRail = null;
	public AmbObj		ParentAmb = null;
	public int			ParentRailNo = -1;
	public int			ParentAmbNo = -1;
	public int			ParentAmbIndex = -1;

	public int			AmbIndex = -1;		//AmbMdlContainerでのモデルの位置
	public int			MdlNo = -1;
	public Kasen[]		KasenObject = null;
	public float		KasenChuScale = 1.0f;
	public KoukokuData[]	mKoukoku = null;
	public Ekihyo[]		mEkihyo = null;
	public ParticleSystem[] mRainParticle = null;
	public TQLEDBord[]	mTqLEDBord = null;
	public HQLEDBord[]	mHqLEDBord = null;
	public HomeNo[]		mHomeNo = null;
	public CngTexUV[]	mTexUV = null;

	public bool			AutoSetFlg = false;

	public bool			InitFlg = false;

	private AmbMgr		mAmbMgr = null;

	//広告の取得　メッシュが無ければ自分のものを使う
	public void GetKoukoku()
	{
		mKoukoku = transform.GetComponentsInChildren<KoukokuData>();
		if( mKoukoku != null )
		{
			for( int i = 0; i < mKoukoku.Length; i++ )
			{
				// An ad with no mesh assigned falls back to the MeshRenderer on its own
				// GameObject.
				if( mKoukoku[i].Mesh == null )
				{
					mKoukoku[i].Mesh = mKoukoku[i].GetComponent<MeshRenderer>();
				}
			}
		}
	}

	public Ekihyo GetEkihyo(int index)
	{
		// Each getter here follows one rule: a missing array or an index outside 0..Length-1 logs
		// an error and returns null rather than throwing.
		if( mEkihyo == null || index < 0 || index >= mEkihyo.Length )
		{
			Debug.LogError( name + " GetEkihyo Null!!" );
			return null;
		}
		return mEkihyo[index];
	}

	public TQLEDBord GetLEDBord(int index)
	{
		if( mTqLEDBord == null || index < 0 || index >= mTqLEDBord.Length )
		{
			Debug.LogError( name + "GetLEDBord Null!!" );
			return null;
		}
		return mTqLEDBord[index];
	}

	public HQLEDBord GetHQLEDBord(int index)
	{
		if( mHqLEDBord == null || index < 0 || index >= mHqLEDBord.Length )
		{
			Debug.LogError( name + " GetHQLEDBord Null!!" );
			return null;
		}
		return mHqLEDBord[index];
	}

	public HomeNo GetHome(int index)
	{
		if( mHomeNo == null || index < 0 || index >= mHomeNo.Length )
		{
			Debug.LogError( name + " GetHome Null!!" );
			return null;
		}
		return mHomeNo[index];
	}

	public CngTexUV GetTexUV(int index)
	{
		if( mTexUV == null || index < 0 || index >= mTexUV.Length )
		{
			Debug.LogError( name + "mTexUV Null!!" );
			return null;
		}
		return mTexUV[index];
	}

	void OnEnable()
	{
		// Rain resumes on enable only when the save data reports rain and game flag bit 1 is set.
		if( cGameMgr.Instance.mSaveData.IsRain() && cGameMgr.Instance.FlgChk(1u) )
		{
			StartParticle();
		}
	}

	//雨パーティクル再生
	public void StartParticle()
	{
		ParticleSystem.MainModule main;
		// Expects mRainParticle to be assigned. A speed of 1 runs the particles, and
		// StopParticle's speed of 0 freezes them in place instead of clearing them.
		for( int i = 0; i < mRainParticle.Length; i++ )
		{
			// MainModule is a struct, but writes through the copy still reach its particle system.
			main = mRainParticle[i].main;
			main.simulationSpeed = 1.0f;
		}
	}

	//雨パーティクル停止
	public void StopParticle()
	{
		ParticleSystem.MainModule main;
		for( int i = 0; i < mRainParticle.Length; i++ )
		{
			main = mRainParticle[i].main;
			main.simulationSpeed = 0.0f;
		}
	}

	public void SetAmbMgr(AmbMgr p)
	{
		mAmbMgr = p;
	}

	public void CallAutoSet()
	{
		// Clears the flag before the setup runs.
		AutoSetFlg = false;
		AutoSet();
	}

	void AutoSet()
	{
		GetJointTransForm();
		// Resets the stored previous direction before recomputing. UpDateDir instead records the
		// fresh JointDir after recomputing.
		old_joint_dir = Vector3.zero;
		UpDateJointDir();
		UpdateOffsetPos(false);
		UpdateBaseRot(false);
		InitFlg = true;
	}

	public void SetParentRail(int r)
	{
		ParentRailNo = r;
	}

	public void UpDateDir(bool flg = false)
	{
		// Offset, base rotation and joint direction are updated first. The overhead-line objects
		// are refreshed last, from the updated model.
		UpdateOffsetPos(false);
		UpdateBaseRot(flg);
		UpDateJointDir();
		old_joint_dir = JointDir;
		UpdateKasenDir();
	}

	//親の設定を子に反映
	public void UpdateChild()
	{
		// A rail parent wins: this branch nulls ParentAmb, so the next branch is skipped. The rail
		// child takes its own AmbIndex as ParentAmbNo, with depth -1.
		if( ParentRail != null )
		{
			ParentRailNo = ParentRail.RailIndex;
			ParentAmbNo = AmbIndex;
			ParentAmbIndex = -1;
			ParentAmb = null;
		}
		if( ParentAmb != null )
		{
			// An ambient parent passes down its root number and adds one level of depth. A child
			// of a rail-attached object gets index 0, and its child gets 1.
			ParentRail = null;
			ParentRailNo = -1;
			ParentAmbNo = ParentAmb.ParentAmbNo;
			ParentAmbIndex = ParentAmb.ParentAmbIndex + 1;
		}
		if( mAmbMgr == null )
		{
			Debug.LogError("UpdateChild Err!!");
			return;
		}
		mAmbMgr.UpdateChild(this);
	}

	void UpdateKasenDir()
	{
		// Expects KasenObject to be assigned, even if it is empty.
		for( int i = 0; i < KasenObject.Length; i++ )
		{
			KasenObject[i].SetDir();
		}
	}
}
