/*
 * Animates a display board. A six-step cycle driven by the manager's time step switches between
 * two sign objects and blinks a third, while a material's texture offset scrolls along x.
 * ChangeLineMat gives four renderers a new texture and keeps the returned material arrays so that
 * OnDestroy can hand them back to the manager.
 */
using UnityEngine;

public class HQLEDBord : MonoBehaviour
{
    public float ScrollPer = 0.1f;
    Vector2 uv = Vector2.zero;
    float update_time;
    int update_time_int;
	public MeshRenderer ScrollMesh;
    public int MatIndex;
	
	public MeshRenderer JMesh;
	public MeshRenderer EMesh;
	public MeshRenderer PassMesh;
	
	public GameObject DuelJ;
	public GameObject DuelE;
	public GameObject Pass;

    Material[] j_mat;
    Material[] e_mat;
    Material[] p_mat;
    Material[] sc_mat;
    public void ChangeLineMat(Texture2D tex)
    {
        j_mat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(JMesh, tex, 0);
        e_mat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(EMesh, tex, 0);
        p_mat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(PassMesh, tex, 0);
        sc_mat = SingletonMonoBehaviour<cGameMgr>.Instance.ChangeMatTex(ScrollMesh, tex, 0);
    }

    private void OnDestroy()
    {
        if (j_mat != null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(j_mat);
        }
        if (e_mat != null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(e_mat);
        }
        if (p_mat != null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(p_mat);
        }
        if (sc_mat != null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(sc_mat);
        }
    }

    private void Update() {
        
        update_time += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate;
        // Keeps update_time in [0, 6); subtracting instead of resetting keeps any overshoot.
        if(update_time >= 6.0f)
        {
            update_time -= 6.0f;
        }
        // Reacts only when the whole-number step changes. Both values start at zero, so the step-0
        // state is first applied after the first wrap.
        if( (int)update_time != update_time_int )
        {
            update_time_int = (int)update_time;
            switch (update_time_int)
            {
            // Steps 0 to 2 show DuelJ and steps 3 to 5 show DuelE. Pass is shown in steps 0, 2 and
            // 4, so it blinks.
            case 0:
            	DuelJ.SetActive(true);
            	DuelE.SetActive(false);
            	Pass.SetActive(true);
                break;
            case 1:
            case 5:
            	Pass.SetActive(false);
                break;
            case 2:
            case 4:
            	Pass.SetActive(true);
                break;
            case 3:
            	DuelJ.SetActive(false);
            	DuelE.SetActive(true);
            	Pass.SetActive(false);
                break;
            }
        }
        
        // At ScrollPer 0.1 the texture moves one full width every 10 time units, and uv.x wraps
        // back into [0, 1).
        uv.x += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate * ScrollPer;
        if( uv.x >= 1 )
        {
            uv.x -= 1;
        }
        ScrollMesh.materials[MatIndex].SetTextureOffset(Define.Shader_MainTex ,uv);
    }
}
