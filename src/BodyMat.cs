/*
 * Collects the materials of a target object's renderers. BodyMat holds a list of MatInfo entries,
 * each recording a renderer's name and materials. MatColor snapshots one shader color per material
 * of a MatInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyMat : MonoBehaviour
{
	public List<MatInfo> MeshList = new List<MatInfo>();
	public GameObject Target;

	public void AddMatInfo(MatInfo p)
	{
		MeshList.Add(p);
	}
}

[System.Serializable]
public class MatInfo
{
	[HideInInspector]
	public string name;
	public Renderer mRenderer;
	public Material[] mMatList;

	public MatInfo(Renderer p)
	{
		if(p == null)
		{
			Debug.LogError("Null!!");
		}

		mRenderer = p;
		name = mRenderer.name;

		// During play, materials gives per-renderer instances; in edit mode, sharedMaterials is
		// read so no copies are made.
		if (Application.isPlaying)
		{
			mMatList = mRenderer.materials;
		}
		else
		{
			mMatList = mRenderer.sharedMaterials;
		}
	}
}

public class MatColor
{
	public MatInfo Parent;

	public Color[] col;

	public MatColor(MatInfo p, int shader_index)
	{
		Parent = p;
		// col follows mMatList index for index.
		col = new Color[p.mMatList.Length];

		for (int i = 0; i < p.mMatList.Length; i++)
		{
			col[i] = p.mMatList[i].GetColor(shader_index);
		}
	}
}
