/*
 * Sets up one car of another train type. It shares the body-number texture, coupling and end-car
 * light setup of the other body class, but Init offsets only the middle cars, and car 7 is the
 * reversed rear car. It also owns a list of H2800Kanban boards. ChangeForTex switches the boards
 * between the Kaiso, test-run and duel displays, and UpdateProc advances their rotation each
 * frame. Each H2800Kanban toggles two groups of objects and turns RotTree through one cInter
 * angle.
 */
using System.Collections.Generic;
using UnityEngine;
public class H2800Body : TrainBodyData
{
	public MeshRenderer BodyNo;	//構体番号テクスチャ
	Material BodyNoMat;
	[Header( "H2800Body" )]
	public List<H2800Kanban> mKanbanList = new List<H2800Kanban>();

	public override void InitTrainBodyData( TrainOrg p )
	{
		base.InitTrainBodyData( p );
		Init();
	}

	void Init()
	{
		switch( mBody.m_OrgNo ){
		case 0:
			// Only the lead car gets an offset of 0.1 on track 1.
			mBody.pTrack(1).TrackOffset = 0.1f;
			break;
		case 7:
			// The reversed rear car couples the previous car's back parts to its own back parts,
			// with the left and right hoses swapped.
			this.transform.localRotation = Quaternion.Euler(0,180,0);
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = BackHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = BackRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = BackR_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = BackL_Hose;
			}
			break;
		default://0,7以外
			// Only the middle cars apply the BodyOffset shifts. The end cars 0 and 7 keep their
			// positions.
			if( BodyOffset != null ) {
				BodyOffset.localPosition += new Vector3(0,0,fBodyOffset);
				mBody.FJ.transform.localPosition += new Vector3(0,0,FJOffset);
				mBody.BJ.transform.localPosition += new Vector3(0,0,BJOffset);
				mBody.PantaTree.transform.localPosition += new Vector3(0,0,PantaOffset);
			}
			if( mBody.PrevTrainBody != null ) {
				mBody.PrevTrainBody.mTrainBodyData.BackHolo.TargetHolo = FrontHolo;
				mBody.PrevTrainBody.mTrainBodyData.BackRen.TargetHolo = FrontRen;
				mBody.PrevTrainBody.mTrainBodyData.BackL_Hose.TargetHolo = FrontL_Hose;
				mBody.PrevTrainBody.mTrainBodyData.BackR_Hose.TargetHolo = FrontR_Hose;
			}
			break;
		}
	}

	//	TrainOrgができたのち呼ばれる
	public override void TrainOrgCreateComp()
	{
		//初期化時情報を取得はここだ
		base.TrainOrgCreateComp();

		//構体番号
		if( BodyNo != null) {
			BodyNoMat = BodyNo.material;
		}

		//一応光もリセットしておく
		//光ににぶい光さす問題をとりあえず目くらましして
		int a = mBody.m_OrgNo;
		// These run after the base call, so they override it. Car 0 also sets both the colour and
		// the emission of index 2. Car 7 dims indices 0 and 1, turns index 3 red, switches its
		// lights off and shows the tail light.
		switch( a ) {
		case 0:
			//テールライト
			SetShowTailLight(false);
			//ヘッドライト・尾灯
			OutLightMat[0].SetColor(Define.Shader_EmissionColor,Color.white*5);
			OutLightMat[1].SetColor(Define.Shader_EmissionColor,Color.white*3);
			OutLightMat[2].SetColor(Define.Shader_Color,Color.white);
			OutLightMat[2].SetColor(Define.Shader_EmissionColor,Color.white);
			OutLightMat[3].SetColor(Define.Shader_EmissionColor,Color.white*5);
			break;
		case 7:
			//ヘッドライト
			OutLightMat[0].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));	//なぜか白になるので無効化
			OutLightMat[1].SetColor(Define.Shader_EmissionColor,new Color(0.2f,0.2f,0.2f));	//なぜか白になるので無効化
			OutLightMat[2].SetColor(Define.Shader_EmissionColor,Color.white);
			OutLightMat[3].SetColor(Define.Shader_EmissionColor,Color.red);
			SetActiveLight( false );
			//テールライト
			SetShowTailLight(true);
			break;
		default:
			SetShowTailLight(false);
			break;
		}
		// The emission colours are cached after the overrides, so LightEmission holds the final
		// values.
		for( int i = 0; i < OutLightMat.Length; i ++ ) {
			LightEmission[i] = OutLightMat[i].GetColor(Define.Shader_EmissionColor);
		}

	}

	public override void BlindAtk(bool flg)
	{
		base.BlindAtk(flg);

		switch( mBody.m_OrgNo ){
		case 7:
			SetShowTailLight( (!flg) );
			break;
		}
	}

	public override void ChangeColor( int body_color )
	{
		// SetTex runs before the base call. Until TrainOrgCreateComp has set BodyNoMat, the null
		// check makes it do nothing.
		SetTex( body_color );
		base.ChangeColor( body_color );
	}

	private void SetTex( int body_color )
	{
		//必要ボディだけ構体番号テクスチャを設定
		int i = mBody.m_OrgNo;
		// The car index is reversed when IsTrainRect is true, the same way the texture name is
		// chosen in the other body class.
		if( SingletonMonoBehaviour<cGameMgr>.Instance.IsTrainRect() ) {
			i = mTrainOrg.BodyList.Length - 1 - mBody.m_OrgNo;
		}
		if( BodyNoMat != null && BodyNo != null ) {
			SingletonMonoBehaviour<cGameMgr>.Instance.mMaterialMgr.SetMaterialTexE(
				"h2800_no"+i, BodyNoMat, FilterMode.Bilinear, TextureWrapMode.Clamp );
			BodyNo.material = BodyNoMat;
		}
	}

	//表示物設定カイソーヒョーズ
	private void SetKaiso()
	{
		for( int i = 0; i < mKanbanList.Count; i ++ ) {
			mKanbanList[i].SetKaiso();
		}
	}
	private void SetTestRun()
	{
		for( int i = 0; i < mKanbanList.Count; i ++ ) {
			mKanbanList[i].SetTestRun();
		}
	}
	private void SetDuel()
	{
		for( int i = 0; i < mKanbanList.Count; i ++ ) {
			mKanbanList[i].SetDuel();
		}
	}

	public override void ChangeForTex(int no)
	{
		base.ChangeForTex(no);
		switch( no ) {
		case 1:			//カイソービュー
			SetKaiso();
			break;
		case 2:			//テストランビュー
			SetTestRun();
			break;
		default:
			// Any mode other than 1 or 2 turns the boards to the duel side.
			SetDuel();
			break;
		}
	}

	public override void KaisoToDuel()
	{
		for( int i = 0; i < mKanbanList.Count; i ++ ) {
			mKanbanList[i].KaisoToDuel();
		}
	}

	public override void UpdateProc( float t )
	{
		base.UpdateProc( t );
		//表示物をUpdate
		//看板とか
		//回ります
		for( int i = 0; i < mKanbanList.Count; i ++ ) {
			// Each board needs this per-frame call, or the turn started by KaisoToDuel never moves
			// past its first value.
			mKanbanList[i].UpdateProc(t);
		}
	}
}

