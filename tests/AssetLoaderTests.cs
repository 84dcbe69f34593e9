/*
 * Two bundles are built from temporary folders and both added to the loader's list; the first is
 * then unloaded, and the test checks that looking up the second prunes the first from the list.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// cAssetLoader's bundle list (first-commit code): unloaded bundles are pruned while looking a name up.
public class AssetLoaderTests
{
	[Fact]
	public void LookupPrunesAnUnloadedBundleAndStillFindsTheCachedOneBehindIt()
	{
		PlayerLoop.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "ab_" + Guid.NewGuid().ToString("N"));
		foreach (string n in new[] { "gone", "tbl" })
		{
			Directory.CreateDirectory(Path.Combine(dir, "data", n + ".den"));
			File.WriteAllText(Path.Combine(dir, "data", n + ".den", "a.txt"), n);
		}
		GameFolder.Make(Path.Combine(dir, "data"), Path.Combine(dir, "game"));
		cAssetLoader loader = new GameObject("loader").AddComponent<cAssetLoader>();
		AssetBundle gone = AssetBundle.LoadFromFile(Path.Combine(dir, "game", "gone.den"));
		AssetBundle tbl = AssetBundle.LoadFromFile(Path.Combine(dir, "game", "tbl.den"));
		// The lookup below asks for "tbl", so the bundle is given that name here.
		tbl.name = "tbl";
		loader.mAssetBundleList.Add(gone);
		loader.mAssetBundleList.Add(tbl);
		// Unloaded after being added, so the dead bundle sits ahead of the live one.
		gone.Unload(true);
		Assert.Same(tbl, loader.GetAssetBundle("tbl"));
		Assert.Single(loader.mAssetBundleList);
	}
}
