/*
 * Move makes _to render like _from. _Get looks up the MeshRenderer and MeshFilter on both objects,
 * and _Move copies the shared materials and shared mesh only when all four were found. Move
 * returns true even when nothing was copied.
 */
using UnityEngine;

public class MdlCopy : MonoBehaviour {

	public GameObject From;
	public GameObject To;

	public MeshRenderer FromMeshRender;
	public MeshFilter FromMeshFilter;

	public MeshRenderer ToMeshRender;
	public MeshFilter ToMeshFilter;

	public bool Move(GameObject _from,GameObject _to)
	{
		From = _from;
		To = _to;

		_Get();
		_Move();

		return true;
	}

	private void _Get()
	{
		FromMeshRender = null;
		FromMeshFilter = null;

		ToMeshRender = null;
		ToMeshFilter = null;

		if(From != null)
		{
			FromMeshRender = From.GetComponent<MeshRenderer>();
			FromMeshFilter = From.GetComponent<MeshFilter>();
		}

		if (To != null)
		{
			ToMeshRender = To.GetComponent<MeshRenderer>();
			ToMeshFilter = To.GetComponent<MeshFilter>();
		}
	}

	private void _Move()
	{
		if (ToMeshRender != null && ToMeshFilter != null
			&& FromMeshFilter != null && FromMeshRender != null)
		{
			// Shared assets are assigned, so both objects reference the same mesh and materials.
			ToMeshRender.sharedMaterials = FromMeshRender.sharedMaterials;
			ToMeshFilter.sharedMesh = FromMeshFilter.sharedMesh;
		}
	}
}
