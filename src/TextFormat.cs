/*
 * Parses rows of split string columns into texture, material and body colour table records. Each
 * Read method takes the columns in a fixed order and converts numbers with int.Parse or
 * float.Parse, so a malformed column throws instead of returning false. BodyColor reads a header
 * row through ReadBody, which sets how many texture pairs each following ReadMat row holds.
 * SearchBodyMatTbl then finds a row by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TexTblData
{
    public string name;
    public FilterMode fil;
    public TextureWrapMode warp;
    public string ABName;

    /// <summary>
    /// Four columns: name, filter mode and wrap mode as enum integers, then ABName.
    /// </summary>
    public bool Read(string[] t)
    {
        name = t[0];
        fil = (FilterMode)int.Parse(t[1]);
        warp = (TextureWrapMode)int.Parse(t[2]);
        ABName = t[3];
        return true;
    }
}

[System.Serializable]
public class MatData
{
    public string name;
    public MaterialMgr.ShaderType mShaderType;
    public MaterialMgr.Lux_BlendMode mLux_BlendMode;
    public MaterialMgr.LuxCullingMode mLuxCullingMode;
    public string mTex;				//テクスチャ
    public string mEmiTex;				//テクスチャ
    public string mNormTex;				//テクスチャ
    public float AlphaCut;
    public float Smooth;
    public float Norm;
    public Color mColor;				//テクスチャ色
    public Color mEmiColor;				//発行色
    public Color SpeColor;				//ハイライト色

    /// <summary>
    /// Twenty columns in order: name, three enum integers, three texture names, alpha cut,
    /// smoothness, normal strength, RGBA colour, emission RGB and specular RGB.
    /// </summary>
    public bool Read(string[] t)
    {
        name = t[0];
        mShaderType = (MaterialMgr.ShaderType)int.Parse(t[1]);
        mLux_BlendMode = (MaterialMgr.Lux_BlendMode)int.Parse(t[2]);
        mLuxCullingMode = (MaterialMgr.LuxCullingMode)int.Parse(t[3]);
        // A texture column of one character or less means no texture and gives null.
        if (t[4].Length > 1) mTex = t[4]; else mTex = null;
        if (t[5].Length > 1) mEmiTex = t[5]; else mEmiTex = null;
        if (t[6].Length > 1) mNormTex = t[6]; else mNormTex = null;
        AlphaCut = float.Parse(t[7]);
        Smooth = float.Parse(t[8]);
        Norm = float.Parse(t[9]);
        mColor.r = float.Parse(t[10]);
        mColor.g = float.Parse(t[11]);
        mColor.b = float.Parse(t[12]);
        mColor.a = float.Parse(t[13]);
        mEmiColor.r = float.Parse(t[14]);
        mEmiColor.g = float.Parse(t[15]);
        mEmiColor.b = float.Parse(t[16]);
        // Emission and specular alpha are fixed at 1, since the row has no column for them.
        mEmiColor.a = 1.0f;
        SpeColor.r = float.Parse(t[17]);
        SpeColor.g = float.Parse(t[18]);
        SpeColor.b = float.Parse(t[19]);
        SpeColor.a = 1.0f;

        return true;
    }
}

[System.Serializable]
public class BodyColor
{
    public Define.eOrg Body;
    public int MatNameCnt;
    public int ColorCnt;

    public List<BodyMatTbl> mBodyMat = new List<BodyMatTbl>();

    /// <summary>
    /// Header row: t[0] is a name resolved by Define.SearchOrg, t[1] the material row count, and
    /// t[2] a column count halved into texture pairs (6 gives ColorCnt 3). A name that resolves to
    /// SelectMax fails.
    /// </summary>
    public bool ReadBody(string[] t)
    {
        Body = Define.SearchOrg(t[0]);
        if (Body == Define.eOrg.SelectMax)
        {
            Debug.LogError("No Data!!");
            return false;
        }
        MatNameCnt = int.Parse(t[1]);
        ColorCnt = int.Parse(t[2]) / 2;

        return true;
    }
    /// <summary>
    /// Call after ReadBody, since ColorCnt decides how many pairs each row reads.
    /// </summary>
    public bool ReadMat(string[] t)
    {
        BodyMatTbl p = new BodyMatTbl();
        p.ReadColor(ColorCnt, t);
        mBodyMat.Add(p);

        return true;
    }

    public BodyMatTbl SearchBodyMatTbl(string tbl_name)
    {
        for (int i = 0; i < mBodyMat.Count; i++)
        {
            // Checks length first, then compares exactly. A miss logs the name and returns null.
            if (mBodyMat[i].name.Length == tbl_name.Length && mBodyMat[i].name.CompareTo(tbl_name) == 0)
            {
                return mBodyMat[i];
            }
        }
        Debug.LogError("NoName!!" + tbl_name);
        return null;
    }
}

[System.Serializable]
public class BodyMatTbl
{
    public string name;

    public List<BodyTex> mBodyTexList = new List<BodyTex>();

    /// <summary>
    /// Column 0 is the name, then texture and emission texture alternate. Example: color_cnt 2 with
    /// 4 columns gives pair 0 t[1] and t[2], and pair 1 t[3] with a null emission, because missing
    /// columns stay null.
    /// </summary>
    public bool ReadColor(int color_cnt, string[] t)
    {
        name = t[0];
        for (int i = 0; i < color_cnt; i++)
        {
            BodyTex pData = new BodyTex();
            if (1 + (i * 2) < t.Length) pData.tex = t[1 + (i * 2)];
            if (2 + (i * 2) < t.Length) pData.emi_tex = t[2 + (i * 2)];

            mBodyTexList.Add(pData);
        }
        return true;
    }
}

[System.Serializable]
public class BodyTex
{
    public string tex;
    public string emi_tex;
}
