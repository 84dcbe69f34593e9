/*
 * Drives a line particle system from Per. The system is active only while Per is above 0, and Per
 * sets the start-colour alpha. Above 1, the simulation speed becomes 2 + Per; for example, Per 1.5
 * gives 3.5.
 */
using UnityEngine;

public class cLineWorkParticle : MonoBehaviour {

	public ParticleSystem LineParticle;
	public ParticleSystem.MainModule particle_main;
	public Camera m_Cam;
	
	public float Per; //! １以上で＋2

	public void Hide() {
		Per = 0f;
		gameObject.SetActive(false);
	}

	void Awake() {
		particle_main = LineParticle.main;
	}
	
	Color particle_color = Color.white;
	void Update () {
		LineParticle.gameObject.SetActive(Per > 0f);
		particle_color.a = Per;
		particle_main.startColor = particle_color;
		
		if ( Per > 1f ) {
			particle_main.simulationSpeed = 2f + Per;
		}
	}
}
