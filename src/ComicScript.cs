/*
 * Holds one loaded comic script: its sprites, sound effects, BGM entries, panels (Koma) and
 * command array, plus a helper that indexes asset-bundle file names. CreateCmd must allocate the
 * command array before SetScriptCmd fills its slots. UpdateScript drives the active panels each
 * tick, and Remove hands sprites and BGM back through cGameMgr. AB_AllName strips folders and
 * extensions from bundle asset names so Search can match a bare name regardless of case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComicScript
{
    public int ScriptNo;                                // スクリプトNo

    public int ImgCnt;                                  // 画像枚数
    public List<string> SpriteFileList = new List<string>();
    public List<Sprite> SpriteList = new List<Sprite>();

    public int SECnt;                                   // SE枚数
    public List<string> SEFileList = new List<string>();
    public List<AudioClip> SEList = new List<AudioClip>();

    public int BGMCnt;                                  // BGM枚数
    public List<string> BGMFileList = new List<string>();
    public List<ScriptBGM> BGMList = new List<ScriptBGM>();

    public List<Koma> KomaList = new List<Koma>();

    public ScriptCmdData[] ScriptCmdList;              // コマンドリスト
    public int KomaCnt;                                 // コマ数

    public bool IsLoad;

    // BGM取得
    public ScriptBGM GetBGM(int bgm_no)
    {
        // An out-of-range number is logged and gives null, so callers must check the result; with
        // three entries, both 3 and -1 return null.
        if ((bgm_no < 0) || (bgm_no >= BGMList.Count))
        {
            Debug.LogError("Err BGM!! " + bgm_no);
            return null;
        }
        return BGMList[bgm_no];
    }

    // スクリプト更新（コマ数分）
    public void UpdateScript(float t)
    {
        for (int i = 0; i < KomaList.Count; ++i)
        {
            // Panels whose GameObject is inactive in the hierarchy are skipped, so they get no
            // time step.
            if (KomaList[i].gameObject.activeInHierarchy)
            {
                KomaList[i].KomaUpdate(t);
            }
        }
    }

    // 削除
    public void Remove()
    {
        SpriteFileList.Clear();
        // Sprites are released through the manager; the loop below then hands each non-null
        // entry's BGM data back before the list is cleared.
        cGameMgr.Instance.DestroySprite(SpriteList);

        for (var i = 0; i < BGMList.Count; i++)
        {
            if (BGMList[i] != null)
            {
                cGameMgr.Instance.RemoveBGM(BGMList[i].BGMData);
                BGMList[i] = null;
            }
        }
        BGMList.Clear();
    }

    // コマンドリスト生成
    public void CreateCmd(int cnt)
    {
        // Must run before SetScriptCmd, which indexes this array; every slot starts null.
        ScriptCmdList = new ScriptCmdData[cnt];
    }

    // コマンド設定
    public void SetScriptCmd(int index, short cmd, byte cmd_cnt, float[] cmd_param, string[] p_str)
    {
        if (index >= ScriptCmdList.Length)
        {
            Debug.LogError("SetScriptCmd!!");
            return;
        }

        // An occupied slot is logged and then replaced anyway; the parameter arrays are stored by
        // reference, not copied.
        if (ScriptCmdList[index] != null) { Debug.LogError("NotNull!!"); }
        ScriptCmdList[index] = new ScriptCmdData();
        ScriptCmdList[index].cmd = cmd;
        ScriptCmdList[index].cmd_param = cmd_param;
        ScriptCmdList[index].pStr = p_str;
    }
}

//------------------------------------------
//
//  AssetBundle内ファイル名格納クラス
//
//------------------------------------------
public class AB_AllName
{
    public AssetBundle AB;							// アセットバンドル
    public string[] AllName;						// 全ファイル名

    // Constructor
    public AB_AllName(AssetBundle ab)
    {
        AB = ab;
        if (AB == null) return;
        AllName = AB.GetAllAssetNames();
        for (int i = 0; i < AllName.Length; i++)
        {
            // Drops everything up to the last slash, then the .bytes and .ogg extensions, and
            // lowercases the rest: a path ending "/Title.bytes" becomes "title".
            int k = AllName[i].LastIndexOf("/") + 1;
            AllName[i] = AllName[i].Remove(0, k).Replace(".bytes", "").Replace(".ogg", "").ToLower();   // 拡張子を外して小文字に変換
        }
    }

    // アンロード
    public void Unload(bool flg)
    {
        if (AB != null)
        {
            AB.Unload(flg);
        }
    }

    // ファイル名検索
    public bool Search(string file_name)
    {
        // AllName stays null when the constructor got a null bundle, so every search then returns
        // false.
        if (AllName == null)
            return false;

        file_name = file_name.ToLower();                // 小文字に変換（小文字で比較するように変更）
        for (int i = 0; i < AllName.Length; i++)
        {
            if (AllName[i].CompareTo(file_name) == 0)
            {
                return true;
            }
        }
        return false;
    }
}

//----------------------------
//  BGM管理クラス
//----------------------------
public class ScriptBGM
{
    public BGM BGMData;          // BGM
}

public class ScriptCmdData
{
    public short cmd;
    public float[] cmd_param;
    public string[] pStr;
}
