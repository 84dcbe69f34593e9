/*
 * Swaps the texture on one material slot of Target through the game manager.
 */
using UnityEngine;

public class HomeNo : MonoBehaviour
{
    public MeshRenderer Target;

    public void ChangeHomeMat(Texture2D tex, int mat_index)
    {
        SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(Target, tex, mat_index);
    }
}
