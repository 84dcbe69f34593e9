/*
 * Steers a computer-driven train relative to the player's train each frame. UpdateCPURoot first
 * measures the gap with ChkLength, which casts a ray along the player's heading at a collider
 * placed on the CPU train's front, and falls back to straight distances when both rays miss.
 * CPU_Proc then picks accelerations or input bits from the CPU mode stored in CPUProc. CPU_Input
 * turns those bits in cnt into speed-up or brake calls, and UpdateCPUSpeed eases the resulting
 * values. ChangeCPUMode must run whenever the CPUProc mode or params change, since it caches the
 * length and speed limits used here.
 */
using UnityEngine;

//============================================================
// ・CPUの動作ベース
//============================================================
public class CPURoot : MonoBehaviour
{
	/// <summary>
	/// Helper whose transform supplies a flat heading and whose collider is the raycast target.
	/// ChkLength moves it twice per call and leaves the collider disabled.
	/// </summary>
	public TrainLength		mTrainLength = null;
	public TrainOrg			PlayerTrain	= null;
	public TrainOrg			mCPUTrain = null;

	private Ray						mRay;
	private RaycastHit				HitPos;
	/// <summary>
	/// Side of the player the CPU front is on, rewritten by every ChkLength call. eTP_Err means
	/// both rays missed.
	/// </summary>
	public Define.eTrainBtlPos		mTrainPos  = Define.eTrainBtlPos.eTP_Err;
    /// <summary>
    /// Ground-plane gap from the player's front joint to the CPU train's front.
    /// </summary>
    public float train_len;

	private float					speed = 0.0f;
	private float					max_spd = 0.0f;
	private float					min_spd = 0.0f;
	/// <summary>
	/// Per-frame input bits. CPU_Proc resets cnt to 16 (speed up) and may clear that bit or add
	/// 1048576 (CPU speed-add) or 2097152 (CPU brake). old_cnt holds last frame's value for edge
	/// detection in CPU_Input.
	/// </summary>
	private ulong					cnt = 0;
	private ulong					old_cnt = 0;

	/// <summary>
	/// Extra gap added to min_len and max_len in the length-based modes. ChangeCPUMode sets it to a
	/// train's original length or to zero.
	/// </summary>
	private float					org_length = 0.0f;

	private float					km = 0.0f;
	/// <summary>
	/// This value is kept across frames because the in-band branches of CPU_Proc only scale the
	/// previous value (by 0.99 or 0.9), so it decays toward zero.
	/// </summary>
	private float					add_speed = 0.0f;
	private float					min_len = 0.0f;
	private float					max_len = 0.0f;
	
	private float 							player_add = 0.0f;
	private float							player_addper = 0.0f;


	/// <summary>
	/// SpdMax caps the magnitude of add_speed. CPU_Add and CPU_Per ease the CPU train's add and
	/// add-per values in UpdateCPUSpeed.
	/// </summary>
	private cInter	SpdMax = new cInter();
	private cInter	CPU_Add = new cInter();
	private cInter	CPU_Per = new cInter();
	private int		change_cpu_rail = -1;

	/// <summary>
	/// Scales spd by 0.0185 before handing it to SpdMax with duration t. For example, 10 becomes
	/// 0.185.
	/// </summary>
	public void SetSpdMax( float spd, float t )
	{
		SpdMax.Set( cInter.eInter.eAddSub, spd * 0.0185f, t );
	}

	public void Init(){
		// Seeds SpdMax so the add_speed clamps have a nonzero bound before any cpu_data arrives.
		SetSpdMax( 10.0f, 0.0f );
	}

	/// <summary>
	/// Scratch position that ChkLength reuses for each flattened point.
	/// </summary>
	private Vector3 v = Vector3.zero;

	/// <summary>
	/// Per-frame driver, where t is the elapsed time. The brake countdown and SpdMax advance before
	/// the script-speed and param[0] checks, so they keep running even when steering is skipped.
	/// </summary>
	public void UpdateCPURoot( float t )
	{
		if( PlayerTrain == null || mCPUTrain == null )
		{
			return;
		}

		// Player flag 16384 stops all CPU processing for the frame, including the brake countdown.
		if( PlayerTrain.mBtlTrain.ChkFlg( 16384 ) == true )
		{
			return;
		}

		// Counts down the time ChangeCPUMode set and keeps BtlTrain flag 2 on only while time
		// remains. The frame it drops to zero or below writes false once, and after that the block
		// is skipped.
		if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPUBreakeTime > 0.0f )
		{
			mCPUTrain.mBtlTrain.m_CPUProc.m_CPUBreakeTime -= t;
			mCPUTrain.mBtlTrain.SetFlg( 2ul, (mCPUTrain.mBtlTrain.m_CPUProc.m_CPUBreakeTime > 0.0f ) );
		}

