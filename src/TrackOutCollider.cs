/*
 * Estimates how far a train has drifted off its rail path. A box collider is pushed ahead of the
 * front wheel, and a linecast walks the rail links to find where the rails cross it. The
 * difference between the hit's distances to the right and left marker points becomes a signed
 * offset, which is then adjusted by cant and body tilt. Init or ResetParam must run first to load
 * OutPer and KntPer, and UpdatePos relies on mWheel being set.
 */
using UnityEngine;

public class TrackOutCollider : MonoBehaviour {
	public TrainOrgInfo mOrgInfo;
	int Dir = 1;
	public Transform Rot;
	public BoxCollider Col;
	public float OutPer = 2f;
	public float KntPer = 0.01f;

	public Transform ColR;
	public Transform ColL;

	public TrainTrack mTrack;
	public TrainWheel mWheel;

	public RaycastHit HitPos;
	public Vector3 hit_pos;
	public Vector3 RPos;
	public Vector3 LPos;

	public float RLen;
	public float LLen;
	public float ret;

	public bool GetTrackFlg;

	public TrainBody mBody;

	RailLine chk_rail;

	public float rail_knt;

	Vector3 local_col_pos = Vector3.zero;


	public void SetColRot(){
		if(Rot==null){
			Rot = new GameObject().transform;
			Rot.name = "Rot";
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(transform,Rot);
			SingletonMonoBehaviour<cGameMgr>.Instance.InitTransform(Rot,Col.transform);
		}
	}

	/// <summary>
	/// The object and Col share the TrackCol layer, which is the only layer ChkRail's linecast
	/// hits.
	/// </summary>
	public void Init(){
		gameObject.layer = LayerMask.NameToLayer("TrackCol");
		Col.gameObject.layer = gameObject.layer;

		ResetParam();
		if(mTrack==null&&mBody!=null){
			mTrack = mBody.m_Track[0];
			if(mTrack.CopyParentTrack!=null){
				mTrack = mTrack.CopyParentTrack;
			}
			mWheel = mTrack.FrontWheel;
		}
	}

	/// <summary>
	/// A Dir of zero keeps the previous rotation.
	/// </summary>
	public void ChangeDir(int dir){
		Dir = dir;
		if(Dir>0){
			Rot.localRotation = Quaternion.identity;
		}
		else if(Dir<0){
			Rot.localRotation = Quaternion.Euler(0,180,0);
		}
	}

	public void ResetParam(){
		OutPer = mOrgInfo.pNotch_Info.TrackOutPer;
		KntPer = mOrgInfo.pNotch_Info.TrackKntPer;
	}

	public void ChangeParentTrack(TrainTrack parent){
		mTrack = parent;
		mWheel = mTrack.FrontWheel;
	}

	/// <summary>
	/// NextRail is used only when reversing and it exists; otherwise the rotation falls back to
	/// NowRail.
	/// </summary>
	public void UpdatePos(){
		transform.position = mWheel.WheelPos.position;

		//進行方向と評価中rail方向の一致が必要
		if(Dir<0&&mWheel.NextRail!=null){
			transform.rotation = mWheel.NextRail.transform.rotation;
			return;
		}
		transform.rotation = mWheel.NowRail.transform.rotation;

	}

	//Transformでとる場合、路線間などだと外れてしまう
	public float ChkOut(float add_pos){
		UpdatePos();
		// The box sits add_pos*OutPer ahead along local Z; for example, 0.5 and 2 give 1.
		local_col_pos.z = add_pos*OutPer;
		Col.transform.localPosition = local_col_pos;
		return ChkRail(mWheel.NowRail,0);
	}

