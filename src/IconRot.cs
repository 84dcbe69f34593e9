using UnityEngine;

//============================================================
// 列車選択のアイコン (カーソルが乗ると回る箱)
//============================================================
public class IconRot : MonoBehaviour
{
	public MeshRenderer[] Img;
	//車両番号 (eOrg)
	public int Index;
	//行
	public int Line;
	//行内の位置
	public int LineIndex;
	//拡大縮小する親 (カーソルもここに付く)
	public Transform ScaleTree;
	//回転速度 (度/秒)
	public float RotSpeed = 90.0f;

	/// <summary>
	/// One flag per player slot 0..3: set while that player's cursor is on this icon.
	/// </summary>
	private bool[] SelFlg = new bool[4];
	private float RotY = 0.0f;
	//表示 0..1
	private cInter ShowPer = new cInter();
	//決定/キャンセルの伸縮
	private cListInter Pop = new cListInter();

	void Awake()
	{
		Pop.Create(2);
		Pop.Set(0, 1.0f);
		Pop.Set(1, 1.0f);
		Pop.SetEnd();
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
		if (IsSel())
		{
			RotY += RotSpeed * t;
			UpdateRot();
		}
	}

	Transform GetScaleTree()
	{
		return (ScaleTree != null) ? ScaleTree : transform;
	}

	void UpdateScale()
	{
		GetScaleTree().localScale = Vector3.one * (ShowPer.Get() * Pop.Get());
	}

	void UpdateRot()
	{
		if (Img == null)
		{
			return;
		}
		for (int n = 0; n < Img.Length; n++)
		{
			if (Img[n] != null)
			{
				Img[n].transform.localRotation = Quaternion.Euler(0, RotY, 0);
			}
		}
	}

	bool IsSel()
	{
		for (int i = 0; i < SelFlg.Length; i++)
		{
			if (SelFlg[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Called once the icon is placed; it starts hidden.
	/// </summary>
	public void SetUp()
	{
		InitFlg();
		HideNow();
	}

	/// <summary>
	/// Clears every player's mark and stops the enter/cancel motion.
	/// </summary>
	public void InitFlg()
	{
		DisableCur();
		Pop.SetEnd();
		UpdateScale();
	}

	/// <summary>
	/// Clears every player's mark; the icon stops turning and faces front again.
	/// </summary>
	public void DisableCur()
	{
		for (int i = 0; i < SelFlg.Length; i++)
		{
			SelFlg[i] = false;
		}
		RotY = 0.0f;
		UpdateRot();
	}

	/// <summary>
	/// Marks or clears player np's cursor (0..3); the icon turns while any mark is set.
	/// </summary>
	public void Select(int np, bool flg)
	{
		if (np < 0 || np >= SelFlg.Length)
		{
			return;
		}
		SelFlg[np] = flg;
		if (IsSel() == false)
		{
			RotY = 0.0f;
			UpdateRot();
		}
	}

	public bool IsChk(int np)
	{
		if (np < 0 || np >= SelFlg.Length)
		{
			return false;
		}
		return SelFlg[np];
	}

	public void Show()
	{
		ShowPer.Set(cInter.eInter.eSub, 1.0f, 0.3f);
		UpdateScale();
	}

	public void Hide()
	{
		ShowPer.Set(cInter.eInter.eSub, 0.0f, 0.2f);
		UpdateScale();
	}

	public void HideNow()
	{
		ShowPer.Set(0.0f);
		UpdateScale();
	}

	/// <summary>
	/// 決定: swells and settles back.
	/// </summary>
	public void EnterScale()
	{
		Pop.Set(0, cInter.eInter.eSub, 1.0f, 1.3f, 0.1f);
		Pop.Set(1, cInter.eInter.eSub, 1.3f, 1.0f, 0.2f);
		Pop.ReStart();
	}

	/// <summary>
	/// 使えない: shrinks a little and settles back.
	/// </summary>
	public void CanselScale()
	{
		Pop.Set(0, cInter.eInter.eSub, 1.0f, 0.8f, 0.1f);
		Pop.Set(1, cInter.eInter.eSub, 0.8f, 1.0f, 0.2f);
		Pop.ReStart();
	}
}
