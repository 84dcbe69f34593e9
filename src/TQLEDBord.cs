/*
 * Animates an LED destination board. A 12-step cycle driven by the manager's MgrUpdate blinks the
 * colon and, in flash mode, alternates the two train texts, while the main material's texture and,
 * optionally, a larger scroll strip slide sideways. ChangeLineMat and ChangeLEDMat swap textures
 * on MainMesh and keep the returned materials, so that OnDestroy can hand them back to the
 * manager.
 */
using UnityEngine;

public class TQLEDBord : MonoBehaviour
{
    /// <summary>
    /// 点滅フラグ
    /// </summary>
    public bool FlashMode;
    /// <summary>
    /// 列車文字（点滅する方の文字）
    /// </summary>
    public GameObject Train0;
    public GameObject Train1;
    /// <summary>
    /// スクロールフラグ
    /// </summary>
    public bool ScrollMode;
    /// <summary>
    /// ゴージャススクロール版
    /// </summary>
    public GameObject ScrollBig;
    /// <summary>
    /// : 
    /// </summary>
    public GameObject Collon;
    public MeshRenderer MainMesh;
    /// <summary>
    /// Index into MainMesh.materials of the material whose texture offset scrolls.
    /// </summary>
    public int MatIndex;
    public MeshRenderer ScrollMesh;
    /// <summary>
    /// スクロール速度
    /// </summary>
    public float ScrollPer = 0.1f;
    public float BigScrollPer = 0.2f;
    /// <summary>
    /// Cycle clock in the range 0 to just under 12; each integer step is one phase of the blink
    /// pattern.
    /// </summary>
    float update_time;
    /// <summary>
    /// The last phase applied. It starts at 0, so the first change acts at phase 1.
    /// </summary>
    int update_time_int;
    Vector2 uv = Vector2.zero;
    Vector2 big_uv = Vector2.zero;
    public int line_mat_index;
    public int led_mat_index;

    Material[] p_mat;
    Material[] led_mat;

    /// <summary>
    /// 走る路線名が変わった時の処理
    /// </summary>
    public void ChangeLineMat( Texture2D tex )
    {
        p_mat = cGameMgr.Instance.ChangeMatTex( MainMesh, tex, line_mat_index );
    }

    public void ChangeLEDMat(Texture2D tex)
    {
        led_mat = cGameMgr.Instance.ChangeMatTex(MainMesh, tex, led_mat_index);
    }

    void OnDestroy()
    {
        if (p_mat != null)
        {
            cGameMgr.Instance.RemoveMat(p_mat);
        }
        if (led_mat != null)
        {
            cGameMgr.Instance.RemoveMat(led_mat);
        }
    }

    void Update()
    {
        if (FlashMode )
        {
            // Flash mode runs the cycle at double rate.
            update_time += cGameMgr.Instance.MgrUpdate * 2.0f;
        }
        else
        {
            update_time += cGameMgr.Instance.MgrUpdate;
        }

        if (update_time >= 12.0f)
        {
            // Subtracting keeps the overshoot: for example, 11.8 plus 0.4 gives 0.2, which is
            // phase 0.
            update_time -= 12.0f;
        }

        // Objects are switched only when the phase changes, not every frame.
        if ((int)update_time != update_time_int)
        {
            update_time_int = (int)update_time;
            // Phases 0, 2 and 4 show Train0, odd phases show neither, and phases 6, 8 and 10 show
            // Train1, so each text blinks three times per cycle; the colon is lit on every even
            // phase.
            switch (update_time_int)
            {
                case 0:
                case 2:
                case 4:
                    if (FlashMode)
                    {
                        Train0.SetActive(true);
                        Train1.SetActive(false);
                    }
                    Collon.SetActive(true);
                    break;
                case 1:
                case 3:
                case 5:
                case 7:
                case 9:
                case 11:
                    if (FlashMode)
                    {
                        Train0.SetActive(false);
                        Train1.SetActive(false);
                    }
                    Collon.SetActive(false);
                    break;
                case 6:
                case 8:
                case 10:
                    if (FlashMode)
                    {
                        Train0.SetActive(false);
                        Train1.SetActive(true);
                    }
                    Collon.SetActive(true);
                    break;
            }

        }

        uv.x += cGameMgr.Instance.MgrUpdate * ScrollPer;
        if (uv.x >= 1.0f)
        {
            uv.x -= 1.0f;
        }
        MainMesh.materials[MatIndex].SetTextureOffset(Define.Shader_MainTex, uv);

        // The big strip scrolls only in scroll mode, on ScrollMesh's first material and at its own
        // rate.
        if (ScrollMode)
        {
            big_uv.x += cGameMgr.Instance.MgrUpdate * BigScrollPer;
            if (big_uv.x >= 1.0f)
            {
                big_uv.x -= 1.0f;
            }
            ScrollMesh.materials[0].SetTextureOffset(Define.Shader_MainTex, big_uv);
        }
    }
}
