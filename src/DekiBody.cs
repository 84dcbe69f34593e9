/*
 * Animates a special train body and runs its two-stage GN-drive and Transam gauge system.
 * UpdateProc advances the reverse spin, tail-light fades, turbine volume and gauge timers.
 * LateUpdateProc advances the fin, lid and drive tweens, material glows, cockpit meters and the
 * pooled afterimage meshes. DekiGNProc plays the opening sequence on a real-time schedule and ends
 * with Deki_GN_Start. TrainOrgCreateComp sets BasePos, the cached track transforms and the initial
 * lights, and ChangeColor fills the material caches that the glow updates read, so both must run
 * before the updates. Gauge timers and UI calls run only when mBody is null or its parent's
 * TrainNo is 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DekiBody : TrainBodyData
{
	/// <summary>
	/// Called by the _r_rev inspector button, whose attribute names this method by string.
	/// </summary>
	private void R_Rev()
	{
		this.RevDeki(1, 0.5f);
	}

	private void L_Rev()
	{
		this.RevDeki(-1, 0.5f);
	}

	/// <summary>
	/// Ignored while a reversal is still turning. ReVTime is half of t, so the tail lights fade
	/// toward the new facing over the first half of the spin, and ChkTail switches the trails when
	/// ReVTime runs out. Rev still holds the old facing here and only changes when RevAngle stops.
	/// Example with lr 1: from Rev 0 the angle goes 0 to 180 and ends as Rev 1; from Rev 1 it goes
	/// 180 to 360 and is folded back to Rev 0.
	/// </summary>
	public void RevDeki(int lr, float t)
	{
		if (!this.RevAngle.IsStop())
		{
			return;
		}
		this.RevLR = lr;
		this.ReVTime = t * 0.5f;
		this.UpdateTailLight(this.ReVTime);
		if (this.Rev == 0)
		{
			this.RevAngle.Set(cInter.eInter.eSub, 0f, 180f * (float)this.RevLR, t);
		}
		else
		{
			this.RevAngle.Set(cInter.eInter.eSub, 180f * (float)this.RevLR, 360f * (float)this.RevLR, t);
		}
	}

	/// <summary>
	/// Turns RevT about Y by the current reverse angle and passes the same angle to the first
	/// track's model, so the track turns with the body.
	/// </summary>
	private void UpdateRevRot()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(this.RevT, this.RevAngle);
		if (this.mBody.pTrack(0) != null && this.mBody.pTrack(0).mTrackMdlData != null)
		{
			this.mBody.pTrack(0).mTrackMdlData.SetTrackRot(this.RevAngle);
		}
	}

	/// <summary>
	/// Runs at the reversal midpoint while Rev is still the old value, so it turns on the trail for
	/// the new facing. From Rev 0, TailLight[1] starts emitting and TailLight[0] stops.
	/// </summary>
	private void ChkTail()
	{
		this.TailLight[0].emitting = (this.Rev == 1);
		this.TailLight[1].emitting = (this.Rev == 0);
	}

	/// <summary>
	/// The angle drives Panta0 directly, and UpdatePanta sets the other links from Panta0.
	/// </summary>
	private void SetPantaAngle(float angle_x)
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(this.Panta0, angle_x, 0f, 0f);
		this.UpdatePanta();
	}

	/// <summary>
	/// Panta1 counter-rotates 1.5 times Panta0, and Panta2 takes the negative of both, so the three
	/// X angles add up to 0 mod 360. Example: Panta0 10 gives Panta1 -15 (read back as 345) and
	/// Panta2 -(345+10) = -355, which equals 5. The two sub-links then face each other, which keeps
	/// the arm joined.
	/// </summary>
	private void UpdatePanta()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(this.Panta1, -this.Panta0.localRotation.eulerAngles.x * 1.5f, 0f, 0f);
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(this.Panta2, -(this.Panta1.localRotation.eulerAngles.x + this.Panta0.localRotation.eulerAngles.x), 0f, 0f);
		this.PantaSub0.LookAt(this.PantaSub1);
		this.PantaSub1.LookAt(this.PantaSub0);
	}

	/// <summary>
	/// Inspector-button helper. Clearing before AddRange means repeated calls do not duplicate
	/// entries, and passing true also collects inactive children. Each mesh goes to the EffectCam
	/// layer and starts hidden. UseTransam shows them, and AddTransamMesh copies them as
	/// afterimages.
	/// </summary>
	public void GetGN()
	{
		int layer = LayerMask.NameToLayer("EffectCam");
		this.GNMeshList.Clear();
		this.GNMeshList.AddRange(base.transform.GetComponentsInChildren<GNMesh>(true));
		if (this.GNMeshList != null)
		{
			for (int i = 0; i < this.GNMeshList.Count; i++)
			{
				if (this.GNMeshList[i].Fil == null)
				{
					this.GNMeshList[i].Fil = this.GNMeshList[i].gameObject.GetComponent<MeshFilter>();
				}
				this.GNMeshList[i].gameObject.layer = layer;
				this.GNMeshList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Preview helper: resets the fins to closed, then starts opening them so the whole motion can
	/// be watched again.
	/// </summary>
	private void _OpenFin()
	{
		this.FinAngle.Set(0f);
		this.UpdateFinAngle();
		this.Deki_FrontOpen(0.5f);
		this.UpdateFinAngle();
	}

	/// <summary>
	/// Preview helper: closes the lid and applies it before Deki_BackOpen reopens it.
	/// </summary>
	private void _OpenHuta()
	{
		this.HutaRotX.Set(0f);
		this.UpdateRot();
		this.Deki_BackOpen(0.5f);
	}

	private void _GNMove()
	{
		this.Deki_GN_Move(1f);
	}

	/// <summary>
	/// Zeroes all four star and light tweens, so the preview always starts from dark.
	/// </summary>
	private void _StarStart()
	{
		this.StarCircleRotSpeed.Set(0f);
		this.TamiyaLightPow.Set(0f);
		this.StarLightPow.Set(0f);
		this.StarCirclePow.Set(0f);
		this.Deki_TamiyaStart(1f);
	}

	/// <summary>
	/// Resets the glow and stops the particles, so Deki_GN_Start plays its ramp and particle start
	/// again.
	/// </summary>
	private void _GNStart()
	{
		this.GNPow.Set(0f);
		this.GNParticle.Stop();
		this.Deki_GN_Start(1f);
	}

	/// <summary>
	/// Returns early unless the GN drive is running, no Transam is active and neither gauge is
	/// recharging. The effect camera alpha is first forced to 0, then ramped to 2 on the first use
	/// or to GetTransamAlpha on later ones. _IsUseTransam is set only after that choice. The GN
	/// meshes on the body and the first track are shown here because AddTransamMesh copies them.
	/// </summary>
	public override void UseTransam(float t)
	{
		if (this.IsTransam || !this.UseGNDrive || this.TransamChage || this.GNDriveChage)
		{
			return;
		}
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.CreateEffectCamera();
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.UseTransam(true);
		SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectCamAlpha(0f, 0f, cInter.eInter.eAdd);
		if (this._IsUseTransam)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectCamAlpha(SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.GetTransamAlpha(), 1f, cInter.eInter.eAdd);
		}
		else
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.ChangeEffectCamAlpha(2f, 1f, cInter.eInter.eAdd);
		}
		this._IsUseTransam = true;
		this.IsTransam = true;
		for (int i = 0; i < this.GNMeshList.Count; i++)
		{
			this.GNMeshList[i].gameObject.SetActive(true);
		}
		for (int i = 0; i < this.mBody.m_Track[0].mTrackMdlData.GNMeshList.Count; i++)
		{
			this.mBody.m_Track[0].mTrackMdlData.GNMeshList[i].gameObject.SetActive(true);
		}
		this.mBody.mParentOrg.mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub, 1.2f, 1f);
		// Trains other than number 0 get the effect but never touch the shared UI.
		if (this.mBody != null && this.mBody.mParentOrg.TrainNo != 0)
		{
			return;
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.UseTransam();
		}
	}

	public override bool IsUseGN()
	{
		return this._IsGN;
	}

	public override bool IsGNDriveNow()
	{
		return this.UseGNDrive;
	}

	/// <summary>
	/// True only when the GN gauge is full and GN has never been started.
	/// </summary>
	public override bool IsFirstGN()
	{
		return this.GNDriveTime >= this.GNDriveTimeMax && !this.IsUseGN();
	}

	/// <summary>
	/// First Transam: gauge full, GN running and Transam never used.
	/// </summary>
	public override bool IsFirstTransam()
	{
		return this.TransamTime >= this.TransamTimeMax && this.IsGNDriveNow() && !this.IsUseTransam();
	}

	/// <summary>
	/// GN can start when its gauge is full and it is not already running.
	/// </summary>
	public override bool IsGNOK()
	{
		return this.GNDriveTime >= this.GNDriveTimeMax && !this.IsGNDriveNow();
	}

	/// <summary>
	/// Transam can start when its gauge is full, GN is running and no Transam is active.
	/// </summary>
	public override bool IsTransamOK()
	{
		return this.TransamTime >= this.TransamTimeMax && !this.IsUseTransamNow() && this.IsGNDriveNow();
	}

	/// <summary>
	/// Starts the GN state at once, without the opening sequence of DekiGNProc.
	/// </summary>
	public override void UseGN()
	{
		this.Deki_GN_Start(1f);
	}

	public override void UseTransam()
	{
		this.UseTransam(1f);
	}

	/// <summary>
	/// Only the main train counts time. GN recharges three times faster than it drains: with max
	/// 180 a full drain takes 180 units of t and a refill from 0 takes 60. Transam refills at 0.4
	/// per unit, so 0 to 30 takes 75, and it drains in 30. GNPer and TransamPer are only updated
	/// after their feature has been used once.
	/// </summary>
	private void UpdateTransamTime(float t)
	{
		if (this.mBody != null && this.mBody.mParentOrg.TrainNo != 0)
		{
			return;
		}
		if (this.GNDriveChage)
		{
			if (this.GNDriveTime < this.GNDriveTimeMax)
			{
				this.GNDriveTime += 3f * t;
				if (this.GNDriveTime >= this.GNDriveTimeMax)
				{
					this.EndChage();
				}
			}
		}
		else if (this.UseGNDrive)
		{
			this.GNDriveTime -= t;
			if (this.GNDriveTime <= 0f)
			{
				this.ToChage();
			}
		}
		if (this.TransamChage)
		{
			this.TransamTime += t * 0.4f;
			if (this.TransamTime >= this.TransamTimeMax)
			{
				this.EndTransamChage();
			}
		}
		else if (this.IsTransam)
		{
			this.TransamTime -= t;
			if (this.TransamTime <= 0f)
			{
				this.TransamTime = 0f;
				this.ToTransamCharge();
			}
		}
		if (this._IsGN)
		{
			this.GNPer = this.GNDriveTime / this.GNDriveTimeMax;
		}
		if (this._IsUseTransam)
		{
			this.TransamPer = this.TransamTime / this.TransamTimeMax;
		}
	}

	/// <summary>
	/// Clamps the gauge to full. The UI is set up with true first, then with false as well when
	/// Transam is already full and not recharging.
	/// </summary>
	private void EndChage()
	{
		this.GNDriveChage = false;
		this.GNDriveTime = this.GNDriveTimeMax;
		if (this.mBody != null && this.mBody.mParentOrg.TrainNo != 0)
		{
			return;
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.Setup(true);
			if (!this.TransamChage && this.TransamTime >= this.TransamTimeMax)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.Setup(false);
			}
		}
	}

	/// <summary>
	/// Under IsScCam it returns without changing state. UseGNDrive stays true, so the next update
	/// calls it again until the camera check passes.
	/// </summary>
	private void ToChage()
	{
		if (this.IsTransam)
		{
			this.ToTransamCharge();
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsScCam())
		{
			return;
		}
		// Drops MaroonStarPow back to 1 from the 1.1 that Deki_GN_Start set.
		this.mBody.mParentOrg.mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub, 1f, 1f);
		this.UseGNDrive = false;
		this.GNDriveTime = 0f;
		this.GNDriveChage = true;
		if (this.mBody != null && this.mBody.mParentOrg.TrainNo != 0)
		{
			return;
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.GNEnd();
		}
		// Picks a script by mode. If that script exists and has not started, it runs and the
		// method ends. Otherwise script 37023 runs whenever it is found, even if it has already
		// started.
		ScriptLine scriptLine = null;
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsStoryMode())
		{
			if (SingletonMonoBehaviour<cGameMgr>.Instance.Is8200Btl())
			{
				scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37017);
			}
			else
			{
				scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37016);
			}
		}
		else
		{
			scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37015);
		}
		if (scriptLine != null && !scriptLine.IsStart)
		{
			scriptLine.StartScript();
			return;
		}
		scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37023);
		if (scriptLine != null)
		{
			scriptLine.StartScript();
		}
	}

	private void EndTransamChage()
	{
		this.TransamTime = this.TransamTimeMax;
		this.TransamChage = false;
		if (this.mBody != null && this.mBody.mParentOrg.TrainNo != 0)
		{
			return;
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.Setup(false);
		}
	}

	/// <summary>
	/// Does nothing under IsScCam or when no Transam is active. Unlike ToChage, state changes
	/// continue after a script starts.
	/// </summary>
	private void ToTransamCharge()
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsScCam() || !this.IsTransam)
		{
			return;
		}
		ScriptLine scriptLine = null;
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsStoryMode())
		{
			if (SingletonMonoBehaviour<cGameMgr>.Instance.Is8200Btl())
			{
				scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37012);
			}
			else
			{
				scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37011);
			}
		}
		else
		{
			scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37010);
		}
		if (scriptLine != null && !scriptLine.IsStart)
		{
			scriptLine.StartScript();
		}
		else
		{
			scriptLine = SingletonMonoBehaviour<cGameMgr>.Instance.mComicMgr.SearchScriptLine(37021);
			if (scriptLine != null)
			{
				scriptLine.StartScript();
			}
		}
		// Keeps the 1.1 power that GN sets if GN is still running; otherwise back to 1.
		if (this.UseGNDrive)
		{
			this.mBody.mParentOrg.mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub, 1.1f, 1f);
		}
		else
		{
			this.mBody.mParentOrg.mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub, 1f, 1f);
		}
		this.IsTransam = false;
		// A Transam that GN cut short keeps its remaining time, so recharging starts from there.
		// Example: 12 left refills to 30 in 45 units of t.
		if (this.TransamTime <= 0f)
		{
			this.TransamTime = 0f;
		}
		this.TransamChage = true;
		// UpdateProc counts this down and then turns off the scene's Transam effect.
		this.TransamEndChkTime = 1.1f;
		if (this.mBody != null && this.mBody.mParentOrg.TrainNo != 0)
		{
			return;
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.TransamEnd();
		}
	}

	public override bool IsUseTransam()
	{
		return this._IsUseTransam;
	}

	public override bool IsUseTransamNow()
	{
		return this.IsTransam;
	}

	/// <summary>
	/// The prefab is put on the EffectCam layer before any copies are made. Eight inactive meshes
	/// are made only when the list is empty.
	/// </summary>
	private void CreateTransamList()
	{
		int layer = LayerMask.NameToLayer("EffectCam");
		this.TransamPrefab.gameObject.layer = layer;
		if (this.TransamList == null || this.TransamList.Count <= 0)
		{
			for (int i = 0; i < 8; i++)
			{
				this.CreateTransamMesh();
			}
		}
	}

	private TransamMesh CreateTransamMesh()
	{
		TransamMesh transamMesh = SingletonMonoBehaviour<cGameMgr>.Instance.mDataMgr.MgrInstantiate<TransamMesh>(this.TransamPrefab);
		transamMesh.gameObject.SetActive(false);
		this.TransamList.Add(transamMesh);
		return transamMesh;
	}

	/// <summary>
	/// Returns the first live inactive pooled mesh, or grows the pool by one. Entries are only
	/// freed in Remove.
	/// </summary>
	private TransamMesh SearchTransamMesh()
	{
		for (int i = 0; i < this.TransamList.Count; i++)
		{
			if (this.TransamList[i] != null && !this.TransamList[i].gameObject.activeInHierarchy)
			{
				return this.TransamList[i];
			}
		}
		return this.CreateTransamMesh();
	}

	/// <summary>
	/// Takes one pooled afterimage per GN mesh on the body and on the first track, each with
	/// MeshLifeTime. Example: 5 body and 3 track meshes use 8 pool entries per call.
	/// </summary>
	private void AddTransamMesh()
	{
		for (int i = 0; i < this.GNMeshList.Count; i++)
		{
			TransamMesh transamMesh = this.SearchTransamMesh();
			if (transamMesh != null)
			{
				transamMesh.Init(this.MeshLifeTime, this.GNMeshList[i]);
			}
		}
		for (int i = 0; i < this.mBody.m_Track[0].mTrackMdlData.GNMeshList.Count; i++)
		{
			TransamMesh transamMesh2 = this.SearchTransamMesh();
			if (transamMesh2 != null)
			{
				transamMesh2.Init(this.MeshLifeTime, this.mBody.m_Track[0].mTrackMdlData.GNMeshList[i]);
			}
		}
	}

	/// <summary>
	/// Destroys the pooled meshes and clears the list. Setting IsRemove makes a running DekiGNProc
	/// exit at its next check.
	/// </summary>
	public override void Remove()
	{
		base.Remove();
		for (int i = 0; i < this.TransamList.Count; i++)
		{
			if (this.TransamList[i] != null)
			{
				this.TransamList[i].Remove();
				UnityEngine.Object.DestroyImmediate(this.TransamList[i].gameObject);
				this.TransamList[i] = null;
			}
		}
		this.TransamList.Clear();
		for (int i = 0; i < this.MeterList.Count; i++)
		{
			this.MeterList[i].Remove();
		}
		this.IsRemove = true;
		base.StopCoroutine(this.DekiGNProc());
	}

	/// <summary>
	/// play_time starts at -1, so nothing is restored until OnDisable has saved a position. The
	/// loop resumes there plus a random 0 to 5 offset.
	/// </summary>
	private void OnEnable()
	{
		if (this.play_time > 0f && this.TarbinAudio != null)
		{
			this.TarbinAudio.SetTime(this.play_time + UnityEngine.Random.Range(0f, 5f));
		}
	}

	private void OnDisable()
	{
		if (this.TarbinAudio != null)
		{
			this.play_time = this.TarbinAudio.Loop_Player.time;
		}
	}

	/// <summary>
	/// Uses the UI's turbine volume when a train sound object exists, otherwise the game master
	/// volume.
	/// </summary>
	private void TarbineSoundUpdate()
	{
		if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null && SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mTrainSound != null)
		{
			this.TarbinAudio.OverRideVol(SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mTrainSound.TarbineSoundVol, true);
		}
		else
		{
			this.TarbinAudio.OverRideVol(SingletonMonoBehaviour<cGameMgr>.Instance.MasterTarbinVol, true);
		}
	}

	private void UpdateFinAngle()
	{
		for (int i = 0; i < this.FinList.Count; i++)
		{
			if (this.FinList[i] != null)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotX(this.FinList[i], this.FinAngle, 0f, false);
			}
		}
	}

	public override void InitTrainBodyData(TrainOrg p)
	{
		base.InitTrainBodyData(p);
		this.Init();
	}

	/// <summary>
	/// The offsets are added, not assigned, so each call moves the parts again. All four moves
	/// depend on BodyOffset being set.
	/// </summary>
	private void Init()
	{
		if (this.BodyOffset != null)
		{
			this.BodyOffset.localPosition += new Vector3(0f, 0f, this.fBodyOffset);
			this.mBody.FJ.transform.localPosition += new Vector3(0f, 0f, this.FJOffset);
			this.mBody.BJ.transform.localPosition += new Vector3(0f, 0f, this.BJOffset);
			this.mBody.PantaTree.transform.localPosition += new Vector3(0f, 0f, this.PantaOffset);
		}
	}

	/// <summary>
	/// Requires OutLightMat to have at least six entries (UpdateTailRed uses indexes 4 and 5) and
	/// LightEmission to be at least as long.
	/// </summary>
	public override void TrainOrgCreateComp()
	{
		base.TrainOrgCreateComp();
		int mOrgNo = this.mBody.m_OrgNo;
		// Formation 0 gets fixed starting colours: slots 2 and 3 are dark red with no emission,
		// matching 0 + 0.2 from UpdateTailRed.
		if (mOrgNo == 0)
		{
			this.OutLightMat[0].SetColor(Define.Shader_EmissionColor, new Color(0.1f, 0.1f, 0.1f));
			this.OutLightMat[1].SetColor(Define.Shader_Color, Color.white);
			this.OutLightMat[1].SetColor(Define.Shader_EmissionColor, Color.white * 2f);
			this.OutLightMat[2].SetColor(Define.Shader_Color, new Color(0.2f, 0f, 0f));
			this.OutLightMat[2].SetColor(Define.Shader_EmissionColor, new Color(0f, 0f, 0f));
			this.OutLightMat[3].SetColor(Define.Shader_Color, new Color(0.2f, 0f, 0f));
			this.OutLightMat[3].SetColor(Define.Shader_EmissionColor, new Color(0f, 0f, 0f));
		}
		for (int i = 0; i < this.OutLightMat.Length; i++)
		{
			this.LightEmission[i] = this.OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}
		this.OneTrackDirT = this.mBody.m_Track[0].OneTrackRot;
		if (this.mBody.DriftTrack != null)
		{
			this.DriftTrackDirT = this.mBody.DriftTrack.OneTrackRot;
		}
		// BasePos is the drive's rest position. Deki_BackOpen and Deki_GN_Move both measure from
		// it.
		this.BasePos = this.GNDriveOffset.localPosition;
		this.GNDriveOffset.gameObject.SetActive(false);
		this.OffsetZ.Set(this.BasePos.z);
		this.HutaRotX.Set(0f);
		this.UpdateRot();
		this.FinAngle.Set(0f);
		this.UpdateFinAngle();
		// Bank angle for a one-track drift: 44 on narrow track, otherwise 58.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.IsNarrowTrack())
		{
			this.OneTrackAngle = 44f;
		}
		else
		{
			this.OneTrackAngle = 58f;
		}
		this.OneWheelAngle.Set(0f);
		// Two looping segments, 1 to 1.1 and back, each over 2, so GetWheelBank varies by up to
		// 10%.
		this.OnwWheelPer.Create(2);
		this.OnwWheelPer.Set(0, cInter.eInter.eAddSub, 1f, 1.1f, 2f);
		this.OnwWheelPer.Set(1, cInter.eInter.eAddSub, 1.1f, 1f, 2f);
		this.OnwWheelPer.SetLoop(true);
		this.SetPantaAngle(0f);
		this.GNFlashObject.SetActive(false);
		// The afterimage pool and pantograph mount are only set up outside the opening and menu
		// scenes.
		if (SingletonMonoBehaviour<cGameMgr>.Instance.mOpening == null && SingletonMonoBehaviour<cGameMgr>.Instance.mMenuSceneMgr == null)
		{
			this.CreateTransamList();
			if (this.mBody != null && this.mBody.m_Panta != null && this.mBody.m_Panta.PantaPos != null && this.mBody.m_Panta.PantaPos.Length > 0)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(this.PantaPos, this.mBody.m_Panta.PantaPos[0].transform);
			}
		}
		for (int i = 0; i < this.TailLightTree.Length; i++)
		{
			this.TailLightTree[i].gameObject.SetActive(true);
		}
		// Rev 0 resting state: the back tail is lit and TailLight[0] emits.
		this.FrontTail.HideLight(0f);
		this.BackTail.ShowLight(0f);
		this.FrontTailRed.Set(cInter.eInter.eSub, 0f, 0f);
		this.BackTailRed.Set(cInter.eInter.eSub, 1f, 0f);
		this.UpdateTailRed();
		this.TailLight[0].emitting = true;
		this.TailLight[1].emitting = false;
	}

	/// <summary>
	/// Reversal, tail fades, turbine volume and gauges advance here; part tweens are in
	/// LateUpdateProc.
	/// </summary>
	public override void UpdateProc(float t)
	{
		base.UpdateProc(t);
		this.OnwWheelPer.UpDate(t);
		if (!this.OneWheelAngle.IsStop())
		{
			this.OneWheelAngle.UpDate(t);
		}
		if (this.ReVTime > 0f)
		{
			this.ReVTime -= t;
			if (this.ReVTime <= 0f)
			{
				this.ChkTail();
			}
		}
		if (!this.RevAngle.IsStop())
		{
			this.RevAngle.UpDate(t);
			if (this.RevAngle.IsStop())
			{
				// A finished spin ending at 0 or a full turn counts as forward and is stored as 0.
				// Any other end (180 or -180) becomes Rev 1 stored as +180, so the next RevDeki
				// starts from a known value.
				if (this.RevAngle.GetLast() == 0f || this.RevAngle.GetLast() <= -360.0 || this.RevAngle.GetLast() >= 360f)
				{
					this.Rev = 0;
					this.RevAngle.Set(0f);
				}
				else
				{
					this.Rev = 1;
					this.RevAngle.Set(180f);
				}
			}
			this.UpdateRevRot();
		}
		if (!this.FrontTailRed.IsStop() || !this.BackTailRed.IsStop())
		{
			this.FrontTailRed.UpDate(t);
			this.BackTailRed.UpDate(t);
			this.UpdateTailRed();
		}
		if (this.TarbinAudio != null && this.TarbinAudio.gameObject.activeInHierarchy)
		{
			this.TarbineSoundUpdate();
		}
		// Gauges only tick after GN has started once.
		if (this._IsGN)
		{
			this.UpdateTransamTime(t);
			if (this.mBody != null && this.mBody.mParentOrg.TrainNo == 0 && SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
			{
				SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.SetBar(this.GNPer, this.TransamPer);
			}
		}
		if (this.TransamEndChkTime > 0f)
		{
			this.TransamEndChkTime -= t;
			if (this.TransamEndChkTime <= 0f)
			{
				// While IsScCam holds, the Transam effect is kept on and rechecked 0.01 later.
				if (SingletonMonoBehaviour<cGameMgr>.Instance.IsScCam())
				{
					this.TransamEndChkTime = 0.01f;
				}
				else
				{
					SingletonMonoBehaviour<cGameMgr>.Instance.mSceneMgr.UseTransam(false);
				}
			}
		}
	}

	/// <summary>
	/// One drift angle turns the track, drift track, body offset and front joint together.
	/// </summary>
	private void UpdateTrackDir()
	{
		if (this.OneTrackDirT != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(this.OneTrackDirT, this.OneTrackDir);
		}
		if (this.DriftTrackDirT != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(this.DriftTrackDirT, this.OneTrackDir);
		}
		if (this.BodyOffset != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(this.BodyOffset, this.OneTrackDir);
		}
		if (this.mBody != null && this.mBody.FJ != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotY(this.mBody.FJ.transform, this.OneTrackDir);
		}
	}

	/// <summary>
	/// Flips sign on each call, so the speed needle alternates between +2 and -2 (starting at +2).
	/// </summary>
	private float InqMeterAngle()
	{
		this.meterangle = -this.meterangle;
		return this.meterangle;
	}

	public override void LateUpdateProc(float t)
	{
		// is_update gathers whether the drive offset or the lid moved, so UpdateRot runs once for
		// both.
		this.is_update = false;
		base.LateUpdateProc(t);
		if (!this.OneTrackDir.IsStop())
		{
			this.OneTrackDir.UpDate(t);
			this.UpdateTrackDir();
		}
		if (!this.OffsetZ.IsStop())
		{
			this.OffsetZ.UpDate(t);
			this.is_update = true;
		}
		if (!this.HutaRotX.IsStop())
		{
			this.HutaRotX.UpDate(t);
			this.is_update = true;
		}
		if (!this.FinAngle.IsStop())
		{
			this.FinAngle.UpDate(t);
			this.UpdateFinAngle();
		}
		if (this.is_update)
		{
			this.UpdateRot();
		}
		if (!this.StarCircleRotSpeed.IsStop())
		{
			this.StarCircleRotSpeed.UpDate(t);
		}
		if (!this.TamiyaLightPow.IsStop())
		{
			this.TamiyaLightPow.UpDate(t);
			this.UpdateTamiyaColor();
		}
		if (!this.GNPow.IsStop())
		{
			this.GNPow.UpDate(t);
			this.UpdateGNColor();
		}
		if (!this.StarLightPow.IsStop() || !this.StarCirclePow.IsStop())
		{
			this.StarLightPow.UpDate(t);
			this.StarCirclePow.UpDate(t);
			this.UpdateStarLight();
		}
		// Only the main train's meters follow the UI. Gauges map 0..1 to 0..220, so 0.5 reads 110.
		if (this.mBody != null && this.mBody.mParentOrg.TrainNo == 0 && SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
		{
			this.MeterList[0].SetMeter(SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.km * 0.85f + this.InqMeterAngle());
			this.MeterList[1].SetMeter(SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.GN.GuagePer * 220f);
			this.MeterList[2].SetMeter(SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.Transam.GuagePer * 220f);
		}
		for (int i = 0; i < this.MeterList.Count; i++)
		{
			this.MeterList[i].UpdateMeter(t);
		}
		// Adding AddMeshTime instead of resetting keeps the average spawn rate. Example: -0.02
		// becomes 0.08. At most one batch is spawned per frame.
		if (this.IsTransam)
		{
			this.TransamMeshTime -= t;
			if (this.TransamMeshTime <= 0f)
			{
				this.AddTransamMesh();
				this.TransamMeshTime += this.AddMeshTime;
			}
		}
		for (int i = 0; i < this.TransamList.Count; i++)
		{
			if (this.TransamList[i] != null && this.TransamList[i].gameObject.activeInHierarchy)
			{
				this.TransamList[i].UpdateTransam(t);
			}
		}
	}

	/// <summary>
	/// Rotates each star circle by the current speed value on every call; the amount is not scaled
	/// by t.
	/// </summary>
	public override void LateUpdateProc_Sync(float t)
	{
		base.LateUpdateProc_Sync(t);
		if (this.StarCircleRotSpeed.Get() != 0f)
		{
			this.UpdateTamiyaRot();
		}
	}

	/// <summary>
	/// Applies both OffsetZ and HutaRotX, so callers that change either one call this.
	/// </summary>
	private void UpdateRot()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalPosZ(this.GNDriveOffset, this.OffsetZ.Get());
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRotX(this.Huta, this.HutaRotX, 0f, true);
	}

	/// <summary>
	/// Example: jump 0.5 and height 1 tilt the wheel centre and pantograph by 10.
	/// </summary>
	public override void UpdateJump()
	{
		if (this.mBody.pTrack(0) != null && this.mBody.pTrack(0).mTrackMdlData != null)
		{
			this.mBody.pTrack(0).mTrackMdlData.SetWheelCenterAngle(this.mBody.GetFrontJumpPer() * 20f * this.mBody.FrontJumpHightPer);
			this.SetPantaAngle(this.mBody.GetFrontJumpPer() * 20f * this.mBody.FrontJumpHightPer);
		}
	}

	public override void UpdateUpDown()
	{
		if (this.mBody.pTrack(0) != null && this.mBody.pTrack(0).mTrackMdlData != null)
		{
			// Example: an up-down value of 0.25 gives a wheel angle of -10.
			this.mBody.pTrack(0).mTrackMdlData.SetWheelAngle(this.mBody.GetUpDown() * -40f);
		}
	}

	/// <summary>
	/// is_blind is set before the base call, so UpdateTailLight already skips if it runs during it.
	/// Blinding fades all tails and hides their trees. Unblinding restores the resting lights for
	/// Rev, or, mid-spin, the post-reversal lights.
	/// </summary>
	public override void BlindAtk(bool flg)
	{
		this.is_blind = flg;
		base.BlindAtk(flg);
		this.SetShowFlontLight(!flg);
		if (this.is_blind)
		{
			this.FrontTail.HideLight(0.5f);
			this.BackTail.HideLight(0.5f);
			this.FrontTailRed.Set(cInter.eInter.eSub, 0f, 0.5f);
			this.BackTailRed.Set(cInter.eInter.eSub, 0f, 0.5f);
			for (int i = 0; i < this.TailLightTree.Length; i++)
			{
				this.TailLightTree[i].gameObject.SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < this.TailLightTree.Length; i++)
			{
				this.TailLightTree[i].gameObject.SetActive(true);
			}
			if (this.RevAngle.IsStop())
			{
				if (this.Rev == 0)
				{
					this.FrontTail.HideLight(0.5f);
					this.BackTail.ShowLight(0.5f);
					this.FrontTailRed.Set(cInter.eInter.eSub, 0f, 0.5f);
					this.BackTailRed.Set(cInter.eInter.eSub, 1f, 0.5f);
				}
				else
				{
					this.FrontTail.ShowLight(0.5f);
					this.BackTail.HideLight(0.5f);
					this.FrontTailRed.Set(cInter.eInter.eSub, 1f, 0.5f);
					this.BackTailRed.Set(cInter.eInter.eSub, 0f, 0.5f);
				}
			}
			else
			{
				this.UpdateTailLight(0.5f);
			}
		}
	}

	/// <summary>
	/// Skipped while blinded. It sets the opposite of the resting state for Rev because RevDeki
	/// calls it before Rev flips: Rev 0 lights the front.
	/// </summary>
	private void UpdateTailLight(float t)
	{
		if (this.is_blind)
		{
			return;
		}
		for (int i = 0; i < this.TailLightTree.Length; i++)
		{
			this.TailLightTree[i].gameObject.SetActive(true);
		}
		if (this.Rev == 0)
		{
			this.FrontTail.ShowLight(t);
			this.BackTail.HideLight(t);
			this.FrontTailRed.Set(cInter.eInter.eSub, 1f, t);
			this.BackTailRed.Set(cInter.eInter.eSub, 0f, t);
		}
		else
		{
			this.FrontTail.HideLight(t);
			this.BackTail.ShowLight(t);
			this.FrontTailRed.Set(cInter.eInter.eSub, 0f, t);
			this.BackTailRed.Set(cInter.eInter.eSub, 1f, t);
		}
	}

	/// <summary>
	/// One reused colour: the front value goes into emission for slots 2 and 3 and, plus 0.2, into
	/// their base colour; the back value does the same for 4 and 5. Example: 1 gives emission
	/// (1,0,0) and colour (1.2,0,0).
	/// </summary>
	private void UpdateTailRed()
	{
		this.tail_red.r = this.FrontTailRed.Get();
		this.OutLightMat[2].SetColor(Define.Shader_EmissionColor, this.tail_red);
		this.OutLightMat[3].SetColor(Define.Shader_EmissionColor, this.tail_red);
		this.tail_red.r += 0.2f;
		this.OutLightMat[2].SetColor(Define.Shader_Color, this.tail_red);
		this.OutLightMat[3].SetColor(Define.Shader_Color, this.tail_red);
		this.tail_red.r = this.BackTailRed.Get();
		this.OutLightMat[4].SetColor(Define.Shader_EmissionColor, this.tail_red);
		this.OutLightMat[5].SetColor(Define.Shader_EmissionColor, this.tail_red);
		this.tail_red.r += 0.2f;
		this.OutLightMat[4].SetColor(Define.Shader_Color, this.tail_red);
		this.OutLightMat[5].SetColor(Define.Shader_Color, this.tail_red);
	}

	public override void SetInLight(float p, float t)
	{
		base.SetInLight(p, t);
	}

	public override void SetLight(float p, float t)
	{
		// Any positive level turns the front light back on after a blind.
		base.SetLight(p, t);
		if (p > 0f)
		{
			this.SetShowFlontLight(true);
		}
	}

	/// <summary>
	/// Direction 0 returns the bank to 0. Otherwise the target is 30 times -dir, so dir 1 gives
	/// -30, over half the notch's Jump value.
	/// </summary>
	public override void StartOneDrift(int dir)
	{
		base.StartOneDrift(dir);
		if (dir == 0)
		{
			this.OneWheelAngle.Set(cInter.eInter.eAdd, 0f, this.mBody.mOrgInfo.pNotch_Info.Jump / 2f);
		}
		else
		{
			this.OneWheelAngle.Set(cInter.eInter.eSub, 30f * -dir, this.mBody.mOrgInfo.pNotch_Info.Jump / 2f);
		}
	}

	public override void ClashOneWheel()
	{
		this.OneWheelAngle.Set(cInter.eInter.eAdd, 0f, this.mBody.mOrgInfo.pNotch_Info.Jump / 2f);
	}

	/// <summary>
	/// The base always gets 0, while this class's drift angle returns to 0 over t. Both one-track
	/// drift flags are then cleared.
	/// </summary>
	public override void InitOneTrackDriftDir(float t = 0f)
	{
		base.InitOneTrackDriftDir(0f);
		this.OneTrackDir.Set(cInter.eInter.eSub, 0f, t);
		this.UpdateTrackDir();
		if (this.mBody != null)
		{
			this.mBody.SetBtlFlg(TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_L, TrainBody.eTrailBtlFlg.eTBF_1TRACK_DRIFT_R, false);
		}
	}

	public override void StartOneTrackDrift(int dir, float t)
	{
		base.StartOneTrackDrift(dir, t);
		// Example: dir -1 on narrow track aims for -44 over 0.8 of ChangeFrame.
		this.OneTrackDir.Set(cInter.eInter.eSub, (float)dir * this.OneTrackAngle, this.mTrainOrg.mBtlTrain.OrgInfo.pNotch_Info.ChangeFrame * 0.8f);
	}

	public override float GetWheelBank()
	{
		// Example: a bank of -30 with the wobble at 1.05 returns -31.5.
		return this.OneWheelAngle.Get() * this.OnwWheelPer.Get();
	}

	/// <summary>
	/// Re-caches every material after the base swaps the colour set. The glow updates read only
	/// these caches, so this must run before them. The star arrays are sized only when empty, so
	/// their length is fixed by the first call.
	/// </summary>
	public override void ChangeColor(int body_color)
	{
		base.ChangeColor(body_color);
		this.TamiyaBlue = this.TamiyaBox.materials[0];
		this.TamiyaRed = this.TamiyaBox.materials[1];
		this.TamiyaLightPow.Set(0f);
		this.UpdateTamiyaColor();
		this.GNMat = this.GNDrive.materials;
		this.GNLightMat = this.GNLight.material;
		this.GNPow.Set(0f);
		this.UpdateGNColor();
		if (this.StarMat == null || this.StarMat.Length <= 0)
		{
			this.StarMat = new Material[this.StarMesh.Length];
		}
		for (int i = 0; i < this.StarMesh.Length; i++)
		{
			this.StarMat[i] = this.StarMesh[i].material;
		}
		this.StarLightPow.Set(0f);
		if (this.StarCircleMat == null || this.StarCircleMat.Length <= 0)
		{
			this.StarCircleMat = new Material[this.StarCircleMesh.Length];
		}
		for (int j = 0; j < this.StarCircleMesh.Length; j++)
		{
			this.StarCircleMat[j] = this.StarCircleMesh[j].material;
		}
		this.StarCirclePow.Set(0f);
		this.UpdateStarLight();
		// The font object is shown only for colours 1 and 2.
		this.DekiFont.SetActive(body_color == 1 || body_color == 2);
		for (int k = 0; k < this.MeterList.Count; k++)
		{
			this.MeterList[k].Init();
		}
	}

	public override void Deki_FrontOpen(float t)
	{
		this.FinAngle.Set(cInter.eInter.eSub, -89f, t);
		this.UpdateFinAngle();
	}

	public override void Deki_BackOpen(float t)
	{
		this.GNFlashObject.SetActive(false);
		// Opens the lid to 120 and puts the drive back at its rest Z, with the flash hidden until
		// GN starts.
		this.HutaRotX.Set(cInter.eInter.eAdd, 120f, t);
		this.OffsetZ.Set(this.BasePos.z);
		this.GNDriveOffset.gameObject.SetActive(true);
		this.UpdateRot();
	}

	public override void Deki_GN_Move(float t)
	{
		// Slides the drive from its rest Z to 0 over t.
		this.OffsetZ.Set(cInter.eInter.eAdd, this.BasePos.z, 0f, t);
		this.UpdateRot();
	}

	public override void Deki_TamiyaStart(float t)
	{
		this.TamiyaLightPow.Set(cInter.eInter.eSub, 1f, t);
		// The circle speed and circle fade ramp over half the time of the lights.
		this.StarCircleRotSpeed.Set(cInter.eInter.eAdd, this.StarCircleRotSpeedf, t * 0.5f);
		this.StarLightPow.Set(cInter.eInter.eSub, 1f, t);
		this.StarCirclePow.Set(cInter.eInter.eAdd, 1f, t * 0.5f);
		this.UpdateTamiyaRot();
		this.UpdateTamiyaColor();
		this.UpdateStarLight();
	}

	private void UpdateTamiyaRot()
	{
		for (int i = 0; i < this.StarCircleMesh.Length; i++)
		{
			if (this.StarCircleMesh[i] != null)
			{
				this.StarCircleMesh[i].transform.Rotate(0f, 0f, this.StarCircleRotSpeed.Get());
			}
		}
	}

	private void UpdateTamiyaColor()
	{
		if (this.TamiyaRed != null)
		{
			this.TamiyaRed.SetColor(Define.Shader_EmissionColor, Color.red * this.TamiyaLightPow.Get());
		}
		if (this.TamiyaBlue != null)
		{
			this.TamiyaBlue.SetColor(Define.Shader_EmissionColor, Color.blue * this.TamiyaLightPow.Get());
		}
	}

	/// <summary>
	/// Sets both GN flags, ramps the glow to 1.5, restarts the flash textures, tints the meters,
	/// starts the turbine loop and sets MaroonStarPow to 1.1, which ToChage and ToTransamCharge
	/// later undo.
	/// </summary>
	public override void Deki_GN_Start(float t)
	{
		this._IsGN = true;
		this.UseGNDrive = true;
		this.GNPow.Set(cInter.eInter.eSub, 1.5f, t);
		this.GNParticle.Play();
		this.UpdateGNColor();
		this.GNFlashObject.SetActive(true);
		if (this.GNFlash != null)
		{
			for (int i = 0; i < this.GNFlash.FlashList.Length; i++)
			{
				this.GNFlash.FlashList[i].ResetTex();
			}
		}
		for (int i = 0; i < this.MeterList.Count; i++)
		{
			this.MeterList[i].SetMeterColor(0.1f, 0.75f, 0.3f);
		}
		if (this.TarbinAudio != null && SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbineLoop != null)
		{
			this.TarbinAudio.gameObject.SetActive(true);
			this.TarbinAudio.Play(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbineLoop.loop, SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.TarbineLoop.sound_table, true, 100f, -1f);
			this.TarbinAudio.Loop_Player.playOnAwake = true;
			this.TarbineSoundUpdate();
		}
		if (SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI != null)
		{
			SingletonMonoBehaviour<cGameMgr>.Instance.TrainUI.mDekiUI.UseGN();
		}
		this.mBody.mParentOrg.mBtlTrain.MaroonStarPow.Set(cInter.eInter.eAddSub, 1.1f, 1f);
	}

	private void UpdateGNColor()
	{
		if (this.GNMat != null)
		{
			for (int i = 0; i < this.GNMat.Length; i++)
			{
				this.GNMat[i].SetColor(Define.Shader_EmissionColor, Color.green * this.GNPow.Get());
			}
		}
		if (this.GNLightMat != null)
		{
			// Alpha follows the glow with a 1.1 gain, so full glow (1.5) gives 1.65.
			this.GNLightMat.SetFloat(Define.Shader_AlphaColor, this.GNPow.Get() * 1.1f);
		}
	}

	private void UpdateStarLight()
	{
		for (int i = 0; i < this.StarMat.Length; i++)
		{
			if (this.StarMat[i] != null)
			{
				this.StarMat[i].SetColor(Define.Shader_EmissionColor, Color.white * this.StarLightPow.Get());
			}
		}
		// Only the alpha of the white circle colour changes, so the circles fade without a tint.
		this._col.a = this.StarCirclePow.Get();
		for (int j = 0; j < this.StarCircleMat.Length; j++)
		{
			if (this.StarCircleMat[j] != null)
			{
				this.StarCircleMat[j].SetColor(Define.Shader_Color, this._col);
			}
		}
	}

	/// <summary>
	/// Fades out the visuals and the turbine over 1 but leaves the GN flags and timers unchanged.
	/// </summary>
	public override void Deki_GN_End(float t)
	{
		this.GNPow.Set(cInter.eInter.eSub, 0f, t);
		this.UpdateGNColor();
		this.GNFlashObject.SetActive(false);
		this.GNParticle.Stop();
		if (this.TarbinAudio != null)
		{
			this.TarbinAudio.Stop(1f);
			this.TarbinAudio.Loop_Player.playOnAwake = false;
		}
	}

	public override void EngineStop()
	{
		base.EngineStop();
		if (this.TarbinAudio != null)
		{
			this.TarbinAudio.Stop(0f);
			this.TarbinAudio.Loop_Player.playOnAwake = false;
		}
	}

	public override void StartRevDrift(int dir, float t)
	{
		this.RevDeki(dir, t);
	}

	/// <summary>
	/// A timeline from one real-time start point that ignores time scale: lid open at 0, drive
	/// moves at 0.5, lights at 2, glow ramp at 3.5, Deki_GN_Start at 5.5. Every wait checks
	/// IsRemove each frame and again after the loop, so Remove stops the sequence within a frame.
	/// </summary>
	public override IEnumerator DekiGNProc()
	{
		if (this.IsRemove)
		{
			yield break;
		}
		float r = Time.realtimeSinceStartup;
		this.mBodyAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Deki_GN_Open);
		this.Deki_BackOpen(0.5f);
		while (Time.realtimeSinceStartup - r < 0.5f)
		{
			if (this.IsRemove)
			{
				yield break;
			}
			yield return null;
		}
		if (this.IsRemove)
		{
			yield break;
		}
		this.mBodyAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Deki_GN_Move);
		this.Deki_GN_Move(1f);
		while (Time.realtimeSinceStartup - r < 2f)
		{
			if (this.IsRemove)
			{
				yield break;
			}
			yield return null;
		}
		if (this.IsRemove)
		{
			yield break;
		}
		this.mBodyAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Deki_GN_Tamiya);
		this.Deki_TamiyaStart(2f);
		while (Time.realtimeSinceStartup - r < 3.5f)
		{
			if (this.IsRemove)
			{
				yield break;
			}
			yield return null;
		}
		if (this.IsRemove)
		{
			yield break;
		}
		this.mBodyAudio.PlayOneShot(SingletonMonoBehaviour<cGameMgr>.Instance.SoundMgr.Deki_GN_Drive);
		this.GNPow.Set(cInter.eInter.eSub, 1.5f, 2f);
		while (Time.realtimeSinceStartup - r < 5.5f)
		{
			if (this.IsRemove)
			{
				yield break;
			}
			yield return null;
		}
		if (this.IsRemove)
		{
			yield break;
		}
		this.Deki_GN_Start(2f);
		while (Time.realtimeSinceStartup - r < 5.5f)
		{
			if (this.IsRemove)
			{
				yield break;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Rotated by OneTrackDir; cached from the first track in TrainOrgCreateComp.
	/// </summary>
	[Header("DekiBody")]
	public Transform OneTrackDirT;

	private cInter OneTrackDir = new cInter();

	private cInter OneWheelAngle = new cInter();

	/// <summary>
	/// Looping wobble factor multiplied into GetWheelBank.
	/// </summary>
	private cListInter OnwWheelPer = new cListInter();

	public Transform DriftTrackDirT;

	public float OneTrackAngle;

	public Transform RevT;

	/// <summary>
	/// Facing: 0 is forward and 1 is turned 180. It is set only when a reversal finishes.
	/// </summary>
	public int Rev;

	private int RevLR;

	/// <summary>
	/// Counts down half of the reversal time, then ChkTail switches the trails.
	/// </summary>
	public float ReVTime;

	private cInter RevAngle = new cInter();

	/// <summary>
	/// The first argument is the method name as a string; renaming R_Rev breaks the button.
	/// </summary>
	[Button("R_Rev", "右回転", new object[]
	{

	})]
	public int _r_rev;

	[Button("L_Rev", "左回転", new object[]
	{

	})]
	public int _l_rev;

	public FlashObject FrontTail;

	public FlashObject BackTail;

	/// <summary>
	/// Tail fade levels 0..1, written into the tail materials by UpdateTailRed.
	/// </summary>
	private cInter FrontTailRed = new cInter();

	private cInter BackTailRed = new cInter();

	public Transform Panta0;

	public Transform Panta1;

	public Transform Panta2;

	public Transform PantaSub0;

	public Transform PantaSub1;

	public Transform PantaPos;

	[Button("UpdatePanta", "パンタ更新", new object[]
	{

	})]
	public int _panta_sub;

	[Button("GetGN", "[GN]取得", new object[]
	{

	})]
	public int get_gn;

	/// <summary>
	/// Filled by GetGN. The entries are the sources for Transam afterimages.
	/// </summary>
	public List<GNMesh> GNMeshList = new List<GNMesh>();

	public Transform GNDriveOffset;

	private Vector3 BasePos;

	/// <summary>
	/// Z position of the GN drive; starts at BasePos.z.
	/// </summary>
	private cInter OffsetZ = new cInter();

	public MeshRenderer GNDrive;

	public Material[] GNMat;

	/// <summary>
	/// Glow level: 1.5 when running, 0 after Deki_GN_End.
	/// </summary>
	public cInter GNPow = new cInter();

	public MeshRenderer GNLight;

	public Material GNLightMat;

	public ParticleSystem GNParticle;

	public GameObject GNFlashObject;

	public FlashObject GNFlash;

	public Transform Huta;

	private Vector3 HutaRot;

	private cInter HutaRotX = new cInter();

	public List<Transform> FinList = new List<Transform>();

	public cInter FinAngle = new cInter();

	public BGMPlayer TarbinAudio;

	/// <summary>
	/// Saved loop position; -1 means none saved yet.
	/// </summary>
	private float play_time = -1f;

	public MeshRenderer TamiyaBox;

	public Material TamiyaRed;

	public Material TamiyaBlue;

	public cInter TamiyaLightPow = new cInter();

	public Transform StarRed;

	public Transform StarBlue;

	public MeshRenderer[] StarMesh;

	public Material[] StarMat;

	public cInter StarLightPow = new cInter();

	public MeshRenderer[] StarCircleMesh;

	public Material[] StarCircleMat;

	public cInter StarCirclePow = new cInter();

	public cInter StarCircleRotSpeed = new cInter();

	public float StarCircleRotSpeedf = 10f;

	public GameObject DekiFont;

	[Button("_OpenFin", "Fin開き", new object[]
	{

	})]
	public int _openfin;

	[Button("_OpenHuta", "フタ開き", new object[]
	{

	})]
	public int _openhuta;

	[Button("_GNMove", "GNドライブ", new object[]
	{

	})]
	public int _gndrive;

	[Button("_StarStart", "星回転", new object[]
	{

	})]
	public int _startstar;

	[Button("_GNStart", "GN輝き", new object[]
	{

	})]
	public int _gnstart;

	public TransamMesh TransamPrefab;

	/// <summary>
	/// Pool of afterimage meshes, reused while inactive.
	/// </summary>
	public List<TransamMesh> TransamList = new List<TransamMesh>();

	[Button("UseTransam", "トランザム", new object[]
	{

	})]
	public int _usetransam;

	/// <summary>
	/// Set once GN has started and never cleared here; it gates the gauge updates.
	/// </summary>
	private bool _IsGN;

	public bool UseGNDrive;

	public float GNDriveTime = 180f;

	public float GNDriveTimeMax = 180f;

	public float GNPer = 1f;

	/// <summary>
	/// True while the GN gauge is refilling.
	/// </summary>
	public bool GNDriveChage;

	public float TransamTime = 30f;

	public float TransamTimeMax = 30f;

	public float TransamPer = 1f;

	public bool TransamChage;

	/// <summary>
	/// Delay after a Transam ends before the scene effect is turned off.
	/// </summary>
	private float TransamEndChkTime;

	/// <summary>
	/// Remembers that Transam has been used at least once; IsTransam is whether it is active now.
	/// </summary>
	public bool _IsUseTransam;

	public bool IsTransam;

	/// <summary>
	/// Countdown to the next batch of afterimages.
	/// </summary>
	public float TransamMeshTime;

	public float AddMeshTime = 0.1f;

	public float MeshLifeTime = 0.3f;

	private bool IsRemove;

	/// <summary>
	/// Needs at least three entries when the UI is present: speed, GN and Transam.
	/// </summary>
	public List<DekiMeter> MeterList = new List<DekiMeter>();

	private float meterangle = -2f;

	/// <summary>
	/// Refreshed in each LateUpdateProc.
	/// </summary>
	private bool is_update;

	private bool is_blind;

	private Color tail_red = Color.red;

	private Color _col = Color.white;
}
