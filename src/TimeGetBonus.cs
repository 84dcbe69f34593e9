/*
 * Shows a bonus banner with a row of stars. Show slides the banner in along X and sets a display
 * time of 2. UpdateGetBonus, which the owner must call with a time step, counts that time down and
 * starts the slide out; when a slide ends, it either starts the stars or, after the slide out,
 * hides the object. AddY stacks vertical moves on top of the last Y target.
 */
using UnityEngine;
using System.Collections;

public class TimeGetBonus : MonoBehaviour
{
    public enum eTimeGet
    {
        Roll,
        Stanp,
        Touch
    }

    public TimeStar[] Stars;
    public UILabel mLabel;
    public Transform Pos;

    cInter PosX = new cInter();
    cInter PosY = new cInter();

    Vector3 v;

    public void Create()
    {
        for (int i = 0; i < Stars.Length; ++i)
        {
            Stars[i].Create();
        }
        // Stays hidden until Show is called.
        gameObject.SetActive(false);
    }

    float ShowTime;

    public void Show(string str)
    {
        gameObject.SetActive(true);
        ShowTime = 2.0f;
        PosY.Set();
        PosX.Set(cInter.eInter.eSub, 540.0f, 0.0f, 0.5f);
        UpdatePos();
        mLabel.text = str;
        for (int i = 0; i < Stars.Length; ++i)
        {
            Stars[i].Init();
        }
    }

    public void AddY(float add_y, float t)
    {
        // The offset is added to PosY's last value, so repeated calls accumulate.
        add_y += PosY.GetLast();
        PosY.Set(cInter.eInter.eSub, add_y, t);
        UpdatePos();
    }

    void Hide()
    {
        PosX.Set(cInter.eInter.eAdd, 540.0f, 0.5f );
    }

    void UpdatePos()
    {
        v.x = PosX.Get();
        v.y = PosY.Get();
        Pos.localPosition = v;
    }

    public void UpdateGetBonus(float t)
    {
        for (int i = 0; i < Stars.Length; ++i)
        {
            Stars[i].StarUpdate(t);
        }
        if( ShowTime > 0.0f )
        {
            ShowTime -= t;
            if (ShowTime <= 0.0f)
            {
                Hide();
            }
        }
        if (PosY.IsStop() == false)
        {
            PosY.UpDate(t);
            UpdatePos();
        }
        if (PosX.IsStop() == false)
        {
            PosX.UpDate(t);
            UpdatePos();
            // A slide that stops with time left is the slide in; one that stops with no time left
            // is the slide out.
            if (PosX.IsStop() == true)
            {
                if (ShowTime <= 0.0f)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    ShowStar();
                }
            }
        }
    }

    void ShowStar()
    {
        StartCoroutine(_ShowStar());
    }

    IEnumerator _ShowStar()
    {
        for (int i = 0; i < Stars.Length; ++i)
        {
            Stars[i].StarStart();
            // Spacing uses real time, so stars start 0.3 s apart regardless of t: for example,
            // three stars start at 0, 0.3 and 0.6 s.
            float end = Time.realtimeSinceStartup + 0.3f;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }
    }
}
