/*
 * Shows a fading copy of a GNMesh. Init copies its mesh and pose and starts an alpha ramp from 1
 * to 0 over t; UpdateTransam advances the ramp each frame and hides the object when alpha reaches
 * 0. Remove releases the material through the game manager.
 */
using UnityEngine;

public class TransamMesh : MonoBehaviour
{
    public MeshRenderer Target;
    public MeshFilter Fil;
    public Material Mat;
    Color col = Color.red;
    cInter ColPer = new cInter();
    public void Init(float t,GNMesh gn)
    {
        Fil.mesh = gn.Fil.mesh;
        // The material instance is kept across Init calls.
        if (Mat == null)
            Mat = Target.material;
        Target.material = Mat;
        ColPer.Set(cInter.eInter.eSub, 1f, 0f, t);
        col.a = ColPer.Get();
        Mat.SetColor(Define.Shader_TintColor, col);
        Target.transform.position = gn.transform.position;
        Target.transform.rotation = gn.transform.rotation;
        gameObject.SetActive(true);
    }

    public void Remove()
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(Mat);
    }

    public void UpdateTransam(float t)
    {
        if (!ColPer.IsStop())
        {
            ColPer.UpDate(t);
            col.a = ColPer.Get();
        }
        // Hidden once fully transparent, even after the ramp has stopped.
        if (col.a <= 0f)
        {
            gameObject.SetActive(false);
            return;
        }
        Mat.SetColor(Define.Shader_TintColor, col);
    }
}
