/*
 * Drives a wiper that swings a parent transform around Z from StartAngle to ToAngle and back,
 * waits, and repeats while MoveFlg is set. CreateWiper must run first: it captures the starting
 * rotations and position and builds three interpolators (swing angle, optional X tilt, optional Y
 * offset) that share the same RotTime timing. StartWiper and StopWiper switch the loop and trail
 * mesh emission on and off. UpdateProc is called by the owner with a time step; it advances the
 * cycle, writes the transforms and ages the trails.
 */
using UnityEngine;

public class Wiper : MonoBehaviour {

	public Transform ParentRot;					// 回転する親
	public Transform ChildRot;					// ParentRotを打ち消す子ども
	public float ChildRotPer = 1f;				// ChildRotのZ回転での効き(PerJyuuを打ち消すので１が普通)
	public Transform RotAddTree;				// X軸回転を加算する変数
	public float StartRotAddX;					// X軸回転を加算する変数の初期値
	public float ToRotAddX;						// X軸回転の加算値
	public Transform PosAddTree;				// 位置を加算するY変数
	public float StartPosAdd;					// Y位置を加算する変数の初期値
	public float ToPosAdd;						// Y位置の加算値
	public float RotTime;						// 首を振る速さ
	public float StartAngle;					// ワイパーの首振り最初の角度
	public float ToAngle;						// ワイパーの首振り最終の角度
	public float WaitTime;						// 止まっている時間
	/// <summary>
	/// Length of one full cycle, set in CreateRot; Sec counts up to it and wraps.
	/// </summary>
	float AllTime;								// トータルの時間
	float Sec;									// ローカルカウンタ
	public LocalTrail mLocalTrail;				// 軌跡
	public LocalTrail[] WiperWaterTail;			// 内側から出る軌跡
	public bool MoveFlg;						// 動きを許可する（雨滴の個別発動用）
	public TrainBodyData mTrainBodyData;		// 視差倍率を取るのみに使用

	// interポインタ
	cListInter Rot = new cListInter();			// 回転
	cListInter RotAddX	= new cListInter();		// 加算X回転
	cListInter PosAdd = new cListInter();		// 加算位置

	// 退色用
	public int WiperTrailMeshCnt = 60;			// 退色用の数値
	public int WiperWaterMeshCnt = 30;			// 退色用の数値

	/// <summary>
	/// Target trail fade time: SetWiperTailTime may shorten the trail at once, and WiperNextAction
	/// raises it back to this value later.
	/// </summary>
	public float SetShowTime = 2f;				// 外部から変更を可能としています

	Vector3 rot_add;							// RotAddXの値を代入する箱
	Vector3 child_rot;							// ChildRotの値を代入する箱
	public Vector3 pos_add;						// PosAddの値を代入する箱

	public void CreateWiper( TrainBodyData t )
	{
		mTrainBodyData = t;
		CreateRot();
		CreateRotAdd();
		CreatePosAdd();
		// Replaces the inspector value, so the main trail is built with 180 meshes.
		WiperTrailMeshCnt =180;
		if ( mLocalTrail != null && WiperTrailMeshCnt > 0 ) { mLocalTrail.Create( WiperTrailMeshCnt ); }
		if ( WiperWaterTail != null ) {
			for ( int i = 0; i < WiperWaterTail.Length; i++ ) {
				if ( WiperWaterTail[ i ] != null ) { WiperWaterTail[ i ].Create( WiperWaterMeshCnt ); }
			}
		}
	}
	public void StartWiper() {
		MoveFlg = true;
		Rot.ReStart();
		// The X tilt and Y offset sequences are restarted only when their start and target values
		// differ.
		if ( StartRotAddX != ToRotAddX ) { RotAddX.ReStart(); }
		if ( StartPosAdd != ToPosAdd ) { PosAdd.ReStart(); }
		Sec = 0;
		if ( mLocalTrail != null ) { mLocalTrail.SetAddMesh( true ); }
		if ( WiperWaterTail != null ) {
			for ( int i = 0; i < WiperWaterTail.Length; i++ ) {
				if ( WiperWaterTail[ i ] != null ) { WiperWaterTail[ i ].SetAddMesh( true ); }
			}
		}
	}

	public void StopWiper() {
		MoveFlg = false;
		if ( mLocalTrail != null ) { mLocalTrail.SetAddMesh( false ); }
		if ( WiperWaterTail != null ) {
			for ( int i = 0; i < WiperWaterTail.Length; i++ ) {
				if ( WiperWaterTail[ i ] != null ) { WiperWaterTail[ i ].SetAddMesh( false ); }
			}
		}
	}

	public void SetWiperTailTime( float f )
	{
		// 退色を外部から変えられるようにする
		SetShowTime = f;
		if ( mLocalTrail != null && mLocalTrail.ShowTime > SetShowTime ) {
			mLocalTrail.SetShowTime( SetShowTime );
		}
	}

