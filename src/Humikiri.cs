/*
 * Mirrors shared crossing state from the scene manager each frame. The flash flag toggles two
 * light sets, two bars take their rotations from BarRot1 and BarRot2, and the audio volume comes
 * from the manager. Any exception during a frame is logged rather than thrown.
 */
using System;
using UnityEngine;

public class Humikiri : MonoBehaviour
{

    public GameObject[] Light0;
	public GameObject[] Light1;

	public GameObject BarRot1Object;
	public GameObject BarRot2Object;

 	public AudioSource mAudio;

	private bool flash_flg;

    void Start ()
	{
		UpdateFlash();
	}
	
	// Update is called once per frame
	void Update ()
    {
        try {
            if (flash_flg != SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.FlashFlg)
            {
                UpdateFlash();
            }
            if( BarRot1Object != null)
            	BarRot1Object.transform.localRotation = Quaternion.Euler(0,0,SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.BarRot1.Get());
            if( BarRot2Object != null)
            	BarRot2Object.transform.localRotation = Quaternion.Euler(SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.BarRot2.Get(),0,0);
            if(mAudio != null)
            	mAudio.volume = SingletonMonoBehaviour<cGameMgr>.Instance.HumikiriVol();
        }catch(Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }


	private void UpdateFlash()
	{
		// Lights are set from the stored flag before it is refreshed, so each change of the
		// manager's flag swaps which set is lit; Light0 and Light1 are always opposite.
		if(Light0!= null)
        for(int i =0;i < Light0.Length;i++)
		 Light0[i].SetActive(!flash_flg);
		if(Light1!= null)
        for(int i =0;i < Light1.Length;i++)
		 Light1[i].SetActive(flash_flg);
		
		flash_flg = SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.FlashFlg;
	}
}
