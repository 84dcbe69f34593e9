using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JointMdl : MonoBehaviour
{
	public Vector3 JointDir;
	public FlashObject[] mFlashObject;
	public Vector3 old_joint_dir;
	public void GetJointTransForm() { }
	public void UpDateJointDir() { }
	public void UpdateBaseRot(bool flg) { }
	public void UpdateOffsetPos(bool flg) { }
}
