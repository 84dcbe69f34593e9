/*
 * Holds one train's driving parameters, filled row by row from a text table through
 * cGameMgr.ReadTbl. Each Read method takes the row after the given index and parses its entries by
 * position into fields. Create builds the per-notch arrays and then calls Math, which derives
 * max_speed from MaxSpeed with cGameMgr.DSpeed. GetFullSpeed reads only max_speed, so Create or
 * Math must run before it, and again after Clear.
 */
using UnityEngine;

public class NotchInfo : MonoBehaviour
{
    [Button("Math", "再計算")]
    public int _math;
    /// <summary>
    /// Top speed per notch as read from the table. Index 0 is notch zero and is always 0 after
    /// Create; tlk, sound and add are indexed the same way.
    /// </summary>
    public float[] MaxSpeed;
    [HideInInspector]
    public float[] max_speed;
	public float[] tlk;
	public int[] sound;
	public float[] add;
	public float None_Tlk;//駆動力

	public float Add_Best;//加速度
    public float UpHill;
    public float DownHill;
	public float Weight;//重量
	public float CompPower;//コンプレッサー
	public float First_Breake;
	public float Second_Breake;
	public float SpBreake;//ブレーキ

	public float D_Speed;
	public float One_Speed;

	public float OutParam;//アウトレール換算
    public float D_Add;//こだま微加速(m/s)
    public float D_Add2;//こだま微加速(m/s)

	public float D_AddFrame;//こだま微加速時間
    public float D_Add_OneWheele;//片輪加速度
    public float D_Add_MaxOneWheele;//片輪加速度
    public float D_Add_OneWheeleTime;//片輪時間
	public float Carbe;//カーブ

	public float Jump;//せり上がりタイム
	public float ChangeFrame;//切り替え時間

	public float OutRun_Top;//到達点
	public float OutRun_Other;//到達点-最低限の加速
	public float OutRun_Frame;//上昇時間
	public float OutRun_Speed;//速度
	public float OutRun_JumpFrame;//せり上がりタイム
	public float OutRun_Jump_Hight;

	public float LightningFullNotch_Per;//加速時の到達点
	public float LightningFullNotch_Speed;//速度
	public float LightningFullNotch_Frame;//上昇時間

	public float RainAdd;
	public float RainBreake;
	public float RainHill;
	public float RainDown;


	public float TrackOutPer = 2;
	public float TrackKntPer = 0.1f;
	public float Breake_Out_Pow = 0.8f;
	public float MaxOutParam = 0.6f;
	public int HurikoCnt;
	public float HurikoAngle;
	public float HurikoPow;
    public int TrackCnt;
    public float OneWheelPow = 1;
    public float OneWheelTime = 0.5f;
    public float OneWheelAfterTime = 1;
    public bool IsOneWheelPow;
    public string[] TrackName;
    public string[] TrackMdlName;
    public string[] LowTrackMdlName;
    public float ClashLength = 13;//接触
    public float OffLength = 15;//接触

    public void Clear()
    {
        MaxSpeed = null;
        max_speed = null;
        tlk = null;
        sound = null;
        add = null;
    }

