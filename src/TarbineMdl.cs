/*
 * Runs a turbine model's start-up animation. Create positions the object, sizes one interpolator
 * per fin and calls Init, which resets the emission-colour ramps, the fin spin ramps and the state
 * flags. TarbineStart runs a coroutine that starts the fins one at a time on a real-time schedule
 * and then plays the particles; it sets IsEnd after 9.5 seconds, or stops early once TarbineEnd
 * sets IsEnd. The coroutine only chooses which ramps run, so the caller must call UpdateTarbine
 * every frame with a time step to advance the colours and fin angles and apply them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TarbineMdl : MonoBehaviour
{
    [Button("_StartTarbine", "タービン開始")]
    public int _starttarbine;

    public Transform[] Fin;
    public cInter[] fin_angle;
    public MeshRenderer Fire;
    Color col = Color.black;
    cListInter col_r = new cListInter();
    cListInter col_g = new cListInter();
    cListInter col_b = new cListInter();
    Vector3 rot;
    public Material fire_mat;
    public ParticleSystem DistParticle;

    bool tarbine_anime;
    int start_tabine_index;
    Coroutine tarbine_co;
    public bool IsEnd;

    void _StartTarbine()
    {
        // Create must come first, because Init sets the ramps that the coroutine then restarts.
        Create();
        TarbineStart();
    }

    public void Create()
    {
        // With rail line (0,0) the model is aligned to it, moved 1000 units down in local space
        // and parented under the script engine; otherwise it is placed at world y -1000.
        RailLine mLine = SingletonMonoBehaviour<cGameMgr>.Instance.mRailMgr.GetRailLine(0, 0);
        if (mLine != null)
        {
            SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(mLine.transform, transform);
            transform.localPosition = new Vector3(0, -1000f, 0f);
            transform.parent = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.mScriptEngine.transform;
        }
        else
        {
            transform.position = new Vector3(0f, -1000f, 0f);
        }
        // Rebuilt when missing or when the count differs from Fin, so fin_angle[i] always pairs
        // with Fin[i]; Init writes indices 0 to 3, so at least four fins are required.
        if (fin_angle == null||fin_angle.Length!=Fin.Length)
        {
            fin_angle = new cInter[Fin.Length];
            for(int i = 0; i < Fin.Length; ++i)
            {
                fin_angle[i] = new cInter();
            }
        }
        Init();
    }

    void Init()
    {
        col = Color.black;

        // The material is cloned only on the first Init, so repeated Create calls reuse one
        // instance.
        if (fire_mat ==null)
        {
            fire_mat = SingletonMonoBehaviour<cGameMgr>.Instance.MgrInstantiate<Material>(Fire.material);
            fire_mat.SetColor(Define.Shader_EmissionColor, col);
            Fire.material = fire_mat;
        }

        tarbine_anime = false;
        start_tabine_index = 0;

        IsEnd = false;

        DistParticle.Stop();

        // Every fin ramps from 0 to 7200 degrees (20 turns); fin 0 takes 10 time units and the
        // others take 9.
        fin_angle[0].Set(cInter.eInter.eAdd, 0f, 7200f, 10f);
        fin_angle[1].Set(cInter.eInter.eAdd, 0f, 7200f, 9f);
        fin_angle[2].Set(cInter.eInter.eAdd, 0f, 7200f, 9f);
        fin_angle[3].Set(cInter.eInter.eAdd, 0f, 7200f, 9f);

        // Each channel holds 0 and then rises: red holds for 1.5 and reaches 1 after 3 more, green
        // holds for 3 and reaches 1 at 6, blue holds for 4.5 and reaches only 0.3 at 6, so the
        // glow turns from black through red to a pale yellow.
        col_r.Create(2);
        col_r.Set(0, cInter.eInter.eFlat, 0f, 0f, 1.5f);
        col_r.Set(1, cInter.eInter.eAdd, 0f, 1.0f, 3f);

        col_g.Create(2);
        col_g.Set(0, cInter.eInter.eFlat, 0f, 0f, 3f);
        col_g.Set(1, cInter.eInter.eAdd, 0f, 1.0f, 3f);

        col_b.Create(2);
        col_b.Set(0, cInter.eInter.eFlat, 0f, 0f, 4.5f);
        col_b.Set(1, cInter.eInter.eAdd, 0f, 0.3f, 1.5f);
    }

    /// <summary>
    /// タービンの動輪動作開始
    /// </summary>
    public void TarbineStart()
    {
        gameObject.SetActive(true);
        // Stops any earlier run so only one schedule drives start_tabine_index.
        if (tarbine_co != null) StopCoroutine(tarbine_co);
        tarbine_co = StartCoroutine(_TarbineAnime());
    }

    /// <summary>
    /// タービンアニメ完了
    /// </summary>
    public void TarbineEnd()
    {
        IsEnd = true; 
    }

    /// <summary>
    /// タービンモデル削除
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }


    IEnumerator _TarbineAnime()
    {
        col_r.ReStart();
        col_g.ReStart();
        col_b.ReStart();

        tarbine_anime = true;
        start_tabine_index = 0;
        // Times are measured in real seconds from this point, so fins start at 1.0, 1.5, 2.0 and
        // 2.5 s whatever the time scale; each wait checks IsEnd every frame.
        float t = Time.realtimeSinceStartup;

        while ((Time.realtimeSinceStartup - t) < 1f)
        {
            if (IsEnd) yield break;
            yield return null;
        }
        fin_angle[start_tabine_index].ReStart();
        // start_tabine_index counts the fins already started; UpdateTarbine advances only those.
        start_tabine_index += 1;

        while ((Time.realtimeSinceStartup - t) < 1.5f)
        {
            if (IsEnd) yield break;
            yield return null;
        }
        fin_angle[start_tabine_index].ReStart();
        start_tabine_index += 1;

        while ((Time.realtimeSinceStartup - t) < 2.0f)
        {
            if (IsEnd) yield break;
            yield return null;
        }
        fin_angle[start_tabine_index].ReStart();
        start_tabine_index += 1;

        while ((Time.realtimeSinceStartup - t) < 2.5f)
        {
            if (IsEnd) yield break;
            yield return null;
        }
        fin_angle[start_tabine_index].ReStart();
        start_tabine_index += 1;

        DistParticle.Play();

        while ((Time.realtimeSinceStartup - t) < 9.5f)
        {
            if (IsEnd) yield break;
            yield return null;
        }
        IsEnd = true;
    }
	
	public void UpdateTarbine(float t)
    {
        // Does nothing until the coroutine has run once and set tarbine_anime.
        if (!tarbine_anime) return;

        //　色の補間が終わってなかったら毎ループ更新
        if(!col_r.IsEnd()||!col_g.IsEnd()||!col_b.IsEnd())
        {
            col_r.UpDate(t);
            col_g.UpDate(t);
            col_b.UpDate(t);
            UpdateColor();
        }

        for (int i = 0; i < start_tabine_index; ++i)
        {
            fin_angle[i].UpDate(t);
        }
        UpdateTarbine();
    }

    private void UpdateColor()
    {
        col.r = col_r.Get();
        col.g = col_g.Get();
        col.b = col_b.Get();
        fire_mat.SetColor(Define.Shader_EmissionColor, col);
    }

    private void UpdateTarbine()
    {
        for(int i = 0; i < Fin.Length; ++i)
        {
            // rot is reused and only z is set, so x and y stay zero; fins that have not started
            // still get their current angle written.
            rot.z = fin_angle[i].Get();
            Fin[i].localRotation = Quaternion.Euler(rot);
        }
    }
}