		SpdMax.UpDate( t );

		if( mCPUTrain.mBtlTrain.IsScriptSpeed() == true )
		{
			return;
		}

		// A param[0] (min length) of zero or less disables steering. CPUProc.Init clears every
		// param to zero, so nothing steers until Set supplies values.
		if( mCPUTrain.mBtlTrain.m_CPUProc.param[0] <= 0.0f )
		{
			return ;
		}

		speed = mCPUTrain.GetSpeed();

		// ChkLength must run before CPU_Proc, which reads the mTrainPos and train_len it writes.
		ChkLength();

		// When both rays miss, train_len becomes the straight distance to the player's FJ. The CPU
		// counts as in front when FJ is nearer than BJ, otherwise behind.
		if( mTrainPos == Define.eTrainBtlPos.eTP_Err )
		{
			train_len = 0.0f;
			train_len = Vector3.Distance( mCPUTrain.GetTopTrainBody().BodyTopPos.position, PlayerTrain.GetTopTrainBody().FJ.transform.position );
			if( train_len < Vector3.Distance( mCPUTrain.GetTopTrainBody().BodyTopPos.position, PlayerTrain.GetTopTrainBody().BJ.transform.position ) )
			{
				mTrainPos = Define.eTrainBtlPos.eTP_TOP;
			}
			else
			{
				mTrainPos = Define.eTrainBtlPos.eTP_Btm;
			}
		}

