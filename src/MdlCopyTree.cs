/*
 * Matches MeshRenderers under ToTree with those of the same name under FromTree and copies each
 * match's mesh and materials onto the ToTree object through MdlCopy. _Get gathers both trees,
 * including inactive children, drops ToTree renderers with no namesake, and sorts both lists by
 * name. _Move then copies each match and records the target in MoveList, so _Get must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MdlCopyTree : MonoBehaviour {

	public MdlCopy mMdlCopy;

	//デフォルト（常設のやつ）
	public GameObject FromTree;

	//装備して上書きするやつ
	public GameObject ToTree;

	public List<MeshRenderer> ToMeshTree = new List<MeshRenderer>();
	public List<MeshRenderer> FromMeshTree = new List<MeshRenderer>();

	public List<GameObject> MoveList = new List<GameObject>();

	//読み込み
	private void _Get()
	{
		ToMeshTree.Clear();
		FromMeshTree.Clear();
		MoveList.Clear();

		MeshRenderer[] mr = ToTree.transform.GetComponentsInChildren<MeshRenderer>(true);
		ToMeshTree.AddRange(mr);

		mr = FromTree.transform.GetComponentsInChildren<MeshRenderer>(true);
		FromMeshTree.AddRange(mr);

		//不要なデータを抜いておく
		for (int i = 0; i < ToMeshTree.Count; ++i)
		{
			if (IsName(ToMeshTree[i].name) == false)
			{
				// Step back after a removal so the element that shifted into slot i is checked
				// too.
				ToMeshTree.RemoveAt(i);
				i--;
			}
		}


		//リストの生成の前にソートしておく，後ろに行くほどレイヤーの手前に並んで描画されていく、らしい
		//アルファ抜いたら雲の後ろにマスト出てきたから・・・マストが後ろに来るように順番をソートしておく

		ToMeshTree.Sort((MeshRenderer x, MeshRenderer y) =>
		{
			return Sort(x, y);
		});

		FromMeshTree.Sort((MeshRenderer x, MeshRenderer y) =>
		{
			return Sort(x, y);
		});
	}

	private bool IsName(string _name)
	{
		return Search(_name) != null;
	}

	private int Sort(MeshRenderer x, MeshRenderer y)
	{
		return x.name.CompareTo(y.name);
	}

	private void _Move()
	{
		MoveList.Clear();

		for (int i = 0; i < ToMeshTree.Count; ++i)
		{
			MeshRenderer _mr = Search(ToMeshTree[i].name);

			if (_mr != null)
			{
				if (mMdlCopy.Move(_mr.gameObject, ToMeshTree[i].gameObject))
				{
					MoveList.Add(ToMeshTree[i].gameObject);
				}
			}
		}
	}

	//ターゲットを探す
	private MeshRenderer Search(string _name)
	{
		// Linear scan that returns the first renderer with exactly this name, so when FromTree has
		// duplicate names only one of them is used.
		for (int i = 0; i < FromMeshTree.Count; ++i)
		{
			if (FromMeshTree[i].name.CompareTo(_name) == 0)
			{
				return FromMeshTree[i];
			}
		}
		return null;
	}
}
