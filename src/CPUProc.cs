//============================================================
// CPU制御
//============================================================
using UnityEngine;

[System.Serializable]
public class CPUProc
{
	public Define.eCPU	m_CPU = Define.eCPU.eCPU_NORM;
	/// <summary>
	/// Bit flags for the CPU. The 8 bit marks the CPU brake.
	/// </summary>
	public cBit32		m_CPUFlg = new cBit32();
	/// <summary>
	/// Five tuning slots. CPURoot.ChangeCPUMode reads 0 to 3 as min length, max length, max speed
	/// and min speed. Slot 4 becomes the brake countdown in the brake modes, and CPU_Proc can also
	/// use it as a replacement min speed.
	/// </summary>
	public float[]		param = new float[5];

	//============================================================
	public float	m_WaitFrame = 0.0f;			//!< 内部Wait条件制御用
	public float	m_ModeChangeFrame = 0.0f;	//!< ModeChange条件制御
	/// <summary>
	/// -1 marks the brake values as unset. UpdateCPURoot counts m_CPUBreakeTime down each frame
	/// while it is positive.
	/// </summary>
	public float	m_BreakeSpeed = -1.0f;
	public float	m_CPUBreakeTime = -1.0f;

	//============================================================
	// 初期化
	//============================================================
	public void Init()
	{
		m_CPUFlg.Set( 0 );

		m_CPU = Define.eCPU.eCPU_NORM;

		for( int i = 0; i < 5; ++i )
		{
			param[i] = 0;
			param[i] = 0;
		}

		m_WaitFrame = 0;
		m_ModeChangeFrame = 0.0f;
		m_BreakeSpeed = -1.0f;
		m_CPUBreakeTime = -1.0f;

		// The mode is only re-evaluated when the whole chain down to mBtlTrain exists, because
		// ChangeCPUMode dereferences mCPUTrain.mBtlTrain.
		if( cGameMgr.Instance.mControll != null )
		{
			if( cGameMgr.Instance.mControll.mCPURoot != null )
			{
				if( cGameMgr.Instance.mControll.mCPURoot.mCPUTrain != null )
				{
					if( cGameMgr.Instance.mControll.mCPURoot.mCPUTrain.mBtlTrain != null )
					{
						cGameMgr.Instance.mControll.mCPURoot.ChangeCPUMode();	
					}
				}
			}
		}
	}

	// セット
	public void Set( Define.eCPU cpu, float[] pa )
	{
		m_CPU = cpu;

		// Copies exactly five entries, so a pa shorter than five throws IndexOutOfRangeException.
		for( int i = 0; i < 5; ++i )
		{
			param[i] = pa[i];
		}

		m_ModeChangeFrame = 0.0f;
		if( cGameMgr.Instance.mControll != null )
		{
			if( cGameMgr.Instance.mControll.mCPURoot != null )
			{
				cGameMgr.Instance.mControll.mCPURoot.ChangeCPUMode();	
			}
		}
	}

	// セット
	public void Set( cpu_data p )
	{
		// run_type 100 leaves the mode and params alone. Its min_len and max_len become the speed
		// and time arguments of SetSpdMax.
		if( p.run_type == 100 )
		{
			if( cGameMgr.Instance.mControll != null )
			{
				if( cGameMgr.Instance.mControll.mCPURoot != null )
				{
					cGameMgr.Instance.mControll.mCPURoot.SetSpdMax( p.min_len, p.max_len );
				}
			}
		}
		else
		{
			// Any other run_type is cast straight to the mode enum, and the rail number is
			// forwarded to ChangeCPUMode.
			m_CPU = (Define.eCPU)p.run_type;	
			param[0] = p.min_len;
			param[1] = p.max_len;
			param[2] = p.max_speed;
			param[3] = p.min_speed;
			param[4] = p.p1;
		
			if( cGameMgr.Instance.mControll != null )
			{
				if( cGameMgr.Instance.mControll.mCPURoot != null )
				{
					cGameMgr.Instance.mControll.mCPURoot.ChangeCPUMode( p.rail );	
				}
			}
		}
	}

	public void SetCpuBreake( float speed )
	{
		// The 8 flag is on only when the converted speed is positive, so passing 0 clears the
		// brake.
		m_BreakeSpeed = cGameMgr.Instance.DSpeed( speed );
		SetFlg( 8u, (m_BreakeSpeed > 0.0f) );
	}

	public bool IsCpuBreake()
	{
		return ChkFlg( 8u );
	}

	public void SetFlg( uint flg, bool f )
	{
		m_CPUFlg.SetFlg( flg, f );
	}

	public bool ChkFlg( uint flg )
	{
		return m_CPUFlg.ChkFlg( flg );
	}
};
