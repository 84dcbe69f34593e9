/*
 * Checks YNWnd's back handling and panel numbering: each window gets a No button whose press
 * callback counts calls, OnReturn is tested on a nested and an inactive window, and SearchPanel on
 * a panel tree.
 */
using UnityEngine;
using Xunit;

// UIInputTree and YNWnd (first-commit code) on the UI stand-ins.
public class UITests
{
	static YNWnd NewWnd(string name, System.Action no_cb)
	{
		YNWnd wnd = new GameObject(name).AddComponent<YNWnd>();
		wnd.NoBtn = new GameObject(name + "No").AddComponent<UI_OverBtn>();
		wnd.NoBtn.HoverChkPressEvent = no_cb;
		// StartMode leaves the window active, so OnReturn acts on it unless DeActiveMode is
		// called.
		wnd.StartMode();
		return wnd;
	}

	[Fact]
	public void BackGoesToTheDeepestWindowAsNo()
	{
		int top_no = 0;
		int child_no = 0;
		YNWnd top = NewWnd("top", () => top_no++);
		YNWnd child = NewWnd("child", () => child_no++);
		top.SetChild(child);
		// True means back was used; only the child's No callback runs, the parent's count stays 0.
		Assert.True(top.OnReturn());
		Assert.Equal(0, top_no);
		Assert.Equal(1, child_no);
	}

	[Fact]
	public void InactiveWindowLeavesBackUnused()
	{
		int no = 0;
		YNWnd wnd = NewWnd("wnd", () => no++);
		wnd.DeActiveMode();
		Assert.False(wnd.OnReturn());
		Assert.Equal(0, no);
	}

	[Fact]
	public void ChildPanelsSitTenAboveTheParentInHierarchyOrder()
	{
		GameObject root = new GameObject("tree");
		YNWnd tree = root.AddComponent<YNWnd>();
		UIPanel own = root.AddComponent<UIPanel>();
		GameObject a = new GameObject("a");
		a.transform.parent = root.transform;
		UIPanel pa = a.AddComponent<UIPanel>();
		GameObject b = new GameObject("b");
		b.transform.parent = a.transform;
		UIPanel pb = b.AddComponent<UIPanel>();
		tree.ParentPanel = new GameObject("parent").AddComponent<UIPanel>();
		tree.ParentPanel.depth = 20;
		tree.ParentPanel.sortingOrder = 5;
		tree.SearchPanel();
		// Parent depth 20 plus 10 gives 30 for the window's own panel, then a and b in hierarchy
		// order take 31 and 32; sortingOrder 5 gives 15, 16, 17.
		Assert.Equal(new[] { 30, 31, 32 }, new[] { own.depth, pa.depth, pb.depth });
		Assert.Equal(new[] { 15, 16, 17 }, new[] { own.sortingOrder, pa.sortingOrder, pb.sortingOrder });
	}
}
