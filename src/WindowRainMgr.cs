/*
 * Pools ListMax RainDrop clones of the Prefab/WindowRain1 template and destroys the template after
 * cloning. While IsEmit is set, Update accrues DeltaTime times CreateTimePer and spends
 * CreateInterval per drop. Each drop is an inactive pooled one, shown at a random point in a
 * SpownRect box centred on the manager with random life, Y speed and scale. Hit hides a drop so it
 * can be reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowRainMgr : ClassBase {

	public List<RainDrop> mRainDropList = new List<RainDrop>();
	public int ListMax = 50;
	public int CreateParam = 1;
	public Vector3 SpownRect;
	public float DropInterValTime = 0.2f;
	public float CreateTimePer = 3;
	public float CreateInterval = 1;
	public float SpeedMinX = -0.05f;
	public float SpeedMaxX = 0.05f;
	public float SpeedMinY = 0.01f;
	public float SpeedMaxY = 0.05f;
	public float ScaleMin = 0.04f;
	public float ScaleMax = 0.08f;
	public float ActiveTimeMin = 1.0f;
	public float ActiveTimeMax = 2;

	Vector3 line_size;
	public bool IsEmit = false;
	public float CreateWaitTime = 0;
	public Vector3 CreatePos;
	public void Init(cGameMgr p)
	{
		
		GameObject g = SingletonMonoBehaviour<cGameMgr> .Instance.CreateObject( "Prefab/WindowRain1");
		RainDrop list_drop = g.GetComponent<RainDrop>();
		list_drop.ParentMgr = this;
		list_drop.transform.parent = transform;
		list_drop.transform.localPosition = Vector3.zero;
		list_drop.transform.localRotation = Quaternion.Euler (Vector3.zero);

		for (int i = 0; i < ListMax; i++) {

			RainDrop drop = cGameMgr.Instance.MgrInstantiate<RainDrop> (list_drop);
			drop.transform.parent = transform;
			drop.transform.localPosition = Vector3.zero;
			drop.transform.localRotation = Quaternion.Euler (Vector3.zero);
			mRainDropList.Add (drop);
		}
		Destroy (g.gameObject);
		CreateWaitTime = 0;
	}
	// Update is called once per frame
	void Update () {
		if (IsEmit == false) {
			return;
		}
		// With DeltaTime 0.05, CreateTimePer 3 and CreateInterval 1, the wait grows 0.15 per
		// frame, so a drop appears about every seventh frame.
		CreateWaitTime += cGameMgr.Instance.DeltaTime * CreateTimePer;
		// A zero or negative CreateInterval disables spawning rather than looping forever. A full
		// pool ends the burst with that interval's time already spent.
		while(CreateInterval > 0 && CreateWaitTime >= CreateInterval) {
			CreateWaitTime -= CreateInterval;

			if (CreateDrop () == false || CreateWaitTime <= 0) {
				break;
			}
		}
	}
	bool CreateDrop()
	{
		// Half extents on each side centre the box on the manager's origin.
		CreatePos.x = Random.Range (-SpownRect.x/2, SpownRect.x/2);
		CreatePos.y = Random.Range (-SpownRect.y/2, SpownRect.y/2);
		CreatePos.z = Random.Range (-SpownRect.z/2, SpownRect.z/2);

		RainDrop rain =	SearchDrop ();
		if (rain != null) {
			rain.transform.localPosition = CreatePos;
			rain.Show (Random.Range (ActiveTimeMin, ActiveTimeMax),
				Random.Range (SpeedMinY, SpeedMaxY), 
				Random.Range (ScaleMin, ScaleMax));
			return true;
		}
		return false;
	}

	RainDrop SearchDrop()
	{
		for (int i = 0; i < mRainDropList.Count; i++) {
			// An inactive drop counts as free.
			if (mRainDropList [i].gameObject.activeSelf == false) {
				return mRainDropList [i];
			}
		}
		return null;
	}
	public void Hit(GameObject hit_object)
	{
		hit_object.SetActive (false);

	}
}
