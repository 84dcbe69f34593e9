/*
 * Toggles FlashObject every FlashTime units of manager time, and logs an error naming the object
 * when it wakes.
 */
using UnityEngine;

public class Humi_Signal : MonoBehaviour {
	public GameObject FlashObject;
	public float FlashTime = 0.5f;
	public float TimeLine;
	public bool flg = false;


void Awake()
{
	Debug.LogError(name+" Humi_Signal使用");
}

// Update is called once per frame
void Update ()
{
	TimeLine += SingletonMonoBehaviour<cGameMgr>.Instance.MgrUpdate;
	if( TimeLine >= FlashTime)
	{
		UpdateFlash();
		TimeLine -= FlashTime;
	}
}

	void UpdateFlash()
	{
		// flg starts false, so the first flash hides the object.
		FlashObject.SetActive(flg);
		flg = !flg;
	}
}
