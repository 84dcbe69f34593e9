/*
 * Declares two serializable data holders: one pairs an index with a file name, the other holds two
 * strings and three integer indices.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

[Serializable]
public class AsyncBGM {
	[SerializeField] public int						index;
	[SerializeField] public string					file_name;
}

[Serializable]
public class BunnerTbl{
	[SerializeField] public string pkg;
	[SerializeField] public string bn;
	[SerializeField] public int str_index;
	[SerializeField] public int pkg_index;
	[SerializeField] public int bn_index;
}
