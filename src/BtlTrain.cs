/*
 * Holds a train's run-time driving state: control mode, notch, brake, bit flags and several
 * multipliers. The speed-up, crash and displayed-level interpolators move only when UpDateBtlParam
 * advances them each frame. CPU control is forwarded to a CPUProc, which Awake creates if none is
 * assigned. The additive value and the percentage value always pass through SetAdd and SetAddPer,
 * which clamp them to a minimum. A drift-driven star gauge feeds the turbo multiplier.
 */
using UnityEngine;

/*
	車両情報：最初につくる時点でデフォルト値ができていないとなんか不便。クローンから無理やり入れてこようとすると迷惑かける

	TrainPanel.cs		//トレインパラメーター

	CarInitialize		//事前に作るデータ　物によって勝手に変わっていかないパラメーター
*/

//走行データ
public class BtlTrain : MonoBehaviour
{
	public enum eControll
	{
		eAT,
		eMT,
		eCONT_CPU,
		eSCRIPT,
	}
	public TrainOrgInfo		OrgInfo = null;

	/// <summary>
	/// Bit 0x01000000 marks the engine and bit 0x02000000 marks the turbine.
	/// </summary>
	public ulong	m_Flg = 0;
	public CPUProc m_CPUProc = null;
	public eControll m_Controll = eControll.eAT;	//操縦モード切り替え eAT自動 eMT手動 eCONT_CPU外から操作 eSCRIPT イベント(BtlTrainではない)
	public int Notch=0;
	public int PlaySENotch=0;

	public int    Break=0;			//ブレーキ　MIDとか
	public float	m_Breake_Frame = 0.0f;
	public float	m_OldBreake_Frame = 0.0f;
	public float	m_Breake_ReleaseFrame=0.0f;	//みどりブレーキ

	public float mLightningFullNotchTime = 0.0f;

	public float	m_Comp = 500.0f;
	public cInter	m_ClashDownFrame=new cInter();	//衝突倍率
	public cInter	m_SpeedUpFrame=new cInter();	//速度倍率

	public float	m_TrainLv = 0.0f;
	private cInter	m_ViewTrainLv = new cInter();
	public bool		CompFlg = false;

	public int		m_OutRunCnt = 0;	//場外周回カウント

//--
	public float	m_TrainOrg_Add=0.0f;	//加算値
	public float	m_TrainOrg_AddPer=1.0f;	//％
	public float	m_GasTarbinPower=1.0f;	//タービンパワー
	public float	NotchPer=1.0f;			//ターボ

	//色々な計算
	public float	MaroonStarParam = 0.0f;		//マルーンスターのパラメータ

	public float	Tlk=0.0f;

	public cInter	MaroonStarPow=new cInter();	//マルーンスタースピードアップ倍率
	public float		MaroonLine=1.03f;			//スピードアップの維持ライン
	public float		MaroonAddPer=1.0f;		//スピードアップの上昇倍率
	public float	NotchMaxSpeed=0.0f;			//len/secでの最高速さ
	public float	add_per=0.0f;
	public float	old_add_per=0.0f;

	float old_maroon_star=0.0f;
//	---

	//設定
	public void SetCPUFlg(uint flg,bool f)
	{
		m_CPUProc.SetFlg(flg,f);
	}

	public void SetCPUMode(Define.eCPU mode,float[] p)
	{
		m_CPUProc.Set(mode,p);
	}

	public void SetCPUMode(cpu_data p)
	{
		m_CPUProc.Set(p);
	}

	public void SetCpuBreake(float speed)
	{
		m_CPUProc.SetCpuBreake(speed);
	}

	void Awake()
	{
		// These assignments override both the field initializers and any inspector values;
		// MaroonAddPer becomes 1.6, not 1.0.
		MaroonLine = 1.03f;
		MaroonAddPer = 1.6f;
		if (null==m_CPUProc)
		{
			m_CPUProc = new CPUProc();
		}
		m_CPUProc.Init();	//メンバーにnewして設定できない所ここでやっといて

		m_SpeedUpFrame.Set(1.0f);
		m_ClashDownFrame.Set(1.0f);
		m_ViewTrainLv.Set();

		MaroonStarPow.Set(1.0f);
		MaroonStarParam = 0.0f;

		InitAdd();
	}

	public void InitAdd()
	{
		SetAdd(0,0.0f);
		SetAddPer(1.0f);

		m_GasTarbinPower=1.0f;

		NotchPer=1.0f;
	}

	/// <summary>
	/// b=true ORs the bits in and false masks them out. With m_Flg 0x03000000, SetFlg(0x02000000,
	/// false) leaves 0x01000000.
	/// </summary>
	public void SetFlg(ulong flg,bool b=true)
	{
		if(b)
		{
			m_Flg |= flg;
		}
		else
		{
			m_Flg &= ~flg;
		}
	}

	public bool ChkFlg(ulong flg)
	{
		if(0!=(m_Flg&flg))
		{
			return true;
		}
		return false;
	}

	public void SpeedUp(float per,float t)
	{
		// The speed multiplier runs from per back to 1.0 over t.
		m_SpeedUpFrame.Set(cInter.eInter.eAdd, per, 1.0f, t);
	}

	//絶対値
	public void InitTrainLv(float param)
	{
		m_TrainLv=(float)param;
	}

	public void AddTrainLv(float add)
	{
		m_TrainLv+=add;
	}

	public void MathLv(int cnt,bool is_back)
	{
		// Eases the displayed level toward m_TrainLv over 0.5. GetTrainLv returns this displayed
		// value, not m_TrainLv itself.
		m_ViewTrainLv.Set(cInter.eInter.eAddSub,m_TrainLv, 0.5f);
	}

