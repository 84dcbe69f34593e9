/*
 * Builds a ribbon trail mesh out of quads, one per slot of a fixed pool made by Create, where each
 * slot owns four vertices at slot × 4 and six triangle indices at slot × 6. TrailUpdate drives
 * each frame. UpdateMesh ages every live slot, frees the expired ones and fades vertex alpha.
 * While SetAddMesh has adding switched on, AddMesh spawns one new quad per AddTime interval. Live
 * slots form a chain through Prev and Next: the slot with no Next is the head, whose far edge
 * follows the two transforms, and the slot with no Prev is the tail, whose near edge is
 * transparent.
 */
using UnityEngine;

public class LocalTrail : MonoBehaviour
{

    public MeshRenderer mMeshRenderer;

    //元データのメッシュのフィルター
    public MeshFilter mMeshFilter;

	public Transform ViewUpTransform;
	public Transform ViewBtmTransform;

	public Transform MeshUpTransform;
	public Transform MeshBtmTransform;
	/// <summary>
	/// Seconds between spawned quads; TrailUpdate adds it back to loacltime each time a quad is
	/// spawned.
	/// </summary>
	public float AddTime = 0.016f;
	private bool IsAddMesh = false;
	private bool is_add_start = false;

    public Mesh local_mesh;

	/// <summary>
	/// Number of slots every loop walks; Create only overwrites it when given a positive count.
	/// </summary>
	public int mMeshMax;
	/// <summary>
	/// Slot of the current head, the one the next quad joins onto.
	/// </summary>
	public int CreateIndex = 0;
	public Color BaseColor;
	public float BaseColor_Alpha;

	//頂点情報
	public Vector3[] MeshVerTex;
	//三角ポリゴンの頂点の順番
	public int[] Triangle;
	public Vector2[] UV;
	public Color[] vColor;

	//トレイルのデータ
	public LocalTrailData[] mTrailData;

	/// <summary>
	/// Lifetime in seconds of a new quad; alpha is ViewTime divided by this, so it also sets the
	/// fade length.
	/// </summary>
	public float ShowTime;
	/// <summary>
	/// Countdown to the next AddMesh; it may stay below zero between frames, and TrailUpdate
	/// carries that over.
	/// </summary>
	private float loacltime = 0f;

	private int add_index = 0;
	private int color_index = 0;
	private int prev_index = 0;
	private int next_index = 0;

	private float per = 0f;

	/// <summary>
	/// When adding is switched off, every live head (no Next) is marked IsEnd, so UpdateVerTex
	/// stops dragging its far edge and the trail just fades out.
	/// </summary>
	public void SetAddMesh(bool flg)
	{
		IsAddMesh = flg;
		is_add_start = flg;

		//メッシュ追加終了
		//データを終了状態にしておく
		if(!IsAddMesh)
		{
			for(int i = 0 ; i < mMeshMax ; ++i)
			{
				if(mTrailData[i].ViewTime > 0f)
				{
					if(mTrailData[i].Next == null)
					{
						mTrailData[i].IsEnd = true;
					}
				}
			}
		}
	}

	public void SetShowTime(float f)
	{
		ShowTime = f;

		for (int i = 0; i < mMeshMax; ++i)
		{
			// Caps remaining life at twice the new ShowTime, so per = ViewTime / ShowTime stays at
			// most 2; e.g. ShowTime 0.2 clamps a remaining 0.9 to 0.4.
			if (mTrailData[i].ViewTime > (ShowTime * 2f))
			{
				mTrailData[i].ViewTime = (ShowTime * 2f);
			}
		}
	}
	
