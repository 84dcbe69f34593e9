using System.Collections.Generic;
using UnityEngine;

/*
関節モデル
レールに沿って曲がるモデルの基本。JointDir（全体の曲がり）を関節に等分して反映する
*/
public class JointMdl : MonoBehaviour
{
	public List<Transform>	JointList = new List<Transform>();	// 関節（先頭から順）
	public Vector3			JointDir;							// 全体の曲がり
	public Vector3			old_joint_dir;						// 最後に関節へ反映した曲がり
	public Transform		BaseRot;							// 向きの基準
	public Vector3			BaseAngle;							// 基準の回転
	public Transform		OffsetPos;							// 位置の基準
	public Vector3			Offset;								// 位置の補正
	public FlashObject[]	mFlashObject = new FlashObject[0];

	/// <summary>
	/// Collects the joints: every child whose name starts with "Joint", in hierarchy order. A
	/// model without such children keeps the list it was given.
	/// </summary>
	public void GetJointTransForm()
	{
		List<Transform> list = new List<Transform>();
		Transform[] all = GetComponentsInChildren<Transform>( true );
		for( int i = 0; i < all.Length; i++ )
		{
			if( all[i] != transform && all[i].name.StartsWith( "Joint" ) )
			{
				list.Add( all[i] );
			}
		}
		if( list.Count > 0 )
		{
			JointList = list;
		}
	}

	/// <summary>
	/// Spreads JointDir evenly over the joints after the first, which stays at the model's start.
	/// Nothing is done while JointDir equals old_joint_dir, so clear old_joint_dir to force it.
	/// </summary>
	public void UpDateJointDir()
	{
		if( JointDir == old_joint_dir || JointList.Count < 2 )
		{
			return;
		}
		Vector3 one = JointDir / ( JointList.Count - 1 );
		for( int i = 1; i < JointList.Count; i++ )
		{
			if( JointList[i] != null )
			{
				JointList[i].localRotation = Quaternion.Euler( one );
			}
		}
	}

	/// <summary>
	/// Sets the base rotation; flg turns the model round (180 degrees about Y).
	/// </summary>
	public void UpdateBaseRot( bool flg )
	{
		if( BaseRot != null )
		{
			BaseRot.localRotation = Quaternion.Euler( flg ? BaseAngle + new Vector3( 0f, 180f, 0f ) : BaseAngle );
		}
	}

	/// <summary>
	/// Sets the position offset; flg mirrors it for a turned model.
	/// </summary>
	public void UpdateOffsetPos( bool flg )
	{
		if( OffsetPos != null )
		{
			OffsetPos.localPosition = flg ? -Offset : Offset;
		}
	}
}
