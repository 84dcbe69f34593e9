using System.Collections.Generic;
using UnityEngine;

//============================================================
// 本棚の本 (Book1 は表紙1枚、Book2 は2冊組)
//============================================================
public class BookIcon : MonoBehaviour
{
	public Define.eStory StoryIndex = Define.eStory.eStoryMax;
	/// <summary>
	/// Cover meshes: Book1 uses the first, Book2 the first two.
	/// </summary>
	public MeshRenderer[] BookMesh;
	//拡大縮小する親
	public Transform ScaleTree;

	//表示 0..1
	private cInter ShowPer = new cInter();
	//決定/キャンセルの伸縮
	private cListInter Pop = new cListInter();
	//手前への移動
	private cInter PosZ = new cInter();

	void Awake()
	{
		Pop.Create(2);
		Pop.Set(0, 1.0f);
		Pop.Set(1, 1.0f);
		Pop.SetEnd();
		PosZ.Set(0.0f);
	}

	void Update()
	{
		float t = cGameMgr.Instance.MgrUpdate;
		if (ShowPer.IsStop() == false || Pop.IsEnd() == false)
		{
			ShowPer.UpDate(t);
			Pop.UpDate(t);
			UpdateScale();
		}
		if (PosZ.IsStop() == false)
		{
			PosZ.UpDate(t);
			UpdatePos();
		}
	}

	void UpdateScale()
	{
		Transform tree = (ScaleTree != null) ? ScaleTree : transform;
		tree.localScale = Vector3.one * (ShowPer.Get() * Pop.Get());
	}

	// The book sits on the shelf turned by its angle, so it moves along its own facing.
	void UpdatePos()
	{
		transform.localPosition = transform.localRotation * new Vector3(0, 0, PosZ.Get());
	}

	public void Init(Define.eStory story)
	{
		StoryIndex = story;
		ShowPer.Set(0.0f);
		UpdateScale();
	}

	/// <summary>
	/// 表紙の設定: the texture whose index matches the book number; none found leaves the cover.
	/// </summary>
	public void ChangeImage(int a, List<IndexTex> tex)
	{
		SetCover(0, a, tex);
	}

	public void ChangeImage(int a, int b, List<IndexTex> tex)
	{
		SetCover(0, a, tex);
		SetCover(1, b, tex);
	}

	void SetCover(int mesh_index, int book_no, List<IndexTex> tex)
	{
		if (BookMesh == null || mesh_index >= BookMesh.Length || BookMesh[mesh_index] == null)
		{
			return;
		}
		for (int i = 0; i < tex.Count; i++)
		{
			if (tex[i].index == book_no)
			{
				BookMesh[mesh_index].material.SetTexture(Define.Shader_MainTex, tex[i].tex);
				return;
			}
		}
	}

	public void Show()
	{
		ShowPer.Set(cInter.eInter.eSub, 1.0f, 0.3f);
	}

	public void Hide()
	{
		ShowPer.Set(cInter.eInter.eSub, 0.0f, 0.2f);
	}

	/// <summary>
	/// 手前に出す: moves z along the book's facing over t seconds.
	/// </summary>
	public void GoPosZ(float z, float t)
	{
		PosZ.Set(cInter.eInter.eSub, z, t);
	}

	/// <summary>
	/// 棚に戻す
	/// </summary>
	public void BackPosZ(float t)
	{
		PosZ.Set(cInter.eInter.eSub, 0.0f, t);
	}

	/// <summary>
	/// 決定: swells and settles back.
	/// </summary>
	public void EnterScale()
	{
		Pop.Set(0, cInter.eInter.eSub, 1.0f, 1.2f, 0.1f);
		Pop.Set(1, cInter.eInter.eSub, 1.2f, 1.0f, 0.2f);
		Pop.ReStart();
	}

	/// <summary>
	/// 開いていない本: shrinks a little and settles back.
	/// </summary>
	public void CanselScale()
	{
		Pop.Set(0, cInter.eInter.eSub, 1.0f, 0.9f, 0.1f);
		Pop.Set(1, cInter.eInter.eSub, 0.9f, 1.0f, 0.2f);
		Pop.ReStart();
	}
}
