/*
 * Tests cGameMgr's line and tab table readers, LiveSplit's per-slot timers and DekiMeter's easing,
 * all on a manager whose boot never runs. NewMgr builds that manager and makes the singleton
 * return it, so each test calls it first, even when only LiveSplit or DekiMeter is checked.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The table readers of cGameMgr and LiveSplit's slots (first-commit code), reached through
// SingletonMonoBehaviour<cGameMgr>.Instance. The manager sits on an inactive object, so its boot does not run;
// the singleton's cached instance is pointed at it.
public class FrameworkTests
{
	static cGameMgr NewMgr()
	{
		GameObject go = new GameObject("mgr");
		go.SetActive(false);
		cGameMgr gm = go.AddComponent<cGameMgr>();
		// The cached instance is found by its type among the private static fields, not by its
		// name.
		foreach (FieldInfo f in typeof(SingletonMonoBehaviour<cGameMgr>).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
		{
			if (f.FieldType == typeof(cGameMgr)) f.SetValue(null, gm);
		}
		return gm;
	}

	[Fact]
	public void LineReadersDropBlankLinesAndOnlyReadTblLineDropsComments()
	{
		cGameMgr gm = NewMgr();
		// GetTbl drops the empty line and the trailing newline but keeps "//x"; ReadTblLine also
		// drops the comment line.
		Assert.Equal(new[] { "a", "//x", "bc" }, gm.GetTbl("a\r\n//x\r\n\r\nbc\n").ToArray());
		Assert.Equal(new[] { "bc" }, gm.ReadTblLine("a\r\n//x\r\n\r\nbc"));
		Assert.Null(gm.ReadTblLine((string)null));
	}

	[Fact]
	public void ReadTblSplitsTabsAndAnEmptyCellShiftsTheRest()
	{
		cGameMgr gm = NewMgr();
		// The empty cell between the two tabs is dropped, so "3" becomes the third cell, and the
		// trailing \r is stripped.
		Assert.Equal(new[] { "H2000", "ill", "3" }, gm.ReadTbl("H2000\till\t\t3\r"));
	}

	[Fact]
	public void LiveSplitTimesRunOnlyBetweenStartAndStop()
	{
		cGameMgr gm = NewMgr();
		gm.MgrUpdate = 0.5f;
		LiveSplit ls = new LiveSplit();
		ls.Create();
		ls.BtlIndex = 3;
		ls.UpdateTime();
		ls.StartStory();
		ls.UpdateTime();
		ls.StartBtl();
		ls.UpdateTime();
		ls.StopBtl();
		ls.UpdateTime();
		ls.StopStory();
		ls.UpdateTime();
		// Only the UpdateTime calls after StartStory count, at 0.5 each: three give GameFrame 1.5,
		// and the one between StartBtl and StopBtl gives BtlFrame 0.5.
		Assert.Equal(1.5f, ls.mSplitter[3].GameFrame);
		Assert.Equal(0.5f, ls.mSplitter[3].BtlFrame);

		// 開始し直すと枠の時間とフラグは消える
		ls.StartStory();
		Assert.Equal(0f, ls.mSplitter[3].GameFrame);
		Assert.Equal(0, ls.mSplitter[3].BtlEnd);
	}

	[Fact]
	public void LiveSplitIgnoresAnIndexOutsideItsSevenSlots()
	{
		NewMgr();
		LiveSplit ls = new LiveSplit();
		ls.Create();
		ls.BtlIndex = (int)Define.eStory.eStoryMax;
		ls.StartStory();
		ls.StartBtl();
		ls.UpdateTime();
		Assert.All(ls.mSplitter, s => Assert.Equal(0, s.StoryStart));
	}

	[Fact]
	public void MeterSetEveryFrameReachesItsTargetInTheEaseTime()
	{
		// DekiBody は毎フレーム同じ値で SetMeter (MathChangeEnd, is_chk_set false) してから UpdateMeter する
		NewMgr();
		DekiMeter m = new GameObject("meter").AddComponent<DekiMeter>();
		m.RotT = new GameObject("rot").transform;
		for (int i = 0; i < 20; i++)
		{
			m.SetMeter(110f);
			m.UpdateMeter(1f / 60f);
		}
		Assert.Equal(250f, m.RotT.localEulerAngles.z, 2);
	}
}