	/// <summary>
	/// Follows Next[0], or Prev[0] when reversing, for up to five linecasts, and returns 0 on a
	/// missing link or when none of them hits.
	/// </summary>
	float ChkRail(RailLine r,int next_cnt){

		if(r==null||r.Next==null||r.Next.Count<=0||r.Next[0]==null){
			if(r!=null){
				Debug.LogError(r.Parent.name);
			}

			return 0f;
		}
		chk_rail = r.Next[0];

		if(next_cnt>4){
			return 0f;
		}

		if(Physics.Linecast(r.transform.position,chk_rail.transform.position,out HitPos,1<<gameObject.layer)){
			//上下方向には行けない
			if(r.Parent.JointDir.y==0f){
				return 0f;
			}

			if(float.IsNaN(HitPos.point.x)||float.IsNaN(HitPos.point.y)||float.IsNaN(HitPos.point.z)||float.IsInfinity(HitPos.point.x)||float.IsInfinity(HitPos.point.y)||float.IsInfinity(HitPos.point.z)){
				return 0f;
			}
			RPos = ColR.position;
			LPos = ColL.position;
			RPos.y = 0f;
			LPos.y = 0f;
			hit_pos = HitPos.point;
			hit_pos.y = 0f;
			if(RPos==hit_pos){
				RLen = 0f;
			}
			else{
				RLen = Vector3.Distance(RPos,hit_pos);
			}
			if(LPos==hit_pos){
				LLen = 0f;
			}
			else{
				LLen = Vector3.Distance(LPos,hit_pos);
			}

			// The result is positive when the hit is nearer ColR; for example, LLen 3, RLen 1 and
			// Carbe 0.5 give 1. Values within ±0.01 are returned without adjustment, and the
			// others get cant and huriko added and are clamped so they cannot change sign.
			ret = (LLen-RLen)*mOrgInfo.pNotch_Info.Carbe;

			//とりあえず進行方向が上下方向の場合、ないしは車体が上下方向にいる場合
			if(r.Parent.JointDir.y!=0f){
				if(Dir>0){
					//Dir座標での加算値によって値を挿入
					rail_knt = r.Parent.StartKnt;
					// Start cant is added when running forward and end cant is subtracted when
					// reversing; going forward, FitKnt runs when the cant and the offset have
					// opposite signs.
					if(ret<-0.01f){
						ret+=rail_knt*KntPer;
						//終端カントが入力されている場合、今の速度に比例して内外側を水平化させようとする処理を入れる
						if(rail_knt>0){
							FitKnt();
						}
						//追加でhurikoを計算
						if(mBody.GetHuriko()!=0){
							ret += mBody.GetHuriko()*mOrgInfo.pNotch_Info.HurikoPow;
						}

						if(ret>0f){
							ret = 0f;
						}
					}
					else if(ret>0.01f){
						ret+=rail_knt*KntPer;
						//終端カントが入力されている場合、今の速度に比例して内外側を水平化させようとする処理を入れる
						if(rail_knt<0){
							FitKnt();
						}
						if(mBody.GetHuriko()!=0){
							ret += mBody.GetHuriko()*mOrgInfo.pNotch_Info.HurikoPow;
						}

						if(ret<0f){
							ret = 0f;//ないとたまに内側にそれる
						}
					}
				}
				else{
					rail_knt = r.Parent.EndKnt;
					if(ret>0.01f){
						ret-=rail_knt*KntPer;
						if(rail_knt>0){
							FitKnt();
						}
						//追加でhurikoを計算
						if(mBody.GetHuriko()!=0){
							ret += mBody.GetHuriko()*mOrgInfo.pNotch_Info.HurikoPow;
						}
					
						if(ret<0f){
							ret = 0f;
						}
					}
					else if(ret<-0.01f){
						ret-=rail_knt*KntPer;
						if(rail_knt<0){
							FitKnt();
						}
						//追加でhurikoを計算
						if(mBody.GetHuriko()!=0){
							ret += mBody.GetHuriko()*mOrgInfo.pNotch_Info.HurikoPow;
						}
					
						if(ret>0f){
							ret = 0f;
						}
					}
				}
			}
			return ret;
		}
		else{
			/////チェック先がないとき

			next_cnt++;
			if(Dir<0){
				if(r==null||r.Prev==null||r.Prev.Count<=0||r.Prev[0]==null){
					if(r!=null){
						Debug.LogError(r.Parent.name);
					}
					return 0f;
				}
				chk_rail = r.Prev[0];
			}
			return ChkRail(chk_rail,next_cnt);
		}
	}

	/// <summary>
	/// Each call adds a fixed 0.002 through the parent's AddSpeedDown.
	/// </summary>
	void FitKnt(){
		mBody.mParentOrg.AddSpeedDown(0.002f);
	}

}
