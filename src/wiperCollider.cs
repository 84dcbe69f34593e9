/*
 * Logs the name of each GameObject whose particles hit this object.
 */
using UnityEngine;

public class WiperCollider : MonoBehaviour {
	private void OnParticleCollision( GameObject other ) {
		Debug.Log( other.name );
	}
}
