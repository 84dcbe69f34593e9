/*
 * Data record holding a vehicle's mesh prefab, icon sprite, character and 1P/2P image names.
 */
using UnityEngine;

// 列車アイコン管理・キャラクター管理

public class TrainIconList{
    public string mdl_name;         // 使用する車両メッシュのプレハブ名
    public string icon;             // アイコンのスプライト名
    public string chara_name;       // 使用するキャラクター
    public string image1P_name;     // キャラクターのイメージ名
    public string image2P_name;
}
