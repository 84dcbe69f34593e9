/*
 * Scales the object from BaseScale and the light intensity from LightBasePow by one factor; a zero
 * BaseScale is logged and replaced by the current scale.
 */
using UnityEngine;

public class VolLight : MonoBehaviour {

	public Vector3 BaseScale;
	public Light mLight;
	public float LightBasePow = 0;

	void Awake()
	{
		if (BaseScale == Vector3.zero) {
			Debug.LogError (name + " BaseScale Err!!");
			BaseScale = transform.localScale;
		}
	}

	public void SetLightPow(float pow)
	{
		transform.localScale = BaseScale * pow;
		if (mLight != null) {
			mLight.intensity = LightBasePow * pow;
		}
	}
}
