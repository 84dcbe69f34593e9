/*
 * Drives one spark effect. Init captures the particle system's starting size, speed and lifetime
 * ranges. Each UpdateFire call rescales those ranges by per and xy_per, and re-targets cInter
 * objects at random values for scale and Y/Z rotation, which LateUpdate then applies to the
 * transform. Init must run before UpdateFire or Hide, since em and the base ranges are only set
 * there.
 */
using UnityEngine;

public class TrackFire : MonoBehaviour {
	public bool IsLeft;
	public ParticleSystem FireParticle;
	public ParticleSystem.MinMaxCurve mmcarv;
	public ParticleSystem.MinMaxCurve mscarv;
	public ParticleSystem.MinMaxCurve mlcarv;
	public ParticleSystem.EmissionModule em;
	public ParticleSystem WorldFireParticle;
	//火花
	public Material[] FireUV;
	public MeshRenderer mMesh;
	cInter FireRotY = new cInter();
	cInter FireRotZ = new cInter();

	cInter3D WheelFire = new cInter3D();

	Vector3 FireScale;

	public bool IsDebug;

	float fire_size_min;
	float fire_size_max;
	float fire_spped_min;
	float fire_spped_max;
	float fire_life_min;
	float fire_life_max;

	public void Remove(){
		FireParticle = null;
		if(SingletonMonoBehaviour<cGameMgr>.Instance!=null){
			SingletonMonoBehaviour<cGameMgr>.Instance.RemoveMat(FireUV);
		}
	}

	public void Hide(){
		mMesh.enabled = false;
		em.enabled = false;
	}

	/// <summary>
	/// Re-enables mesh, particles and emission only after a Hide. Size is capped at 0.02 and 0.05:
	/// with a base size of 0.01 to 0.04, per 2 and xy_per 1, the range becomes 0.02 to 0.05.
	/// </summary>
	public void UpdateFire(float t,float per,float xy_per){
		if(!mMesh.enabled){
			mMesh.enabled = true;
			if(!FireParticle.isPlaying){
				FireParticle.Play();
			}
			em.enabled = true;
		}
		mmcarv.constantMin = fire_size_min*per*xy_per;
		mmcarv.constantMax = fire_size_max*per*xy_per;
		if(mmcarv.constantMin>0.02f){
			mmcarv.constantMin = 0.02f;
		}
		if(mmcarv.constantMax>0.05f){
			mmcarv.constantMax = 0.05f;
		}

		mscarv.constantMin = fire_spped_min*per*xy_per;
		mscarv.constantMax = fire_spped_max*per*xy_per;

		mlcarv.constantMin = fire_life_min*per*xy_per;
		mlcarv.constantMax = fire_life_max*per*xy_per;

		// MinMaxCurve is a struct, so the edited copies only take effect once they are assigned
		// back through the main module.
		ParticleSystem.MainModule main = FireParticle.main;
		main.startSize = mmcarv;
		main.startSpeed = mscarv;
		main.startLifetime = mlcarv;

		WheelFire.UpDate(t);
		// Each time the scale cInter reports stopped, a new random target of 0.8 to 1.5 per axis
		// is set, scaled by per on all axes and by xy_per on X and Y only.
		if(WheelFire.IsStop()){
			FireScale.Set(Random.Range(0.8f,1.5f),Random.Range(0.8f,1.5f),Random.Range(0.8f,1.5f));
			FireScale *= per;
			if(xy_per!=1f){
				FireScale.x *= xy_per;
				FireScale.y *= xy_per;
			}
			WheelFire.Set(cInter.eInter.eSub,FireScale,Random.Range(0.3f,0.5f));
		}
	
		FireRotY.UpDate(t);
		if(FireRotY.IsStop()){
			// Left and right sparks pick Y targets of opposite sign.
			if(IsLeft){
				FireRotY.Set(cInter.eInter.eSub, Random.Range(0f,30.0f),Random.Range(55f,65f));
			}
			else{
				FireRotY.Set(cInter.eInter.eSub, -Random.Range(0f,30.0f),Random.Range(55f,65f));
			}
		}

		FireRotZ.UpDate(t);
		if(FireRotZ.IsStop()){
			FireRotZ.Set(cInter.eInter.eSub, Random.Range(0f,15.0f),Random.Range(15f,25f));
		}
	}

	public void UpdateUV(Vector2 offset){
		for (int i = 0; i < FireUV.Length; i++ ) {
			FireUV[i].SetTextureOffset(Define.Shader_MainTex,offset);
		}
	}

	public void ShowWorldFire(){
		WorldFireParticle.Play();
	}

	public void Init(){
		if(mMesh!=null){
			// Renderer.materials gives per-renderer material instances, so offsets set in UpdateUV
			// touch only this spark's materials.
			FireUV = mMesh.materials;
			UpdateUV(Vector2.zero);
			mMesh.materials = FireUV;
		}

		em = FireParticle.emission;
		mmcarv = FireParticle.main.startSize;
		fire_size_min = mmcarv.constantMin;
		fire_size_max = mmcarv.constantMax;
		mscarv = FireParticle.main.startSpeed;
		fire_spped_min = mscarv.constantMin;
		fire_spped_max = mscarv.constantMax;
		mlcarv = FireParticle.main.startLifetime;
		fire_life_min = mlcarv.constantMin;
		fire_life_max = mlcarv.constantMax;
	}

	void LateUpdate(){
		transform.localRotation = Quaternion.Euler(0f,FireRotY.Get(),FireRotZ.Get());
		transform.localScale = WheelFire.Get();
	}
}
