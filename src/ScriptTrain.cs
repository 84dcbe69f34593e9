/*
 * Wraps a TrainOrg, setting CPU flag 16u on its mBtlTrain when constructed.
 */
using UnityEngine;

[System.Serializable]
public class ScriptTrain
{
	public TrainOrg org;
	public cInter speed;
		
	public ScriptTrain(TrainOrg _org)
	{
		org = _org;
		org.mBtlTrain.SetCPUFlg( 16u, true );
		speed = new cInter();
	}
}
