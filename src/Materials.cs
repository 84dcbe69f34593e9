/*
 * On Awake, when SetMatFlg is set and a renderer is assigned, it replaces that renderer's
 * materials with MatList.
 */
using UnityEngine;

public class Materials : MonoBehaviour {
    public Material[] MatList;
    public MeshRenderer Mesh;

    public bool SetMatFlg;

	// Use this for initialization
	void Awake()
    {
        if (SetMatFlg && Mesh != null)
        {
            Mesh.materials = MatList;
        }
    }
}
