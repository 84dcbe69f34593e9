/*
 * Holds a train formation's settings and its notch table. LoadTbl reads the named table from
 * "train_org_data", finds each section by a header keyword, and passes the section's line index to
 * the NotchInfo component, creating that component if it is missing. The getters forward to
 * NotchInfo, indexing its per-notch arrays by notch. When the table has no rain section, the rain
 * factors fall back to fixed values.
 */
using UnityEngine;
//ノッチと各種倍率を保持する
public class TrainOrgInfo : MonoBehaviour 
{
	public Define.eOrg		Org; 		//SJ or MORO
	public NotchInfo pNotch_Info;		//ノッチ、時速情報
	public int Notch_Cnt = 12;//ノッチ数
	public int OrgCnt;					//原本の数

	public string[] BodyList;//車体全ての名前
	public string[] BodyMdlList;//実際のデータ名
	public string[] PantaList;		//パンタ全ての名前

	public int[] BodyIndexList;		//体Indexリスト
	public int[] BodyMdlIndexList;	//体Mdl Indexリスト
	public int[] PantaIndexList;	//パンタIndex

	public int[] TrackIndexList;	//車輪パワー指定リスト
    public int[] TrackMdlIndexList;	//車輪トルク指定リスト


    public float GetFullSpeed()
    {
        return pNotch_Info.GetFullSpeed();
    }

    public float GetFullSpeed(int notch)
    {
        return pNotch_Info.GetFullSpeed(notch);
    }

    /// <summary>
    /// notch indexes the table arrays directly, so it must lie within the range the table loaded.
    /// </summary>
    public float Tlk(int notch)
    {
        return pNotch_Info.tlk[notch];
    }

    public float GetAdd(int notch)
    {
        return pNotch_Info.add[notch];
    }

    public int Sound(int notch)
    {
        return pNotch_Info.sound[notch];
    }

    public float GetNoneTlk()
    {
        return pNotch_Info.None_Tlk;
    }

    public float GetUpHill()
    {
        return pNotch_Info.UpHill;
    }

    public float GetDownHill()
    {
        return pNotch_Info.DownHill;
    }

    public float GetAddBest()
    {
        return pNotch_Info.Add_Best;
    }
    /// <summary>
    /// tbl読み込み
    /// </summary>
    /// <param name="org_name"></param>
    /// <returns></returns>
    public bool LoadTbl(string org_name)
    {
        string read_data_str = SingletonMonoBehaviour<cGameMgr>.Instance.Loader.LoadString("train_org_data", org_name);
        if (read_data_str == null)
        {
            Debug.LogError("TrainOrgData " + org_name + " null!!");
            return false;
        }
        // Lines from the table; section positions below are indexes into this array.
        string[] read_str = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTblLine(read_data_str);
        if (pNotch_Info == null)
        {
            pNotch_Info = gameObject.AddComponent<NotchInfo>();
        }
        // Cleared before reading so a reload does not mix with the earlier table.
        pNotch_Info.Clear();
        int num = -1;
        int tlk_num = -1;
        int carb_num = -1;
        int other_num = -1;
        int rain_num = -1;
        int huriko_num = -1;
        int wheel_num = -1;

        // Only the first line that contains each keyword is recorded.
        for (int i = 0; i < read_str.Length; ++i)
        {
            //{ノッチ数
            if (num < 0 && read_str[i].Contains("Cnt:"))
            {
                num = i;
            }
            //TLK
            if (tlk_num < 0 && read_str[i].Contains("TlkData:"))
            {
                tlk_num = i;
            }

            //吸気
            if (carb_num < 0 && read_str[i].Contains("CarbData:"))
            {
                carb_num = i;
            }

            //その他
            if (other_num < 0 && read_str[i].Contains("OtherData:"))
            {
                other_num = i;
            }

            //雨の指定
            if (rain_num < 0 && read_str[i].Contains("RainData:"))
            {
                rain_num = i;
            }

            //ふりこ
            if (huriko_num < 0 && read_str[i].Contains("HurikoData:"))
            {
                huriko_num = i;
            }

            if (wheel_num < 0 && read_str[i].Contains("OneWheelPow:"))
            {
                wheel_num = i;
            }
        }

        //ノッチ数を取得
        if (num >= 0)
        {
            string[] t_num_str = SingletonMonoBehaviour<cGameMgr>.Instance.ReadTbl(read_str[num]);
            // Field 1 of the Cnt line is the notch count; without a Cnt line Notch_Cnt keeps its
            // previous value (12 by default) and Create is not called.
            Notch_Cnt = int.Parse(t_num_str[1]);

            pNotch_Info.Create(Notch_Cnt, num, read_str);
        }

        //TLK読み込み
        if (tlk_num >= 0)
        {
            pNotch_Info.ReadTlk(tlk_num, read_str);
        }

        //吸気読み込み
        if (carb_num >= 0)
        {
            pNotch_Info.ReadCarb(carb_num, read_str);
        }

        //その他読み込み
        if (other_num >= 0)
        {
            pNotch_Info.ReadOther(other_num, read_str);
        }

        //ふりこ読み込み
        if (huriko_num >= 0)
        {
            pNotch_Info.ReadHuriko(huriko_num, read_str);
        }
        //1軸のPow
        if(wheel_num>=0)
        {
            pNotch_Info.ReadOneWheel(wheel_num, read_str);
        }

        //雨読み込み
        if (rain_num >= 0)
        {
            pNotch_Info.ReadRain(rain_num, read_str);
        }
        else
        {
            // A missing rain section is logged as an error, but loading continues and still
            // returns true.
            Debug.LogError(org_name + " NoRainData");
            pNotch_Info.RainAdd = 0.95f;
            pNotch_Info.RainBreake = 0.8f;
            pNotch_Info.RainHill = 0.95f;
            pNotch_Info.RainDown = 1.03f;
        }
        // false is returned only when the table string cannot be found.
        return true;
    }
}
