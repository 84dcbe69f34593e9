/*
 * Places the scene camera from numbered camera slots, each of which ties the eye to one train car
 * and the look point to another, using interpolated distance and offsets. Script commands write
 * into a slot or into the shared values (Per, TargetPer and the fixed camera's blend and
 * positions), and the shared values apply to whichever slot is active. CamUpdate advances the
 * interpolators each step, and UpdateCam then reads them to place the camera. Slots up to a
 * requested number are created when first asked for.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スクリプトカメラ。番号つきのカメラ (SET_CAM の cam) を持ち、選んだ 1 つでシーンのカメラを動かす。
/// カメラは目と注視点をそれぞれ列車の車両に付ける:
///   目     = 車両の位置 (注視点の列車へ Per だけ寄せる) + 車両の向き * (Offset + 後ろへ Len)
///   注視点 = 注視車両の位置 (目の列車へ TargetPer だけ寄せる) + 向き * (TargetOffset + 前へ TargetLen)
/// 目と注視点が別の列車なら 2 列車カメラ。固定カメラ (KOTEI) はアンカー (RailBuffPos) 基準の
/// 位置で、KoteiBlend の割合で列車のカメラと混ぜる (1 で固定カメラだけ)。
/// </summary>
public class ScriptCam : MonoBehaviour
{
	public enum _eCamType
	{
		eCam_Train,		// 1 列車
		eCam_2Train,	// 目と注視点が別の列車
		eCam_Kotei,		// 固定カメラ
	}

	/// <summary>
	/// One slot. By default the eye and the look point are on the same train, with the eye 20
	/// behind and 5 up and the look point 2 up.
	/// </summary>
	private class _CamData
	{
		public int			Train			= 0;
		public int			Body			= 0;
		public int			TargetTrain		= 0;
		public int			TargetBody		= 0;
		public cInter		Len				= new cInter();
		/// <summary>
		/// A plain float, unlike Len, so a new value takes effect at once and is not eased.
		/// </summary>
		public float		TargetLen		= 0f;
		public cInter3D		Offset			= new cInter3D();
		public cInter3D		TargetOffset	= new cInter3D();

		public _CamData(int train)
		{
			Train			= train;
			TargetTrain		= train;
			Len.Set(20f);
			Offset.Set(new Vector3(0f, 5f, 0f));
			TargetOffset.Set(new Vector3(0f, 2f, 0f));
		}
	}

	public _eCamType		CamType			= _eCamType.eCam_Train;
	public OPCamLight		mOPCamLight		= null;		// オープニングの光 (カメラに付いてくる)

	private List<_CamData>	mCam			= new List<_CamData>();
	private int				CamNo			= 0;
	/// <summary>
	/// 0 keeps the eye's base on its own car, and 1 moves it all the way to the look point's car.
	/// </summary>
	private cInter			Per				= new cInter();
	private cInter			TargetPer		= new cInter();
	/// <summary>
	/// 0 gives the train camera only, and 1 gives the fixed camera only.
	/// </summary>
	private cInter			KoteiBlend		= new cInter();
	private cInter3D		KoteiPos		= new cInter3D();
	private cInter3D		KoteiTargetPos	= new cInter3D();
	private Transform		KoteiParent		= null;
	private Transform		KoteiTargetParent	= null;
	private TrainOrg		DriftOrg		= null;

	/// <summary>
	/// 番号のカメラ (無ければその番号の列車を見るカメラを作る)
	/// </summary>
	private _CamData GetCam(int no)
	{
		// For example, asking for slot 3 when one slot exists adds slots 1, 2 and 3, and each new
		// slot looks at the train with its own number.
		while (mCam.Count <= no)
		{
			mCam.Add(new _CamData(mCam.Count));
		}
		return mCam[no];
	}

	private void ChkType()
	{
		// The fixed type is kept as it is. Only SetCam leaves it, so a track change during a fixed
		// shot does not switch the type.
		if (CamType != _eCamType.eCam_Kotei)
		{
			_CamData c	= GetCam(CamNo);
			CamType		= (c.Train != c.TargetTrain) ? _eCamType.eCam_2Train : _eCamType.eCam_Train;
		}
	}

	/// <summary>
	/// カメラ cam で列車 train を見る (目も注視点もその列車の先頭車両)
	/// </summary>
	public void SetCam(int cam, int train)
	{
		_CamData c = GetCam(cam);

		CamNo			= cam;
		CamType			= _eCamType.eCam_Train;
		c.Train			= train;
		c.TargetTrain	= train;
		c.Body			= 0;
		c.TargetBody	= 0;
		// Drops any fixed camera blend at once.
		KoteiBlend.Set(0f);
	}

	/// <summary>
	/// SET_CAM_EX: 距離と位置、寄せる割合まで決める
	/// </summary>
	public void SetCam(int cam, int train, float len, float target_len, Vector3 pos, Vector3 target, float per, float target_per)
	{
		// The simple overload runs first, because it resets the bodies and the blend; the values
		// below then jump without easing. Per and TargetPer are shared by all slots.
		SetCam(cam, train);

		_CamData c = GetCam(cam);

		c.Len.Set(len);
		c.TargetLen	= target_len;
		c.Offset.Set(pos);
		c.TargetOffset.Set(target);
		Per.Set(per);
		TargetPer.Set(target_per);
	}

	public void ChangeCam(int cam, int train)
	{
		GetCam(cam).Train = train;
		ChkType();
	}

	public void ChangeCamBody(int cam, int body)
	{
		GetCam(cam).Body = body;
	}

	public void SetTargetTrack(int cam, int train, int body)
	{
		GetCam(cam).TargetTrain	= train;
		GetCam(cam).TargetBody	= body;
		ChkType();
	}

	public void ChangeLength(int no, cInter.eInter type, int len, float t)
	{
		GetCam(no).Len.Set(type, len, t);
	}

	public void SetOffset(int no, cInter.eInter type, Vector3 offset, float t)
	{
		GetCam(no).Offset.Set(type, offset, t);
	}

	public void SetTargetOffset(int no, cInter.eInter type, Vector3 offset, float t)
	{
		GetCam(no).TargetOffset.Set(type, offset, t);
	}

	public void SetCamPer(cInter.eInter type, float per, float t)
	{
		Per.Set(type, per, t);
	}

	public void SetCamTargetPer(cInter.eInter type, float per, float t)
	{
		TargetPer.Set(type, per, t);
	}

	/// <summary>
	/// 固定カメラだけにする
	/// </summary>
	public void SetKoteiCam()
	{
		CamType = _eCamType.eCam_Kotei;
		KoteiBlend.Set(1f);
	}

	public void SetKoteiBlend(float blend, float t, cInter.eInter type)
	{
		KoteiBlend.Set(type, blend, t);
	}

	public void SetKoteiCamPos(cInter.eInter type, Vector3 pos, float t, Transform parent)
	{
		KoteiParent = parent;
		KoteiPos.Set(type, pos, t);
	}

	public void SetKoteiCamTargetPos(cInter.eInter type, Vector3 pos, float t, Transform parent)
	{
		KoteiTargetParent = parent;
		KoteiTargetPos.Set(type, pos, t);
	}

	/// <summary>
	/// 見ている列車の先頭がドリフトで線路を移る間は、カメラの基準を移り先との間 (CamTargetPos) にする
	/// </summary>
	public void DriftStart(TrainOrg org)
	{
		DriftOrg = org;
	}

	public void DriftEnd(TrainOrg org)
	{
		// Only the train that is recorded is cleared, so the end of another train's drift leaves
		// the camera's drift base in place.
		if (DriftOrg == org)
		{
			DriftOrg = null;
		}
	}

	/// <summary>
	/// 全部初期状態へ
	/// </summary>
	public void EndScriptCam()
	{
		// After this, the next GetCam rebuilds slots with their default values.
		mCam.Clear();
		CamNo		= 0;
		CamType		= _eCamType.eCam_Train;
		DriftOrg	= null;
		KoteiParent	= null;
		KoteiTargetParent	= null;
		Per.Set(0f);
		TargetPer.Set(0f);
		KoteiBlend.Set(0f);
		KoteiPos.Set(Vector3.zero);
		KoteiTargetPos.Set(Vector3.zero);
	}

	public void CamUpdate(float t)
	{
		// Only the active slot's interpolators advance. The other slots stay where they were,
		// partway through any transition, until they are made active again.
		_CamData c = GetCam(CamNo);

		c.Len.UpDate(t);
		c.Offset.UpDate(t);
		c.TargetOffset.UpDate(t);
		Per.UpDate(t);
		TargetPer.UpDate(t);
		KoteiBlend.UpDate(t);
		KoteiPos.UpDate(t);
		KoteiTargetPos.UpDate(t);
	}

	/// <summary>
	/// シーンのカメラを置く。列車がまだ無ければ列車のカメラは動かさない。
	/// </summary>
	public void UpdateCam(Camera cam)
	{
		_CamData c			= GetCam(CamNo);
		// By default the camera keeps its current pose, which is what happens when a car is
		// missing.
		Vector3 eye			= cam.transform.position;
		Vector3 target		= eye + cam.transform.forward;
		TrainBody body		= GetBody(c.Train, c.Body);
		TrainBody t_body	= GetBody(c.TargetTrain, c.TargetBody);

		if (body != null && t_body != null)
		{
			Vector3 p	= GetPos(body);
			Vector3 tp	= GetPos(t_body);

			// Example: p=(0,0,0), tp=(10,0,0), Per=0.5 gives the base (5,0,0); with no rotation,
			// Offset (0,5,0) and Len 20, the eye is at (5,5,-20).
			eye		= Vector3.Lerp(p, tp, Per.Get()) +
						body.BodyPos.transform.rotation * (c.Offset.Get() + Vector3.back * c.Len.Get());
			// The lerp runs from tp toward p, the reverse of the eye, so TargetPer 0 keeps the
			// look point on its own car.
			target	= Vector3.Lerp(tp, p, TargetPer.Get()) +
						t_body.BodyPos.transform.rotation * (c.TargetOffset.Get() + Vector3.forward * c.TargetLen);
		}

		float blend = KoteiBlend.Get();
		// A blend of 0 skips the fixed camera positions entirely.
		if (blend > 0f)
		{
			eye		= Vector3.Lerp(eye, GetKoteiPos(KoteiParent, KoteiPos.Get()), blend);
			target	= Vector3.Lerp(target, GetKoteiPos(KoteiTargetParent, KoteiTargetPos.Get()), blend);
		}

		cam.transform.position = eye;
		// LookAt is skipped when the two points are equal, because there would be no direction to
		// face.
		if (target != eye)
		{
			cam.transform.LookAt(target);
		}

		if (mOPCamLight != null)
		{
			mOPCamLight.CamUpdate(cam.transform);
		}
	}

	private TrainBody GetBody(int train, int body)
	{
		TrainOrg[] org = SingletonMonoBehaviour<cGameMgr>.Instance.mTrainOrg;

		if (org == null || train < 0 || train >= org.Length || org[train] == null ||
			org[train].BodyList == null || org[train].BodyList.Length == 0)
		{
			return null;
		}

		// An out-of-range car index is clamped: 99 on a five-car train picks the last car, and -1
		// picks the first.
		return org[train].BodyList[Mathf.Clamp(body, 0, org[train].BodyList.Length - 1)];
	}

	private Vector3 GetPos(TrainBody body)
	{
		// While this train is drifting across to another rail, its cars are followed through
		// CamTargetPos rather than the body position.
		if (DriftOrg != null && body.mParentOrg == DriftOrg)
		{
			return body.CamTargetPos;
		}
		return body.BodyPos.transform.position;
	}

	private Vector3 GetKoteiPos(Transform parent, Vector3 pos)
	{
		if (parent == null)
		{
			return pos;
		}
		// The offset is turned by the parent's rotation, so it is local to the parent; with no
		// parent, pos is used as a world position.
		return parent.position + parent.rotation * pos;
	}
}