	public void UpdateProc( float t ) {
		if ( MoveFlg == true ) {
			Sec += t;
			// Subtracting keeps the overshoot: with AllTime 2 and Sec reaching 2.05, the next
			// cycle begins at 0.05 rather than 0.
			if ( Sec >= AllTime ) {
				Sec -= AllTime;
				Rot.ReStart();
				if ( StartRotAddX != ToRotAddX ) { RotAddX.ReStart(); }
				if ( StartPosAdd != ToPosAdd ) { PosAdd.ReStart(); }
			}
		}
		// Restarting depends on MoveFlg but this block does not, so after StopWiper the swing
		// already running still plays until Rot reports its end.
		if ( Rot.IsEnd() == false ) {
			Rot.UpDate( t );
			if ( ParentRot != null ) { ParentRot.localRotation = Quaternion.Euler( 0, 0, Rot.Get() ); }
			if ( RotAddTree != null ) {
				RotAddX.UpDate( t );
				// Only the X Euler angle is replaced; the Y and Z read back from the transform are
				// kept.
				rot_add = RotAddTree.localRotation.eulerAngles;
				rot_add.x = RotAddX.Get();
				RotAddTree.localRotation = Quaternion.Euler( rot_add );
			}
			if ( ChildRot != null ) {
				// Counter-rotates the child against the parent's roll: at Rot 30 and ChildRotPer
				// 1, z becomes -30. X and Y come from the child's rotation captured in CreateRot.
				child_rot.z = -Rot.Get() * ChildRotPer;
				ChildRot.localRotation = Quaternion.Euler( child_rot );
			}
		}
		if ( PosAddTree != null && PosAdd.IsEnd() == false ) {
			PosAdd.UpDate( t );
			pos_add.y = PosAdd.Get();
			// pos_add keeps the X and Z from PosAddTree's initial local position, so only Y moves.
			PosAddTree.localPosition = pos_add;
		}
		// Trails age every frame even while the wiper is stopped, so existing trails keep fading.
		if ( mLocalTrail != null ) { mLocalTrail.TrailUpdate( t ); }
		if ( WiperWaterTail != null ) {
			for ( int i = 0; i < WiperWaterTail.Length; i++ ) {
				if ( WiperWaterTail[ i ] != null ) { WiperWaterTail[ i ].TrailUpdate( t ); }
			}
		}
	}

	void CreateRot()
	{
		if ( ChildRot != null ) {
			child_rot = ChildRot.localRotation.eulerAngles;
		} else {
			child_rot = Vector3.zero;
		}
		Rot.Create( 3 );
		Rot.Set(0,cInter.eInter.eAddSub,StartAngle,StartAngle,0);
		Rot.Set(1,cInter.eInter.eAddSub,StartAngle,ToAngle,RotTime);
		Rot.Set(2,cInter.eInter.eAddSub,ToAngle,StartAngle,RotTime);
		Rot.SetEnd();
		// Example: RotTime 0.5 and WaitTime 1 give AllTime 2, which is a 1 second out-and-back
		// swing followed by a 1 second pause.
		AllTime = RotTime * 2 + WaitTime;
		// Hooks the trail-time restore into Rot as its NextAction callback.
		Rot.NextAction = WiperNextAction;
	}
	void CreateRotAdd()
	{
		rot_add = Vector3.zero;
		if ( RotAddTree == null ) { return; }
		rot_add = RotAddTree.localRotation.eulerAngles;
		RotAddX.Create( 3 );
		// Values are offsets from the tree's initial X angle: with initial x 10, StartRotAddX 0
		// and ToRotAddX 5, the tilt runs 10, 15, then back to 10 alongside the swing.
		RotAddX.Set(0,cInter.eInter.eAddSub,rot_add.x+StartRotAddX,rot_add.x+StartRotAddX,0);
		RotAddX.Set(1,cInter.eInter.eAddSub,rot_add.x+StartRotAddX,rot_add.x+ToRotAddX,RotTime);
		RotAddX.Set(2,cInter.eInter.eAddSub,rot_add.x+ToRotAddX,rot_add.x+StartRotAddX,RotTime);
		RotAddX.SetEnd();
	}
	void CreatePosAdd()
	{
		pos_add = Vector3.zero;
		if ( PosAddTree == null ) { return; }
		// Same pattern as the tilt, but on the tree's initial Y position.
		pos_add = PosAddTree.localPosition;
		PosAdd.Create( 3 );
		PosAdd.Set(0,cInter.eInter.eAddSub,pos_add.y+StartPosAdd,pos_add.y+StartPosAdd,0);
		PosAdd.Set(1,cInter.eInter.eAddSub,pos_add.y+StartPosAdd,pos_add.y+ToPosAdd,RotTime);
		PosAdd.Set(2,cInter.eInter.eAddSub,pos_add.y+ToPosAdd,pos_add.y+StartPosAdd,RotTime);
		PosAdd.SetEnd();
	}
	// 起動時の設置を切り替えるだけの処理
	public void WiperNextAction()
	{
		// 軌跡の時間を最短にして置いてものものを切り替えます
		if ( mLocalTrail != null && mLocalTrail.ShowTime < SetShowTime ) { mLocalTrail.ShowTime = SetShowTime; }
	}

}
