/*
 * Drives one raindrop sprite group. Show scales and activates it and scatters its child sprites.
 * Each update then counts down its lifetime, fades color alpha and distortion strength by the
 * fraction of life left, and moves it. Speeds are redrawn from the parent manager's ranges each
 * time the shared interval elapses, and a trigger contact reports the drop back to the manager.
 */
using UnityEngine;

// 雨粒制御
public class RainDrop : MonoBehaviour
{
    public WindowRainMgr ParentMgr;

    public SpriteRenderer[] Child;

    private float BaseActiveTime = 3.0f;
    private float BaseDistParam = 160.0f;

    public float ActiveTime;
    private float ActivePer = 1.0f;

    public float InterValTime;

    private float SpeedX;
    private float SpeedY;

    private Color Col = new Color(0.25f, 0.25f, 0.25f, 1.0f);

    public void Show(float active_time, float speed_y , float sc)
    {
        transform.localScale = new Vector3(sc, sc, sc);

        SpeedY = speed_y;

        BaseActiveTime = active_time;
        ActiveTime = active_time;
        ActivePer = 1.0f;

        gameObject.SetActive(true);

        // 雨粒を描いているスプライトを、重ねて表示に見せるための初期化
        for (int i = 0; i < Child.Length; i++)
        {
            Child[i].material.SetColor("_Color", Col);
            Child[i].material.SetFloat("_BumpAmt", BaseDistParam);

            // Each child gets a random offset within ±3 and its own depth step of -0.1, so the
            // layered sprites draw in a fixed order.
            Child[i].transform.localPosition = new Vector3(Random.Range(-3.0f, 3.0f), Random.Range(-3.0f, 3.0f), i * -0.1f);
            Child[i].transform.localScale = new Vector3(Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f), 1.0f);
        }
    }

    private void UpdateRainDrop(float update_time)
    {
        if (ActiveTime > 0.0f)
        {
            ActiveTime -= cGameMgr.Instance.DeltaTime;

            if (ActiveTime <= 0.0f)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        // Fraction of life left; e.g. 1.5 of 3.0 seconds gives 0.5, which halves both alpha and
        // bump strength.
        ActivePer = ActiveTime / BaseActiveTime;

        InterValTime += cGameMgr.Instance.DeltaTime;

        if (InterValTime >= ParentMgr.DropInterValTime)
        {
            // 指定間隔で動く速さ抽選
            InterValUpdate();
        }

        UpdateTrans();
    }

    // 指定間隔で動く速さ抽選
    private void InterValUpdate()
    {
        InterValTime -= ParentMgr.DropInterValTime;

        SpeedY = Random.Range(ParentMgr.SpeedMinY, ParentMgr.SpeedMaxY);
        // Horizontal speed is a random factor times the vertical speed, so faster-falling drops
        // also drift further sideways.
        SpeedX = Random.Range(ParentMgr.SpeedMinX, ParentMgr.SpeedMaxX) * SpeedY;
    }

    // 毎フレーム動く速さで移動
    private void UpdateTrans()
    {
        Col.a = ActivePer;

        for (int i = 0; i < Child.Length; i++)
        {
            Child[i].material.SetColor("_Color", Col);
            Child[i].material.SetFloat("_BumpAmt", BaseDistParam * ActivePer);

            // Children also slide down on their own, on top of the parent's movement below.
            Child[i].transform.localPosition -= transform.up * SpeedY * Time.deltaTime;
        }

        transform.localPosition += transform.right * SpeedX * Time.deltaTime;
        transform.localPosition -= transform.up * SpeedY * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        ParentMgr.Hit(gameObject);
    }
}
