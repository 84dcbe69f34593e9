/*
 * Saves a PNG screenshot from whichever registered camera is frontmost when a capture is
 * requested. Each ScreenCaptureChk registers its camera in Awake and, after that camera renders,
 * calls Take while IsCap is set. Take returns early if any active registered camera has a greater
 * depth. Otherwise it reads the screen, writes the file and clears IsCap.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using UnityEngine.UI;

/// <summary>
/// シーン映像をスクリーンショットするやつ
/// </summary>
public class ScreeenCapture : MonoBehaviour
{
    public string FileName;
    public string Date;

    public bool IsCap;

    public List<ScreenCaptureChk> CapList = new List<ScreenCaptureChk>();

    /// <summary>
    /// カメラ追加
    /// </summary>
    /// <param name="p"></param>
    public void AddCapChk(ScreenCaptureChk p)
    {
        int a = 0;
        // Destroyed entries compare equal to null and are dropped; a-- stops the next entry from
        // being skipped.
        for( a = 0; a < CapList.Count; a++)
        {
            if(CapList[a] == null)
            {
                CapList.RemoveAt(a);
                a--;
            }
        }
        CapList.Add(p);
        // Keeps the list in ascending depth order.
        CapList.Sort(CamDepthSort);
    }

    //ソート
    private int CamDepthSort(ScreenCaptureChk cam1, ScreenCaptureChk cam2)
    {
        if( cam1.ChkCam.depth > cam2.ChkCam.depth)
        {
            return 1;
        }
        else if( cam1.ChkCam.depth < cam2.ChkCam.depth)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }





	private Texture2D _tex;
    private byte[] _bytes;

    /// <summary>ファイル書き出し処理本体</summary>
    public void Take( ScreenCaptureChk cap )
    {
        //一番手前のカメラからキャプチャ
        int a = 0;
        for(a = 0; a < CapList.Count; a++)
        {
            if(CapList[a] == null || CapList[a].ChkCam.isActiveAndEnabled == false)
            {
                continue;
            }
            // With active cameras at depths 0 and 1, the depth 0 camera returns here and the depth
            // 1 camera captures.
            if( CapList[a].ChkCam.depth > cap.ChkCam.depth)
            {
                //自分の深度より、手前にアクティブなカメラが存在した。
                //今回はキャプチャしない
                return;
            }
        }

        try
        {
            Date = System.DateTime.Now.ToString();
            Date = Date.Replace("/" , "-");
            // Slashes and colons are replaced so the timestamp can be used as a file name.
            Date = Date.Replace(":", "-");

            FileName = SingletonMonoBehaviour<cGameMgr>.Instance.GetAppPath() + "/ScreenShot/" + Date + ".png";
            _tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            // Reads the current render target, so it must run during rendering, as it does from
            // OnPostRender.
            _tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            _tex.Apply();
            _bytes = _tex.EncodeToPNG();
            UnityEngine.Object.Destroy(_tex);

            _tex = null;
            File.WriteAllBytes(FileName, _bytes);
            _bytes = null;

            Debug.Log("ScreenCapDepth:" + cap.ChkCam.depth.ToString() + " " + FileName);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        // Cleared even after a failure, so one request writes at most one file; the early return
        // above leaves it set.
        IsCap = false;
    }
}

//スクリーンショット用
public class ScreenCaptureChk : MonoBehaviour
{
    public Camera ChkCam;

    public ScreeenCapture mScreeenCapture;

    private void Awake()
    {
        if(mScreeenCapture == null)
        {
            //キャプチャクラスを取得
            mScreeenCapture = SingletonMonoBehaviour<cGameMgr>.Instance.mScreeenCapture;
        }
        if(mScreeenCapture != null)
        {
            //カメラリストに追加
            mScreeenCapture.AddCapChk(this);
        }

    }

    void OnPostRender()
    {
        // Unity calls this after the camera on this object renders; nothing happens unless a
        // capture has been requested.
        if( mScreeenCapture.IsCap == true)
        {
            if(ChkCam != null && ChkCam.enabled == true)
            {
                mScreeenCapture.Take(this);
            }
        }
    }
}