	/// <summary>
	/// Must run before any other method, because it allocates the mesh, the vertex, triangle, UV
	/// and color arrays and the slot pool, all sized by max_mesh. Slot 0 is seeded as a live head
	/// with a zero-area quad at the current transforms, and the mesh is attached to mMeshFilter.
	/// </summary>
	public void Create(int max_mesh)
	{
		BaseColor_Alpha = BaseColor.a;

		if(max_mesh > 0)
		{
			mMeshMax = max_mesh;
		}

		local_mesh = new Mesh();


		CreateIndex = 0;

		// Snap the mesh-space anchors to the followed transforms first, so the seeded vertices
		// read current local positions.
		if (ViewUpTransform != null)
		{
			MeshUpTransform.position = ViewUpTransform.position;
		}
		if (ViewBtmTransform != null)
		{
			MeshBtmTransform.position = ViewBtmTransform.position;
	   }

		//基準となる x 分の地点を最初にいったん作っておく
		MeshVerTex = new Vector3[max_mesh * 4];

		//下から生成
		MeshVerTex[(0)].x = MeshBtmTransform.localPosition.x;
		MeshVerTex[(0)].y = MeshBtmTransform.localPosition.y;
		//上から生成
		MeshVerTex[(1)].x = MeshUpTransform.localPosition.x;
		MeshVerTex[(1)].y = MeshUpTransform.localPosition.y;
		//下から生成
		MeshVerTex[(2)].x = MeshBtmTransform.localPosition.x;
		MeshVerTex[(2)].y = MeshBtmTransform.localPosition.y;
		//上から生成
		MeshVerTex[(3)].x = MeshUpTransform.localPosition.x;
		MeshVerTex[(3)].y = MeshUpTransform.localPosition.y;


		//ポリゴンを生成する頂点の順序 左回りに生成
		Triangle = new int[max_mesh * 6];
		// Same two-triangle shape AddMesh writes per slot, here for slot 0 only; the other entries
		// stay zero, giving degenerate triangles until their slots are filled.
		Triangle[(0)] = 0;
		Triangle[(1)] = 1;
		Triangle[(2)] = 2;
		Triangle[(3)] = 1;
		Triangle[(4)] = 0;
		Triangle[(5)] = 3;

		vColor = new Color[MeshVerTex.Length];
		for (int i = 0; i < vColor.Length; ++i)
		{
			vColor[i] = BaseColor;
		}

		UV = new Vector2[MeshVerTex.Length];

		for(int i = 0 ; i < max_mesh ; ++i)
		{
			UV[(i * 4)] = Vector2.zero;						//左下
			UV[(i * 4) + 1] = Vector2.zero;					//左上
			UV[(i * 4) + 2] = new Vector2(1f, 0f);		//右下
			UV[(i * 4) + 3] = new Vector2(1f, 0f);		//右上

		}

		mTrailData = new LocalTrailData[max_mesh];
		for(int i = 0 ; i < max_mesh ; ++i)
		{
			mTrailData[i] = new LocalTrailData();
		}

		// Slot 0 gets a full lifetime so the first AddMesh joins onto it.
		mTrailData[CreateIndex].Index = 0;
		mTrailData[CreateIndex].ViewTime = ShowTime;
		mTrailData[CreateIndex].IsEnd = false;

		local_mesh.vertices = MeshVerTex;
		local_mesh.triangles = Triangle;
		local_mesh.uv = UV;
		local_mesh.RecalculateBounds();

		mMeshFilter.mesh = local_mesh;
	}

	/// <summary>
	/// Frees every slot and pushes the now fully transparent colors to the mesh; Create must have
	/// run.
	/// </summary>
	public void ClearMesh()
	{
		for(int i = 0 ; i < mMeshMax ; ++i)
		{
			ClearMesh(i);
		}

		local_mesh.colors = vColor;
	}