    /**
	 * Line1
	 * 最高速度・駆動力・音・加速
	 */
    public bool Create(int cnt, int index, string[] line)
    {
        // The arrays hold cnt + 1 slots because slot 0 is added in front of the table's cnt
        // entries: with cnt 4 the arrays have length 5, and table entry i lands in slot i + 1.
        MaxSpeed = new float[cnt + 1];
        this.tlk = new float[cnt + 1];
        this.sound = new int[cnt + 1];
        this.add = new float[cnt + 1];

        // The four tables come from the four rows after index, and each must hold at least cnt
        // entries.
        string[] speed = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 1]);
        string[] tlk = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 2]);
        string[] sound = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 3]);
        string[] add = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 4]);
		
        for (int i = 0; i < cnt; i++)
        {
            // Slot 0 gets zero speed and zero tlk but reuses the first table's sound and add
            // values. If cnt is 0 the loop never runs and all four arrays stay a single zero.
            if (i == 0)
            {
                MaxSpeed[0] = 0;
                this.tlk[0] = 0;
                this.sound[0] = int.Parse(sound[0]);
                this.add[0] = float.Parse(add[0]);
            }
            MaxSpeed[i + 1] = float.Parse(speed[i]);
            this.tlk[i + 1] = float.Parse(tlk[i]);
            this.sound[i + 1] = int.Parse(sound[i]);
            this.add[i + 1] = float.Parse(add[i]);
        }

        Math();

        return true;
    }

    /**
	 * Line2
	 * 基本駆動力
	 */
    public bool ReadTlk(int index, string[] line)
    {
        string[] tlk = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 1]);

        None_Tlk = float.Parse(tlk[0]);
        Add_Best = float.Parse(tlk[1]);
        UpHill = float.Parse(tlk[2]);
        DownHill = float.Parse(tlk[3]);
        Weight = float.Parse(tlk[4]);
        // Values divided by 60, here and below, are scaled down, so a table value of 30 becomes
        // 0.5.
        CompPower = float.Parse(tlk[5]) / 60;
        First_Breake = float.Parse(tlk[6]);
        Second_Breake = float.Parse(tlk[7]);
        SpBreake = float.Parse(tlk[8]);

        D_Speed = float.Parse(tlk[9]);
        One_Speed = float.Parse(tlk[10]);
        OutParam = float.Parse(tlk[11]);
        D_Add = float.Parse(tlk[12]);
        D_Add2 = float.Parse(tlk[13]);
        D_AddFrame = float.Parse(tlk[14]) / 60;
        Carbe = float.Parse(tlk[15]);
        Jump = float.Parse(tlk[16]);
        ChangeFrame = float.Parse(tlk[17]) / 60;

        OutRun_Top = float.Parse(tlk[18]);
        OutRun_Other = float.Parse(tlk[19]);
        OutRun_Frame = float.Parse(tlk[20]) / 60;
        // Speeds are passed through DSpeed, the same conversion Math applies to MaxSpeed.
        OutRun_Speed = SingletonMonoBehaviour<cGameMgr>.Instance.DSpeed(float.Parse(tlk[21]));
        OutRun_JumpFrame = float.Parse(tlk[22]) / 60;
        OutRun_Jump_Hight = float.Parse(tlk[23]);


        LightningFullNotch_Per = float.Parse(tlk[24]);
        LightningFullNotch_Speed = SingletonMonoBehaviour<cGameMgr>.Instance.DSpeed(float.Parse(tlk[25]));
        LightningFullNotch_Frame = float.Parse(tlk[26]) / 60;
        // Entries 27 to 29 are optional. When missing, the one-wheel values fall back to 0.8 times
        // D_Add, 0.8 times D_Add2 and 0.5, and an error naming this object is logged. Entries 0 to
        // 26 must exist or parsing throws.
        if (tlk.Length > 27)
            D_Add_OneWheele = float.Parse(tlk[27]);
        else
        {
            D_Add_OneWheele = D_Add * 0.8f;
            Debug.LogError(name + " D_Add_OneWheele");
        }
        if (tlk.Length > 28)
            D_Add_MaxOneWheele = float.Parse(tlk[28]);
        else
        {
            D_Add_MaxOneWheele = D_Add2 * 0.8f;
            Debug.LogError(name + " D_Add_MaxOneWheele");
        }
        if (tlk.Length > 29)
            D_Add_OneWheeleTime = float.Parse(tlk[29]);
        else
        {
            D_Add_OneWheeleTime = 0.5f;
            Debug.LogError(name + " D_Add_OneWheeleTime");
        }

        return true;
    }

    /**
	 * Line3
	 * カーブ特性
	 */
    public bool ReadCarb(int index, string[] line)
    {
        string[] carb = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 1]);

        TrackOutPer = float.Parse(carb[0]);
        TrackKntPer = float.Parse(carb[1]);
        Breake_Out_Pow = float.Parse(carb[2]);
        MaxOutParam = float.Parse(carb[3]);

        return true;
    }
    /**
	 * Line4
	 * その他
	 */
    public bool ReadOther(int index, string[] line)
    {
        string[] other = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 1]);

        HurikoCnt = int.Parse(other[0]);
        HurikoAngle = float.Parse(other[1]);

        TrackCnt = int.Parse(other[2]);
        int number_count = int.Parse(other[3]);
        // The three track name arrays always hold one entry each, taken from entries 4 to 6,
        // whatever TrackCnt says.
        TrackName = new string[1];
        TrackMdlName = new string[1];
        LowTrackMdlName = new string[1];

        TrackName[0] = other[4];
        TrackMdlName[0] = other[5];
        LowTrackMdlName[0] = other[6];

        return true;
    }


    /**
	 * Line5
	 * ふりこ特性
	 */
    public bool ReadHuriko(int index, string[] line)
    {
        string[] huriko = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 1]);

        HurikoPow = float.Parse(huriko[0]);

        return true;
    }
    /**
	 * Line6
	 * 片輪のみ
	 */
    public bool ReadOneWheel(int index, string[] line)
    {
        // Marks that this optional row was read; without it the one-wheel fields keep their
        // defaults of 1, 0.5 and 1.
        IsOneWheelPow = true;

        string[] huriko = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 1]);
        OneWheelPow = float.Parse(huriko[0]);
        OneWheelTime = float.Parse(huriko[1]);
        OneWheelAfterTime = float.Parse(huriko[2]);
        return true;
    }
    /**
	 * Line7
	 * 雨天特性
	 */
    public bool ReadRain(int index, string[] line)
    {
        string[] rain = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(line[index + 1]);

        RainAdd = float.Parse(rain[0]);
        RainBreake = float.Parse(rain[1]);
        RainHill = float.Parse(rain[2]);
        RainDown = float.Parse(rain[3]);

        return true;
    }

    public void Math()
    {
        if (max_speed != null)
            max_speed.Initialize();

        // Replaces max_speed with a new array the length of MaxSpeed, so MaxSpeed must not be
        // null.
        max_speed = new float[MaxSpeed.Length];

        for (int i = 0; i < MaxSpeed.Length; i++)
        {
            max_speed[i] = 0;
            max_speed[i] = SingletonMonoBehaviour<cGameMgr>.Instance.DSpeed(MaxSpeed[i]);
        }
    }

    public float GetFullSpeed(int notch)
    {
        // Valid notches run from 0 to max_speed.Length - 1. Outside that range the error is logged
        // and 0 is returned, for example for notch 5 when cnt is 4.
        if (notch < 0 || notch >= max_speed.Length)
        {
            Debug.LogError("GetFullSpeed Err!!");
            return 0;
        }
        return max_speed[notch];
    }

    public float GetFullSpeed()
    {
        // Returns the highest notch's speed, the last slot of max_speed.
        return max_speed[max_speed.Length - 1];
    }
}