		CPU_Proc( speed, t );
		CPU_Wait( t );
		CPU_Input( t );
		// Speed is re-read because CPU_Proc and CPU_Input may have changed it. For example, 11.5
		// gives an easing time of (11.5 - 1.5) * 0.1 = 1.0. Speeds in (0, 1.5] give a negative
		// time that UpdateCPUSpeed clamps to zero, and non-positive speeds skip easing.
		speed = mCPUTrain.GetSpeed();
		if( speed > 0.0f )
		{
			UpdateCPUSpeed( t, (speed - 1.5f) * 0.1f );
		}
	}

	/// <summary>
	/// Retargets CPU_Add and CPU_Per to the battle train's current add and add-per over
	/// math_change_t, advances them by t, and writes the eased values back.
	/// </summary>
	public void UpdateCPUSpeed( float t, float math_change_t )
	{
		if( math_change_t < 0.0f ){
			math_change_t = 0.0f;
		}
		CPU_Add.MathChangeEnd( cInter.eInter.eAddSub, mCPUTrain.mBtlTrain.GetAdd(), math_change_t, false );
		CPU_Per.MathChangeEnd( cInter.eInter.eAddSub, mCPUTrain.mBtlTrain.GetAddPer(), math_change_t, false );
		CPU_Add.UpDate( t );
		CPU_Per.UpDate( t );
		mCPUTrain.mBtlTrain.SetAdd( CPU_Add.Get(), 0.0f );
		mCPUTrain.mBtlTrain.SetAddPer( CPU_Per.Get(), 0.1f );
	}

	public void ChangeOrgLength( float len )
	{
		org_length = len;
	}

	/// <summary>
	/// The two brake modes are one-shot. They are swapped for the matching AND_SPEED mode, and
	/// param[4] becomes the countdown read by UpdateCPURoot.
	/// </summary>
	public void ChangeCPUMode( int rail_no = -1 )
	{
		change_cpu_rail = rail_no;
		if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_BREAKE_TOP ||
			mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_BREAKE_BTM )
		{
			if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_BREAKE_TOP )
			{
				mCPUTrain.mBtlTrain.m_CPUProc.m_CPU = Define.eCPU.eCPU_TOP_AND_SPEED;
			}
			else
			{
				mCPUTrain.mBtlTrain.m_CPUProc.m_CPU = Define.eCPU.eCPU_BTM_AND_SPEED;
			}

			if( mCPUTrain.mBtlTrain.m_CPUProc.param.Length > 4 )
			{
				mCPUTrain.mBtlTrain.m_CPUProc.m_CPUBreakeTime = mCPUTrain.mBtlTrain.m_CPUProc.param[4];
			}
		}

		// LENGTH_TOP widens the thresholds by the CPU train's own original length and
		// LENGTH_BTM_SPEED by the player's. Every other mode uses zero.
		if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_LENGTH_TOP )
		{
			ChangeOrgLength( mCPUTrain.GetOrgLength() );
		}
		else if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_LENGTH_BTM_SPEED )
		{
			ChangeOrgLength( PlayerTrain.GetOrgLength() );
		}
		else
		{
			ChangeOrgLength( 0.0f );
		}

		// Caches the limits. CPU_Proc may replace min_spd, and the replacement stays until the
		// next call here.
		min_len = mCPUTrain.mBtlTrain.m_CPUProc.param[0];
		max_len = mCPUTrain.mBtlTrain.m_CPUProc.param[1];
		max_spd = mCPUTrain.mBtlTrain.m_CPUProc.param[2];
		min_spd = mCPUTrain.mBtlTrain.m_CPUProc.param[3];
	}

	/// <summary>
	/// Converts speed with ToKm for comparison with max_spd and min_spd. It snapshots the player's
	/// add and effective add-per (add-per times NotchPer), and clears PlayerOrg so only the
	/// following branches below set it again.
	/// </summary>
	private void CPU_Proc( float speed, float t )
	{
		km = cGameMgr.Instance.ToKm( speed );
		cnt = 16ul;
		player_add = PlayerTrain.mBtlTrain.GetAdd();
		player_addper = PlayerTrain.mBtlTrain.GetAddPer() * PlayerTrain.mBtlTrain.NotchPer;

		mCPUTrain.PlayerOrg = null;

		// These two modes only edit cnt and leave acceleration to CPU_Input.
		if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_TOP ||
			mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_LENGTH_TOP )
		{
			if( mTrainPos != Define.eTrainBtlPos.eTP_TOP )
			{
				if( mTrainPos == Define.eTrainBtlPos.eTP_Btm ||  mTrainPos == Define.eTrainBtlPos.eTP_Near )
				{
					cnt |= 1048576ul;
					return;
				}
			}
			else
			{
				// Take org_length 0, min_len 50 and max_len 200. A gap of 120 clears the speed-up
				// bit only when km exceeds max_spd. A gap of 400 also sets the brake bit, and
				// since 400 - 150 = 250 > 200, min_spd is taken from param[4] with a floor of 60.
				if( train_len > org_length + min_len )
				{
					if( km > max_spd )
					{
						cnt &= 4294967279ul;
					}

					if( train_len > org_length + max_len )
					{
						cnt &= 4294967279ul;
						cnt |= 2097152ul;

						if( (train_len-150.0f) > org_length + max_len )
						{
							min_spd = mCPUTrain.mBtlTrain.m_CPUProc.param[4];
							if( min_spd < 60.0f )
							{
								min_spd = 60.0f;
							}
						}
						
						return;
					}
				}
				else
				{
					// A gap exactly equal to org_length + min_len falls through with only the
					// speed-up bit set.
					if( train_len< org_length + min_len )
					{
						cnt |= 1048576ul;
						return;
					}
				}
			}
		} 
		else if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_TOP_AND_SPEED )
		{
			if( mTrainPos != Define.eTrainBtlPos.eTP_TOP )
			{
				if( mTrainPos == Define.eTrainBtlPos.eTP_Btm ||  mTrainPos == Define.eTrainBtlPos.eTP_Near)
				{
					// The catch-up boost grows with the gap. For example, train_len 240 and
					// min_len 0 give 2.0. It is floored at 0.1, then capped at SpdMax when near or
					// twice SpdMax when behind.
					add_speed = (train_len - min_len) / 120.0f;
					if( add_speed < 0.1f ){
						add_speed = 0.1f;
					}
					if( mTrainPos == Define.eTrainBtlPos.eTP_Near )
					{
						if( add_speed > SpdMax.Get() )
						{
							add_speed = SpdMax.Get();
						}
					}
					else
					{
						if( add_speed > (SpdMax.Get() * 2.0f) )
						{
							add_speed = SpdMax.Get() * 2.0f;
						}
					}
					// CPU acceleration is the player's plus the boost, and the player's add-per
					// and speed-up frame are copied so both trains respond alike.
					mCPUTrain.mBtlTrain.SetAdd( player_add +  add_speed , 0.0f );
					mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
					mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
				}
			}
			else
			{
				if( train_len < min_len )
				{
					// When the CPU is in front but closer than min_len, it pushes ahead by the
					// shortfall over 120, capped at SpdMax.
					add_speed = (min_len - train_len) / 120.0f;
					if( add_speed > SpdMax.Get() )
					{
						add_speed = SpdMax.Get();
					}
					mCPUTrain.mBtlTrain.SetAdd( player_add + add_speed, 0.0f );
					mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
					mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
				}
				else
				{
					if( train_len < max_len )
					{
						mCPUTrain.PlayerOrg = PlayerTrain;

						// Inside the band, PlayerOrg links the player and the previous boost
						// decays by 1% per call.
						add_speed *= 0.99f;
						mCPUTrain.mBtlTrain.SetAdd( player_add + add_speed, 0.0f );
						mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
						mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
					}
					else
					{
						mCPUTrain.PlayerOrg = PlayerTrain;

						// Past max_len the result is negative and slows the CPU relative to the
						// player. For example, min_len 50 and train_len 290 give -2.0, floored at
						// -SpdMax.
						add_speed = (min_len - train_len) / 120.0f;
						if( add_speed < -SpdMax.Get() )
						{
							add_speed = -SpdMax.Get();
						}
						mCPUTrain.mBtlTrain.SetAdd( player_add + add_speed, 0.0f );
						mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
						mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
					}
				}
			}

			mCPUTrain.SpeedUpdate( t );
			// After SpeedUpdate, a CPU slower than min_spd is forced to DSpeed(min_spd) with
			// add-per 1.
			if( cGameMgr.Instance.ToKm( mCPUTrain.GetSpeed() ) < min_spd )
			{
				mCPUTrain.mBtlTrain.SetAdd( cGameMgr.Instance.DSpeed(min_spd), 0.0f );
				mCPUTrain.mBtlTrain.SetAddPer( 1.0f, 0.1f );
			}
		} 
		else if( mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_BTM_AND_SPEED || mCPUTrain.mBtlTrain.m_CPUProc.m_CPU == Define.eCPU.eCPU_LENGTH_BTM_SPEED )
		{
			if( mTrainPos == Define.eTrainBtlPos.eTP_TOP )
			{
				mCPUTrain.PlayerOrg = PlayerTrain;
				
				// The CPU is ahead but should trail, so the offset stays at -0.2 or below, down to
				// -SpdMax. For example, min_len 50, org_length 0 and train_len 30 give 0.17, which
				// is lowered to -0.2.
				add_speed = (min_len + (org_length - train_len)) / 120.0f;
				if( add_speed > -0.2f ){
					add_speed = -0.2f;
				}
				else if( add_speed < -SpdMax.Get() )
				{
					add_speed = -SpdMax.Get();
				}
				mCPUTrain.mBtlTrain.SetAdd( player_add + add_speed, 0.0f );
				mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
				mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
			}
			else
			{
				if( train_len < min_len + org_length )
				{
					mCPUTrain.PlayerOrg = PlayerTrain;
					
					// When the CPU is behind but too close, it backs off by the shortfall, at
					// least -0.1. For example, min_len 100, org_length 0 and train_len 40 give
					// -0.5.
					add_speed = -(min_len + (org_length - train_len)) / 120.0f;
					if( add_speed > -0.1f ){
						add_speed = -0.1f;
					}
					else if( add_speed < -SpdMax.Get() )
					{
						add_speed = -SpdMax.Get();
					}
					mCPUTrain.mBtlTrain.SetAdd( player_add + add_speed, 0.0f );
					mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
					mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
				} 
				else
				{
					if( train_len < max_len + org_length )
					{
						mCPUTrain.PlayerOrg = PlayerTrain;
						
						// Within the band, the previous offset decays by 10% per call.
						add_speed *= 0.9f;
						mCPUTrain.mBtlTrain.SetAdd( player_add + add_speed, 0.0f );
						mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
						mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
					}
					else
					{
						mCPUTrain.PlayerOrg = PlayerTrain;
						
						// Beyond the band, the offset grows with the excess gap, clamped to plus
						// or minus SpdMax.
						add_speed = (train_len - (min_len + org_length) ) / 120.0f;
						if( add_speed < -SpdMax.Get() )
						{
							add_speed = -SpdMax.Get();
						}
						if( add_speed > SpdMax.Get() )
						{
							add_speed = SpdMax.Get();
						}
						mCPUTrain.mBtlTrain.SetAdd( player_add + add_speed, 0.0f );
						mCPUTrain.mBtlTrain.SetAddPer( player_addper, 0.1f );
						mCPUTrain.mBtlTrain.m_SpeedUpFrame.MathChangeEnd( cInter.eInter.eAddSub, PlayerTrain.mBtlTrain.m_SpeedUpFrame.Get(), 0.5f, false );
					}
				}
			}

			// These modes clamp speed on both sides after SpeedUpdate, whereas TOP_AND_SPEED
			// enforces only min_spd.
			mCPUTrain.SpeedUpdate( t );
			if( cGameMgr.Instance.ToKm( mCPUTrain.GetSpeed() ) < min_spd )
			{
				mCPUTrain.mBtlTrain.SetAdd( cGameMgr.Instance.DSpeed(min_spd), 0.0f );
				mCPUTrain.mBtlTrain.SetAddPer( 1.0f, 0.1f );
			}
			if( cGameMgr.Instance.ToKm( mCPUTrain.GetSpeed() ) > max_spd )
			{
				mCPUTrain.mBtlTrain.SetAdd( cGameMgr.Instance.DSpeed(max_spd), 0.0f );
				mCPUTrain.mBtlTrain.SetAddPer( 1.0f, 0.1f );
			}
		}
	} // CPU_Proc

	/// <summary>
	/// Counts m_WaitFrame down by t and restarts it at 0.1 once it reaches zero or below.
	/// </summary>
	private void CPU_Wait( float t )
	{
		mCPUTrain.mBtlTrain.m_CPUProc.m_WaitFrame -= t;
		if( mCPUTrain.mBtlTrain.m_CPUProc.m_WaitFrame <= 0.0f )
		{
			mCPUTrain.mBtlTrain.m_CPUProc.m_WaitFrame = 0.1f;
		}
	} // CPU_Wait

	/// <summary>
	/// The 16 bit calls SpeedAdd, the 32 bit calls Breake, and the first frame after 32 clears
	/// calls BreakeRelease. Independently, 1048576 calls CPUSpeedAdd toward max_spd and 2097152
	/// calls CPUBreake toward min_spd, both given train_len.
	/// </summary>
	private void CPU_Input( float t )
	{
		if( (cnt & 16ul) > 0 )
		{
			mCPUTrain.SpeedAdd( t );
		}
		else if( (cnt & 32ul) > 0 )
		{
			mCPUTrain.Breake( t, min_spd );
		}
		else if( (old_cnt & 32ul) > 0 &&  (cnt & 32ul) <= 0 )
		{
			mCPUTrain.BreakeRelease( t, false );
		}

		if( (cnt & 1048576ul) > 0 )
		{
			mCPUTrain.CPUSpeedAdd( t, max_spd, train_len );
		}
		else if( (cnt & 2097152ul) > 0 )
		{
			mCPUTrain.CPUBreake( t, min_spd , train_len);
		}

		old_cnt = cnt;
	} // CPU_Input


	//============================================================
	private void ChkLength()
	{
		v = PlayerTrain.GetTopTrainBody().FJ.transform.position;
		// Both points are flattened to y = 0 so height differences do not affect the gap.
		v.y = 0;
		mRay.origin = v;
		mTrainLength.transform.position = mRay.origin;
		// mTrainLength is first rotated to the player's yaw only to read a flat forward direction
		// for the ray.
		mTrainLength.transform.rotation = Quaternion.Euler( 0, PlayerTrain.GetTopTrainBody().FJ.transform.rotation.eulerAngles.y, 0 );
		mRay.direction = mTrainLength.transform.forward;


		v = mCPUTrain.GetTopTrainBody().BodyTopPos.position;
		v.y = 0;
		// It is then moved onto the CPU train's front so its collider is the ray's target. The
		// collider is enabled just for these casts.
		mTrainLength.transform.position = v;
		mTrainLength.transform.rotation = Quaternion.Euler( 0, mCPUTrain.GetTopTrainBody().BodyTopPos.rotation.eulerAngles.y, 0 );
		mTrainLength.col.enabled = true;

		if( mTrainLength.col.Raycast( mRay, out HitPos, 999999.0f ) )
		{//自分と相手が同じ方向
			mTrainPos = Define.eTrainBtlPos.eTP_TOP;
			train_len = Vector3.Distance( mRay.origin, HitPos.point );
			mTrainLength.col.enabled = false;
		}
		else
		{
			// When the forward ray misses, it is reversed to look behind the player.
			mRay.direction = -mRay.direction;
			if( mTrainLength.col.Raycast( mRay, out HitPos, 999999.0f ) )
			{//相手が自分に向かっている
				mTrainPos = Define.eTrainBtlPos.eTP_Btm;
				train_len = Vector3.Distance( mRay.origin, HitPos.point );
				mTrainLength.col.enabled = false;
			}
			else
			{
				mTrainLength.col.enabled = false;
				mTrainPos = Define.eTrainBtlPos.eTP_Err;
			}
		}
	}
}