	/// <summary>
	/// Takes the first free slot (ViewTime ≤ 0), fills its quad, links it behind the head and makes
	/// it the new head. With no free slot it logs an error and changes nothing.
	/// </summary>
	private void AddMesh()
	{
		int add_i = -1;

		//追加場所探す
		for (int i = 0; i < mMeshMax; ++i)
		{
			if (mTrailData[i].ViewTime <= 0f)
			{
				add_i = i;
				break;
			}
		}
		if(add_i < 0)
		{
			Debug.LogError("AddMesh!!");
			return;
		}


		add_index = add_i * 4;
		// Vertex base of the current head. Unless the head is this same slot, ended or expired,
		// the new quad's near edge copies the head's far edge (its vertices 1 and 2), so segments
		// join without gaps; otherwise it starts at the current transforms.
		prev_index = mTrailData[CreateIndex].Index * 4;


		//初めか、最後から消されていた場合
		if((add_i == CreateIndex) || mTrailData[CreateIndex].IsEnd || mTrailData[CreateIndex].ViewTime <= 0f)
		{
			//下生成開始
			MeshVerTex[(add_index)] = MeshBtmTransform.localPosition;
			//上生成開始
			MeshVerTex[(add_index + 3)] = MeshUpTransform.localPosition;
		}
		else
		{
			//下生成開始
			MeshVerTex[(add_index)] = MeshVerTex[(prev_index + 1)];
			//上生成開始
			MeshVerTex[(add_index + 3)] = MeshVerTex[(prev_index + 2)];

		}

		//下生成終端
		MeshVerTex[(add_index + 1)] = MeshUpTransform.localPosition;
		//上追録終端
		MeshVerTex[(add_index + 2)] = MeshBtmTransform.localPosition;
		//ポリゴンを生成する頂点の順序 左回りに生成

		int tri_index = add_i * 6;

		// Triangles 0-1-2 and 2-3-0 relative to the slot; e.g. slot 2 writes 8,9,10 and 10,11,8.
		Triangle[(tri_index)]		= add_index;
		Triangle[(tri_index+1)]	= add_index + 1;
		Triangle[(tri_index+2)]	= add_index + 2;
		Triangle[(tri_index+3)]	= add_index + 2;
		Triangle[(tri_index+4)]	= add_index + 3;
		Triangle[(tri_index+5)] = add_index;


		// Links the new slot behind the current head only when that head is live and not marked ended;
		// reusing the head's own slot clears its links instead.
		if(CreateIndex != add_i)
		{
			if (mTrailData[CreateIndex].IsEnd == false && mTrailData[CreateIndex].ViewTime > 0f)
			{
				mTrailData[CreateIndex].Next = mTrailData[add_i];
				mTrailData[add_i].Prev = mTrailData[CreateIndex];
			}
		}
		else
		{
			mTrailData[CreateIndex].Next = null;
			mTrailData[CreateIndex].Prev = null;
		}

		// Index equals the slot number, which UpdateMesh and ClearMesh multiply by 4 to find the
		// slot's vertex colors.
		mTrailData[add_i].Index = add_i;
		mTrailData[add_i].ViewTime = ShowTime;

		//発射中
		mTrailData[CreateIndex].IsEnd = ! IsAddMesh;

		// The new quad starts fully opaque in BaseColor; UpdateMesh lowers its alpha from the next
		// frame on.
		color_index = mTrailData[add_i].Index * 4;
		vColor[color_index] = BaseColor;
		vColor[color_index+1] = BaseColor;
		vColor[color_index+2] = BaseColor;
		vColor[color_index+3] = BaseColor;

		// From here on the new slot is the head whose far edge tracks the transforms.
		CreateIndex = add_i;

		local_mesh.vertices = MeshVerTex;
		local_mesh.triangles = Triangle;
		local_mesh.colors = vColor;
		local_mesh.RecalculateBounds();

		is_add_start = false;
	}

