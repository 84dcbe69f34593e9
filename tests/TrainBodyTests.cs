using UnityEngine;
using Xunit;

public class TrainBodyTests
{
	static GameObject Sleeping(string name)
	{
		GameObject go = new GameObject();
		go.name = name;
		go.SetActive(false);
		return go;
	}

	// Script HIT_ONOFF → TrainOrg.SetTrainCol → TrainBody → the car model's colliders.
	[Fact]
	public void HitOffSwitchesEveryCarColliderOffAndOn()
	{
		GameObject go = Sleeping("org");
		TrainOrg org = go.AddComponent<TrainOrg>();
		TrainBody body = go.AddComponent<TrainBody>();
		TrainBodyData data = go.AddComponent<TrainBodyData>();
		BoxCollider col = go.AddComponent<BoxCollider>();
		data.ColList = new Collider[] { col };
		body.mTrainBodyData = data;
		org.BodyList = new TrainBody[] { body };

		org.SetTrainCol(false);
		Assert.False(col.enabled);
		org.SetTrainCol(true);
		Assert.True(col.enabled);
	}

	// TrainOrg applies RainAdd/RainBreake/RainHill/RainDown only while RainRate > 0; rain events
	// reach the car through SetWindowRain.
	[Fact]
	public void WindowRainMakesTheCarRainyAndStoppingItDriesIt()
	{
		TrainBodyData data = new GameObject().AddComponent<TrainBodyData>();
		data.SetWindowRain(1);
		data.UpdateProc(0.5f);
		Assert.True(data.RainRate > 0f);
		data.SetWindowRain(0);
		data.UpdateProc(2f);
		Assert.Equal(0f, data.RainRate);
	}

	// AmbObj.UpdateChild takes its parent's numbers and leaves the rest of the tree to AmbMgr.
	[Fact]
	public void AmbientParentNumbersRunDownTheWholeTree()
	{
		AmbMgr mgr = Sleeping("amb").AddComponent<AmbMgr>();
		AmbObj root = Sleeping("root").AddComponent<AmbObj>();
		AmbObj child = Sleeping("child").AddComponent<AmbObj>();
		AmbObj grand = Sleeping("grand").AddComponent<AmbObj>();
		root.ParentAmbNo = 4;
		root.ParentAmbIndex = 0;
		child.ParentAmb = root;
		grand.ParentAmb = child;
		mgr.AddAmb(root);
		mgr.AddAmb(child);
		mgr.AddAmb(grand);

		root.UpdateChild();
		Assert.Equal(4, grand.ParentAmbNo);
		Assert.Equal(2, grand.ParentAmbIndex);
	}
}
