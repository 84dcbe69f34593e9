using UnityEngine;

//記録データ
[System.Serializable]
public class RecData
{
    public float ver;       //記録時のバージョン
    public int org;         //形式
    public int min;         //分
    public float sec;       //秒
    public string day;      //日時
}