public class H2800Kanban : MonoBehaviour
{
	//複数管理できればｽﾍﾟｼｬﾙｻﾝｸｽ
	public List<GameObject> KaisoList = new List<GameObject>();
	public List<GameObject> TestRunList = new List<GameObject>();

	//回ります
	public Transform RotTree;
	/// <summary>
	/// This angle is written to RotTree as the first angle argument of SetLocalRot. 0 shows the
	/// front and 180 the back.
	/// </summary>
	cInter Rot = new cInter();

	public void SetKaiso()
	{
		for( int i = 0; i < TestRunList.Count; i ++ ) {
			TestRunList[i].SetActive(false);
		}
		for( int i = 0; i < KaisoList.Count; i ++ ) {
			KaisoList[i].SetActive(true);
		}

		Rot.Set(0f);
		UpdateRot();
	}
	public void SetTestRun()
	{
		for( int i = 0; i < TestRunList.Count; i ++ ) {
			TestRunList[i].SetActive(true);
		}
		for( int i = 0; i < KaisoList.Count; i ++ ) {
			KaisoList[i].SetActive(false);
		}

		Rot.Set(0f);
		UpdateRot();
	}

	public void SetDuel()
	{
		// Only the angle changes here. Which group is active stays as the last SetKaiso or
		// SetTestRun left it.
		Rot.Set(180f);
		UpdateRot();
	}

	public void KaisoToDuel()
	{
		// The Kaiso objects are shown first. Then the board starts turning from 0 to 180 over 3,
		// and UpdateProc advances it each frame.
		SetKaiso();
		Rot.Set(cInter.eInter.eAdd,0,180f,3);
		UpdateRot();
	}

	public void UpdateProc( float t )
	{
		if( Rot.IsStop() == false ) {
			Rot.UpDate(t);
			UpdateRot();
		}
	}

	private void UpdateRot()
	{
		SingletonMonoBehaviour<cGameMgr>.Instance.SetLocalRot(RotTree, Rot.Get(), 0f, 0f);
	}

}