	/// <summary>
	/// Works in two passes. The first ages every live slot by t and frees those reaching zero, so
	/// the second pass fades only the survivors. Alpha is ViewTime / ShowTime; e.g. ShowTime 0.5
	/// with 0.2 left gives 0.4.
	/// </summary>
	private void UpdateMesh(float t)
	{
		// Refresh the anchors every frame so the head's far edge follows the transforms.
		if (ViewUpTransform != null)
		{
			MeshUpTransform.position = ViewUpTransform.position;
		}
		if (ViewBtmTransform != null)
		{
			MeshBtmTransform.position = ViewBtmTransform.position;
		}
		for (int i = 0; i < mMeshMax; ++i)
		{
			if (mTrailData[i].ViewTime > 0f)
			{
				mTrailData[i].ViewTime -= t;

				if (mTrailData[i].ViewTime <= 0f)
				{
					ClearMesh(i);
				}
			}
		}

		for (int i = 0; i < mMeshMax; ++i)
		{
			if (mTrailData[i].ViewTime > 0f)
			{
				per = mTrailData[i].ViewTime / ShowTime;

				color_index = mTrailData[i].Index * 4;

				// Head slot: its near edge fades with its own life, and its far edge is re-placed
				// at the anchors.
				if (mTrailData[i].Next == null)
				{
					//最新のやつー＞＞透明にしない
					vColor[color_index].a = per;
					vColor[color_index + 3].a = per;

					//更新してみる
					UpdateVerTex(color_index,i);
				}

				// Interior slot: its far edge and the next slot's near edge share this alpha, so
				// the joint between two quads fades as one.
				if (mTrailData[i].Prev != null)
				{
					vColor[color_index+1].a = per;
					vColor[color_index+2].a = per;

					if(mTrailData[i].Next != null)
					{
						next_index = mTrailData[i].Next.Index * 4;
						vColor[next_index].a = per;
						vColor[next_index + 3].a = per;
					}
				}
				else if (mTrailData[i].Prev == null)
				{
					//子に変化させておく
					vColor[color_index].a = 0f;

								// Tail slot: the near edge is fully transparent, so the trail end
								// fades to nothing while the far edge uses per.
								vColor[color_index+1].a = per;
								vColor[color_index+2].a = per;
					vColor[color_index+3].a = 0f;

					if(mTrailData[i].Next != null)
					{
						next_index = mTrailData[i].Next.Index * 4;
						vColor[next_index].a = per;
						vColor[next_index + 3].a = per;
					}

				}
			}
		}

 		// Colors are pushed once, after both passes.
 		local_mesh.colors = vColor;
	}

	/// <summary>
	/// Moves the head's far edge (vertices 1 and 2) to the anchors unless the head is ended, then
	/// re-uploads the vertices and bounds.
	/// </summary>
	private void UpdateVerTex(int ver_tex_index,int index)
	{
		if (mTrailData[index].IsEnd == false)
		{
			MeshVerTex[ver_tex_index + 1] = MeshBtmTransform.localPosition;
			MeshVerTex[ver_tex_index + 2] = MeshUpTransform.localPosition;
		}
		local_mesh.vertices = MeshVerTex;
		local_mesh.RecalculateBounds();
	}
	
	private void UpdateUV()
	{
		local_mesh.uv = UV;
	}

	/// <summary>
	/// Marks the slot free with ViewTime -1. It also detaches its successor, which then becomes the
	/// tail, and hides all four vertices.
	/// </summary>
	private void ClearMesh(int index)
	{
		mTrailData[index].ViewTime = -1f;

		if(mTrailData[index].Next != null)
		{
			mTrailData[index].Next.Prev = null;
		}

		mTrailData[index].Next = null;
		mTrailData[index].Prev = null;

		//透明にしておく
		color_index = mTrailData[index].Index * 4;

		vColor[color_index].a = 0f;
		vColor[color_index+1].a = 0f;
		vColor[color_index+2].a = 0f;
		vColor[color_index+3].a = 0f;

		// Reset so that a reused slot does not start ended.
		mTrailData[index].IsEnd = false;
	}
	
	/// <summary>
	/// Per-frame entry; rate is elapsed seconds, and zero or less does nothing, not even fading.
	/// </summary>
	public void TrailUpdate(float rate)
	{
		if(rate > 0f)
		{
            UpdateMesh(rate);

            if (IsAddMesh)
            {
                // loacltime counts down only while it is not negative, and is then refilled by
                // AddTime, so at most one quad spawns per call. E.g. AddTime 0.016, rate 0.02,
                // start 0: it goes to -0.02, spawns, -0.004; on the next call it is not counted
                // down, spawns, 0.012; on the next it drops to -0.008, spawns, 0.008.
                if (loacltime >= 0f)
                {
                    loacltime -= rate;
                }

                if (loacltime <= 0f)
                {
                    loacltime += AddTime;
                    AddMesh();
                }
            }
        }		
    }

}
