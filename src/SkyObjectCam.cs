/*
 * Camera helper for the sky view that shows or tints a black backdrop and draws without fog: fog
 * is turned off just before this camera renders and restored from the game manager afterwards, so
 * other cameras keep the game's fog.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkyObjectCam : ClassBase
{
    public MeshRenderer SkyBlackBox;

    public void ShowSkyBlackBox( bool flg )
    {
        SkyBlackBox.gameObject.SetActive(flg);
    }

    public void SetColor(Color col)
    {
        SkyBlackBox.material.SetColor(Define.Shader_Color, col);
    }

    void OnPreRender()
    {
        RenderSettings.fog = false;
    }

    void OnPostRender()
    {
        RenderSettings.fogDensity = cGameMgr.Instance.FogDensity;
        RenderSettings.fog = cGameMgr.Instance.IsFog;
    }
}
