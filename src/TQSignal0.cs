/*
 * Blinks a signal's lights. Update accumulates MgrUpdate and toggles once per FlashTime, which
 * switches the light objects and moves each mesh's emission between a bright and a dim multiple of
 * its colour.
 */
using UnityEngine;

public class TQSignal0 : MonoBehaviour
{
    public GameObject[] LightTree;
    public MeshRenderer[] LightMesh;
    public int[] MatIndex;
    public Color[] LightColor;
    public float TimeLine;
    public float FlashTime = 0.5f;
    public bool flg=false;

    void Update()
    {
        TimeLine += cGameMgr.Instance.MgrUpdate;
        if (TimeLine >= FlashTime)
        {
            UpdateFlash();
            // At most one toggle happens per frame, and the remainder carries over to the next.
            TimeLine -= FlashTime;
        }
    }

    void UpdateFlash()
    {
        for (int i = 0; i < LightTree.Length; ++i)
        {
            if (LightTree[i] == null)
            {
                Debug.LogError(name + " LightTree Null!! " + i);
                continue;
            }
            // Lights are set to the new value of flg, which is flipped just below.
            LightTree[i].SetActive(!flg);
        }
        flg = !flg;
        for (int i = 0; i < LightMesh.Length; ++i)
        {
            // LightMesh, MatIndex and LightColor are read at the same i, with LightTree[i] as the
            // guard, so those arrays need at least LightMesh.Length entries.
            if (LightTree[i] == null)
            {
                continue;
            }
            if (flg)
            {
                LightMesh[i].materials[MatIndex[i]].SetColor(Define.Shader_EmissionColor, LightColor[i] * 1.3f);
            }
            else
            {
                LightMesh[i].materials[MatIndex[i]].SetColor(Define.Shader_EmissionColor, LightColor[i] * 0.1f);
            }
        }
    }
}
