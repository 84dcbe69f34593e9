/*
 * Adds AddQueue to this object's renderer material queue at start, or to its projector's material
 * after 0.1 s when no renderer exists.
 */
using UnityEngine;

public class FixShaderQueue : MonoBehaviour {
	public	int			AddQueue = 1;
	private	Renderer	rend;

	void Start () {
		rend = (Renderer)GetComponent("Renderer");
		if (rend != null){
			rend.sharedMaterial.renderQueue += AddQueue;
		}else{
			Invoke("SetProjectorQueue", 0.1f);
		}
	}

	void SetProjectorQueue(){
		Projector proj = (Projector)GetComponent("Projector");
		proj.material.renderQueue += AddQueue;
	}

	void OnDisable (){
		if (rend != null){
			rend.sharedMaterial.renderQueue = -1;
		}
	}
}