	public void MathLv()
	{
		m_ViewTrainLv.Set(cInter.eInter.eAdd, m_TrainLv, 1.0f);
	}

	public float GetTrainLv()
	{
		return m_ViewTrainLv.Get();
	}

	public bool IsUpDateLv()
	{
		// True once the displayed level has stopped moving.
		return m_ViewTrainLv.IsStop();
	}

	//BaseMdlcontrollerから
	public void UpDateBtlParam(float update_frame)
	{
		m_SpeedUpFrame.UpDate(update_frame);
		m_ClashDownFrame.UpDate(update_frame);
		m_ViewTrainLv.UpDate(update_frame);
	}

	public void UpdateMaroonStar(float update_frame, float drift_per)
	{
		// The gauge fills only while it is below 30 and drift_per exceeds MaroonLine. With
		// drift_per 1.2, a frame of 1 and MaroonAddPer 1.6, each call adds 1.92, so 9.0 becomes
		// 10.92.
		if(MaroonStarParam<30.0f && drift_per>MaroonLine)
		{
			old_maroon_star=MaroonStarParam;
			MaroonStarParam += drift_per * update_frame * MaroonAddPer;
			// A sound plays once for each threshold crossed: 10, 20 or 30.
			if( ( old_maroon_star < 10.0f && MaroonStarParam >= 10.0f ) ||
				( old_maroon_star < 20.0f && MaroonStarParam >= 20.0f ) ||
				( old_maroon_star < 30.0f && MaroonStarParam >= 30.0f ) )
			{
				cGameMgr.Instance.PlaySysSE(cGameMgr.Instance.SoundMgr.Maroon_Star);
			}
		}
		// Runs only while another caller has MaroonStarPow moving, and pushes its current value
		// into NotchPer.
		if(MaroonStarPow.IsStop()==false)
		{
			MaroonStarPow.UpDate(update_frame);
			Turbo(MaroonStarPow.Get());
		}
	}

	//TRBドリフトからの移行
	public void UpdateGN(float update_frame)
	{
		if(MaroonStarPow.IsStop()==false)
		{
			MaroonStarPow.UpDate(update_frame);
			Turbo(MaroonStarPow.Get());
		}
	}

	//トラブルボタン用衝突倍率の増加
	public void ClashHit(float add,float per,float sub_per=0.7f,float t=1.0f)
	{
		SetAdd(add);				//増加率を変える
		SetAddPer(per);
		m_TrainOrg_AddPer = per;	//衝突倍率を保存
		// The crash multiplier runs from sub_per back to 1.0 over t.
		m_ClashDownFrame.Set(cInter.eInter.eAdd, sub_per, 1.0f, t);
	}

	//場内周回用
	public void ClashHitUp(float add,float per)
	{
		// Caps each value at 110% of the current one, but only when the current value is positive.
		// With a current Add of 2.0, a request of 3.0 becomes 2.2.
		if(m_TrainOrg_Add > 0.0f && add >= m_TrainOrg_Add*1.1f) 	add = m_TrainOrg_Add*1.1f;
		if(m_TrainOrg_AddPer > 0.0f && per >= m_TrainOrg_AddPer*1.1f) 	per = m_TrainOrg_AddPer*1.1f;
		SetAdd(add);				//増加率を変える
		SetAddPer(per);

		// The crash multiplier runs from 1.1 to 1.0 over 1.0.
		m_ClashDownFrame.Set(cInter.eInter.eAdd, 1.1f, 1.0f, 1.0f);
	}

	//加速空気パワー
	public void GasTarbin(float tarbine_per=1.2f)
	{
		m_GasTarbinPower=tarbine_per;
		// TarbinStop undoes this by resetting the power to 1.0 and clearing the same bit.
		SetFlg(0x02000000ul);	//タービン状態
	}

	public void Turbo(float per)
	{
		NotchPer=per;
	}

	public bool IsGasTarbin()
	{
		return ChkFlg(0x02000000ul);
	}

	public void TarbinStop()
	{
		m_GasTarbinPower=1.0f;	//倍率を戻す
		SetFlg(0x02000000ul, false);
	}

	void Engine()
	{
		SetFlg(0x01000000ul);
	}

	bool IsEngine()
	{
		return ChkFlg(0x01000000ul);
	}

	public bool IsScriptSpeed()
	{
		// Tests bit 0x10 of the CPU processor's flags, not m_Flg.
		return m_CPUProc.ChkFlg(0x10u);
	}

	//--

	//絶対値
	public void SetAdd(float add,float min=0.0f)
	{
		// Clamps to min; SetAddPer(0.05) stores 0.1.
		m_TrainOrg_Add=add;
		if(m_TrainOrg_Add<min)
		{
			m_TrainOrg_Add=min;
		}
	}

	public void SetAddPer(float add,float min=0.1f)
	{
		m_TrainOrg_AddPer=add;
		if(m_TrainOrg_AddPer<min)
		{
			m_TrainOrg_AddPer=min;
		}
	}

	public float GetAdd()
	{
		return m_TrainOrg_Add;
	}

	public float GetAddPer()
	{
		return m_TrainOrg_AddPer;
	}

	//--
	public void SumAdd(float add,float min=0.0f)
	{
		SetAdd(m_TrainOrg_Add+add,min);
	}

	public void MulAdd(float mul,float min=0.1f)
	{
		// Defaults to a floor of 0.1, unlike SumAdd, whose floor is 0.
		SetAdd(m_TrainOrg_Add*mul,min);
	}

	public void MulAddPer(float mul,float min=0.1f)
	{
		SetAddPer(m_TrainOrg_AddPer*mul,min);
	}

	//場外周回
	public void AddOutRunCnt()
	{
		m_OutRunCnt++;
	}
}
