using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage table and the rails built from it, used by the first-commit code that places and
// drives trains. The game manager sits on an inactive object, so its boot (Awake) does not run.
public class RailTests
{
	// Rail 0: a 200 long straight of two lanes, then rail 1 (block 1) turning right.
	const string Stage =
		"// test stage\n" +
		"Story:\teE233\n" +
		"Dir:\t1\n" +
		"LaneW:\t8\n" +
		"Start:\t1\n" +
		"0\t0\t160\n" +
		"Rail:\t2\n" +
		"0\t0\t2\t-\t0\t0\t1\t0,0,0 0,0,50 0,0,100 0,0,150\n" +
		"1\t1\t2\t1,24\t0\t0\t-\t0,0,200 10,0,240 30,0,275 60,0,300\n" +
		"Event:\t1\n" +
		"3\t9001\t1\n";

	static cGameMgr Mgr()
	{
		GameObject go = new GameObject("mgr");
		go.SetActive(false);
		cGameMgr gm = go.AddComponent<cGameMgr>();
		foreach (FieldInfo f in typeof(SingletonMonoBehaviour<cGameMgr>).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
		{
			if (f.FieldType == typeof(cGameMgr)) f.SetValue(null, gm);
		}
		gm.ChangeSpeed(1f, 0f, 0f);
		gm.mDataMgr = go.AddComponent<DataMgr>();
		gm.TrackSpringPrefab = new GameObject("spring").AddComponent<TrackSpring>();
		gm.TrackSpringPrefab.LookPos = new GameObject("look").transform;
		gm.mStageTblMgr = go.AddComponent<StageTblMgr>();
		Assert.True(gm.mStageTblMgr.Open(Stage));
		gm.mRailMgr = Resources.Blank("RailMgr").AddComponent<RailMgr>();
		bool comp = false;
		gm.mRailMgr.CreateComp = delegate (bool f) { comp = f; };
		Run(gm.mRailMgr.CreateStage(null, null));
		Assert.True(comp);
		return gm;
	}

	static void Run(IEnumerator e)
	{
		while (e.MoveNext())
		{
			if (e.Current is IEnumerator) Run((IEnumerator)e.Current);
		}
	}

	static TrackFire Fire()
	{
		TrackFire f = Resources.Blank("fire").AddComponent<TrackFire>();
		f.Init();
		return f;
	}

	// A train of two cars with two tracks each, set up as cGameMgr.__CreateTrain does: bogies 40
	// apart, wheels 5 apart, joints 10 beyond the bogies.
	static TrainOrg Train(cGameMgr gm)
	{
		// Set at run time from the car's top track (TrackOutCollider.Init), as the host keeps them.
		Resources.keepEmpty.Add("TrackOutCollider.mTrack");
		Resources.keepEmpty.Add("TrackOutCollider.mWheel");
		GameObject go = Resources.Blank("org");
		TrainOrg org = go.AddComponent<TrainOrg>();
		org.mBtlTrain.OrgInfo.pNotch_Info.TrackCnt = 2;
		org.BodyList = new TrainBody[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject bo = Resources.Blank("body" + i);
			bo.transform.parent = go.transform;
			TrainBody b = bo.AddComponent<TrainBody>();
			b.FT.transform.localPosition = new Vector3(0f, 0f, 20f);
			b.BT.transform.localPosition = new Vector3(0f, 0f, -20f);
			b.FJ.transform.localPosition = new Vector3(0f, 0f, 30f);
			b.BJ.transform.localPosition = new Vector3(0f, 0f, -30f);
			b.m_Track = new TrainTrack[2];
			for (int j = 0; j < 2; j++)
			{
				TrainTrack t = Resources.Blank("track").AddComponent<TrainTrack>();
				t.SetRailW(2.3f);
				t.transform.parent = bo.transform;
				t.ParentBody = b;
				t.FrontWheel.WheelLength = 5f;
				t.TrackIndex = j;
				t.mTrackMdlData.FireMesh = new TrackFire[] { Fire(), null, Fire(), null };
				b.m_Track[j] = t;
			}
			b.DriftFR = b.m_Track[0].DriftFR;
			b.DriftFL = b.m_Track[0].DriftFL;
			b.DriftBR = b.m_Track[1].DriftBR;
			b.DriftBL = b.m_Track[1].DriftBL;
			b.DriftTrack.SetRailW(2.3f);
			b.DriftTrack.IsDriftTrack = true;
			b.DriftTrack.FrontWheel.WheelLength = 5f;
			b.m_Track[0].BackTrack = b.m_Track[1];
			b.m_Track[1].ParentTrack = b.m_Track[0];
			org.BodyList[i] = b;
		}
		for (int i = 0; i < 2; i++)
		{
			org.BodyList[i].InitTrainBody(org, i, i > 0 ? org.BodyList[i - 1] : null);
			org.BodyList[i].MathLength();
			org.BodyList[i].MathTrackLength();
			org.BodyList[i].InitTrackParam();
		}
		org.SetDir(gm.mStageTblMgr.Dir);
		org.SetTopRail = gm.mRailMgr.GetRailLine(gm.mStageTblMgr.RailPos[0].r.rail, gm.mStageTblMgr.RailPos[0].r.no);
		org.SetRailPos = gm.mStageTblMgr.RailPos[0].p;
		org.InitPos();
		return org;
	}

	// cGameMgr.ResetRailMgrPos moves the whole stage so that the given rail sits at the origin.
	[Fact]
	public void ResetRailMgrPosPutsTheRailAtTheOrigin()
	{
		cGameMgr gm = Mgr();
		Assert.Equal(new Vector3(0f, 0f, 200f), gm.mRailMgr.GetRail(1).transform.position);
		gm.ResetRailMgrPos(1);
		Assert.True(gm.mRailMgr.GetRail(1).transform.position.magnitude < 0.001f);
		Assert.True((gm.mRailMgr.GetRailLine(0, 0).transform.position - new Vector3(0f, 0f, -200f)).magnitude < 0.001f);
	}

	// TrainOrg.InitPos: the top car's front wheel stands on the start rail position; the rear
	// track follows 40 behind and the next car couples behind the first (joints 10 + 10 beyond
	// the wheels, so its front wheel is 5 + 15 behind the first car's last wheel).
	[Fact]
	public void InitPosPlacesTheCarsOneBehindTheOtherOnTheStartRail()
	{
		cGameMgr gm = Mgr();
		TrainOrg org = Train(gm);
		Assert.Equal(160f, org.BodyList[0].pTrack(0).FrontWheel.GetWheelPos().z, 3);
		Assert.Equal(120f, org.BodyList[0].pTrack(1).FrontWheel.GetWheelPos().z, 3);
		Assert.Equal(100f, org.BodyList[1].pTrack(0).FrontWheel.GetWheelPos().z, 3);
		RailPos p = org.GetPos();
		Assert.Equal(0, p.r.Parent.RailIndex);
		Assert.Equal(3, p.r.BoneNo);
	}
	// TrainBody.SetSpeed + TrainBodyUpdate each slice: the cars run along the rails into the
	// next rail and the cars behind keep their coupling distance through the curve.
	[Fact]
	public void CarsRunOntoTheNextRailAndStayCoupled()
	{
		cGameMgr gm = Mgr();
		TrainOrg org = Train(gm);
		for (int n = 0; n < 80; n++)
		{
			for (int i = 0; i < 2; i++)
			{
				org.BodyList[i].SetSpeed(1f, 1f, 1f / 60f);
				org.BodyList[i].TrainBodyUpdate(1f / 60f);
			}
		}
		TrainWheel front = org.BodyList[0].pTrack(0).FrontWheel;
		Assert.Equal(1, front.NowRail.Parent.RailIndex);
		Assert.True(front.GetWheelPos().x > 5f);
		float gap = Vector3.Distance(org.BodyList[0].pTrack(1).FrontWheel.PrevWheel.GetWheelPos(), org.BodyList[1].pTrack(0).FrontWheel.GetWheelPos());
		Assert.Equal(15f, gap, 0);
	}
	// TrainOrg.ChkRight_Rail: the drift collider finds the lane on the right, the front track
	// blends over onto it and, when the change ends, runs on lane 1 (BoneNo 100 and up).
	[Fact]
	public void RightDriftMovesTheFrontTrackOntoTheRightLane()
	{
		cGameMgr gm = Mgr();
		gm.mComicMgr = Resources.Blank("comic").AddComponent<ComicMgr>();
		TrainOrg org = Train(gm);
		Assert.True(org.ChkRight_Rail(0, 0f, true));
		for (int n = 0; n < 120; n++)
		{
			for (int i = 0; i < 2; i++)
			{
				org.BodyList[i].StartTrainBodyUpdate(1f / 60f);
				org.BodyList[i].SetSpeed(0.2f, 1f, 1f / 60f);
				org.BodyList[i].TrainBodyUpdate(1f / 60f);
			}
		}
		TrainTrack top = org.BodyList[0].pTrack(0);
		Assert.False(top.IsLineChange);
		Assert.Equal(1, top.FrontWheel.NowRail.BoneNo / 100);
		Assert.Equal(8f, top.FrontWheel.GetWheelPos().x, 1);
	}
	// cGameMgr.LoadStage reports a stage whose rail row has no points as not loaded.
	[Fact]
	public void LoadStageReportsABrokenStageAsFailed()
	{
		cGameMgr gm = Mgr();
		bool? load = null;
		gm.LoadStageComp = delegate (bool f) { load = f; };
		gm.LoadStage("Rail:\t1\n0\t0\t1\t-\t0\t0\t-\n");
		Assert.False(load.Value);
		Assert.Empty(gm.mStageTblMgr.RailDataList);
	}
}
